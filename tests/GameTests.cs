/*
 * Runs gameplay scenarios through the Player driver: starting a wild game from its overlay, the
 * video reward, biting an enemy, and what a kill gives. Each test builds a fresh Player, sends it
 * text commands such as "press X" and "wait N", and then checks the screen text, Time.timeScale
 * and UserPrefs.
 */
using System.Linq;
using CTRL;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void WildPlayStartsFromTheFreeViewOverlay()
        {
            Player p = new Player().Do("press Claim", "press OK", "press WildPlay");
            Assert.Contains("[Start]", p.Screen());
            // The Start overlay is expected to hold time at 0 until Start is pressed.
            Assert.Equal(0f, Time.timeScale);
            p.Do("press Start", "wait 1.2");
            string screen = p.Screen();
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("[Start]", screen);
            Assert.Contains("MiniMap", screen);
            Assert.Contains("Stats", screen);
        }

        [Fact]
        public void WatchVideoStartsWithTheRewardRate()
        {
            Player p = new Player().Do("press Claim", "press OK", "press WildPlay", "press WatchVideo", "wait 0.2");
            // WatchVideo is expected to set a reward rate of 1.2 and to start the game without the
            // Start overlay.
            Assert.Equal(1.2f, UserPrefs.extraRate);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("[WatchVideo]", p.Screen());
        }

        [Fact]
        public void AttackBitesTheEnemyInFront()
        {
            Player p = new Player().WildPlay().Do("press Next", "press Next", "press HintOK");
            Charactor enemy = Player.PlaceAhead(Player.Enemy(), 3);
            float before = enemy.GetHealth();
            p.Do("press Attack");
            Assert.Equal(before - UserPrefs.CalDamage(), enemy.GetHealth());
            Assert.Contains("EnemyHealthBar", p.Screen());
            // The bar goes 6 s after the last hit.
            p.Do("wait 1.1");
            Player.PlaceAhead(enemy, 3);
            // The second hit comes 1.1 s after the first. At 5.9 s after it the bar still shows,
            // and at 6.1 s it is gone. A timer counted from the first hit would already have
            // hidden the bar 7.0 s after that hit, so this check shows the timer restarts on each
            // hit.
            p.Do("press Attack", "wait 5.9");
            Assert.Contains("EnemyHealthBar", p.Screen());
            p.Do("wait 0.2");
            Assert.DoesNotContain("EnemyHealthBar", p.Screen());
        }

        [Fact]
        public void KillGivesXpMeatAndRespawns()
        {
            Player p = new Player().WildPlay().Do("press Next", "press Next", "press HintOK");
            int meat = UserPrefs.total_meat_num;
            Charactor enemy = Player.Enemy();
            p.KillAhead(enemy);
            Assert.Equal("Dead", enemy.tag);
            Assert.Equal(1, UserPrefs.kills_num);
            Assert.True(UserPrefs.CurrentLevelXP > 0);
            Assert.Equal(meat + enemy.GetMeat(), UserPrefs.total_meat_num);
            // Live long0 enemies are counted after the kill, so the next check needs exactly one
            // replacement to appear within 4.5 s.
            int alive = Object.FindObjectsOfType<Charactor>().Count(c => c.name.StartsWith("long0") && c.CompareTag("Enemy"));
            p.Do("wait 4.5");
            Assert.Equal(alive + 1, Object.FindObjectsOfType<Charactor>().Count(c => c.name.StartsWith("long0") && c.CompareTag("Enemy")));
        }
    }
}
