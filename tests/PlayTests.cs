/*
 * Plays the in-game scene through the Player driver. The tests cover the tutorial and hints,
 * movement and camera touches, attacks and enemy states, eating, drinking, needs draining,
 * mushrooms, quests, levelling, power attacks, the map, pausing, death and the adventure and
 * battle results. Many tests place an enemy in front of the player with Player.PlaceAhead before
 * acting, and then advance time with "wait". Relaunch checks which flags and quests outlast a
 * restart.
 */
using System.Linq;
using CTRL;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        [Fact]
        public void FirstRunTutorialStepsThroughAndIsSaved()
        {
            Player p = new Player().WildPlay();
            string screen = p.Screen();
            Assert.Contains("Use the joystick to move.", screen);
            Assert.DoesNotContain("[Attack]", screen);
            // During the first tutorial page the Attack button is hidden and some controls are
            // listed as inactive. After the second Next both are expected to change.
            Assert.Contains(", inactive", screen);
            p.Do("press Next", "wait 1");
            Assert.Contains("Tap Attack", p.Screen());
            p.Do("press Next");
            screen = p.Screen();
            Assert.Contains("[Attack]", screen);
            Assert.DoesNotContain(", inactive", screen);
            Assert.Contains("Tap Power Attack near an enemy", screen);
            // After a relaunch the tutorial must not start again, so its completion was saved.
            p = p.Relaunch().WildPlay();
            Assert.DoesNotContain("Use the joystick", p.Screen());
        }

        [Fact]
        public void HintsShowOnceAndTheirFlagsAreSaved()
        {
            Player p = new Player().WildPlay().Do("press Next", "press Next", "press HintOK");
            Assert.True(UserPrefs.isPowerAttackFinished);
            // Turning 90 degrees and walking for 3 s is expected to reach water, where the drink
            // hint appears. DrinkingInWaterQuenchesAndCompletesTheTask uses the same route.
            p.Turn(90).Do("move 0 1", "wait 3", "move 0 0");
            Assert.Contains("Hold Drink to drink.", p.Screen());
            p.Do("press HintOK");
            // Setting thirst to half its maximum is expected to bring up the thirsty hint within
            // 1.1 s.
            Player.Me.PlayerStats.curThirst = Player.Me.PlayerStats.maxThirst / 2;
            p.Do("wait 1.1");
            Assert.Contains("You are thirsty", p.Screen());
            p.Do("press HintOK");
            p = p.Relaunch();
            Assert.True(UserPrefs.isPowerAttackFinished && UserPrefs.isDrinkFinished && UserPrefs.isNeedDrinkFinished);
        }

        [Fact]
        public void JoystickMovesAndTurnsAndTouchesMoveTheCamera()
        {
            Player p = new Player().WildPlay().Tutorial();
            Vector3 start = Player.Me.transform.position;
            p.Do("move 0 1", "wait 1", "move 0 0");
            // One second of forward stick moves the player 2.5 to 3.5 units along z.
            Assert.InRange(Player.Me.transform.position.z - start.z, 2.5f, 3.5f);
            p.Turn(35);
            Assert.InRange(Player.Me.transform.eulerAngles.y, 30f, 40f);
            p.Do("press Sprint");
            start = Player.Me.transform.position;
            p.Do("move 0 1", "wait 2", "move 0 0");
            // With sprint on, 2 s covers 10 to 13 units, about 5 to 6.5 units per second, and uses
            // stamina.
            Assert.InRange((Player.Me.transform.position - start).magnitude, 10f, 13f);
            Assert.True(Player.Me.PlayerStats.curStamina < Player.Me.PlayerStats.maxStamina);
            Camera camera = Camera.main;
            Assert.InRange(Vector3.Distance(camera.transform.position, Player.Me.transform.position), 9f, 13f);
            // A one-finger drag of 60 pixels to the right is expected to give a positive camera
            // rotation.
            p.Do("wait 0.2", "touch 400 240", "touch 460 240");
            SmoothFollow follow = camera.GetComponent<SmoothFollow>();
            float rotation = follow.RotationY;
            p.Do("wait 0.3", "untouch");
            Assert.True(rotation > 0);
            // A finger held still leaves the camera still.
            Assert.Equal(rotation, follow.RotationY);
            // Two fingers 200 pixels apart spread to 300 apart. The follow distance is then
            // expected to be 9, checked to 3 decimal places.
            p.Do("touch 300 240 500 240", "touch 250 240 550 240", "untouch");
            Assert.Equal(9f, follow.distance, 3);
        }

        [Fact]
        public void JumpAttackLandsForDoubleDamageAndRoarRoars()
        {
            Player p = new Player().WildPlay().Tutorial();
            Charactor enemy = Player.PlaceAhead(Player.Enemy(), 2.5f);
            float before = enemy.GetHealth();
            // The player is expected to be in the air 0.3 s after the jump. The enemy is placed in
            // front again because the jump moves the player.
            p.Do("press JumpAttack", "wait 0.3");
            Assert.True(Player.Me.transform.position.y > 0.5f);
            Player.PlaceAhead(enemy, 2.5f);
            p.Do("wait 1");
            // Landing on the enemy is expected to take twice the normal damage.
            Assert.Equal(before - 2 * UserPrefs.CalDamage(), enemy.GetHealth());
            p.Do("wait 1", "press Roar");
            Assert.Contains("Roar", p.Screen());
            Assert.Contains("Roar", Player.Me.GetComponent<Animator>().triggers);
        }

        [Fact]
        public void EnemyFleesPursuesOnceAttackedStrikesAndSleepsOutOfRange()
        {
            Player p = new Player().WildPlay().Tutorial();
            Charactor enemy = Player.Enemy();
            Assert.True(enemy.isActive);
            Player.PlaceAhead(enemy, 5).transform.LookAt(Player.Me.transform);
            p.Do("wait 0.1");
            // An enemy facing the player at 5 units that has not been attacked is expected to flee
            // within 0.1 s.
            Assert.Equal(Charactor.State.Flee, enemy.curState);

            // The enemy is turned the same way as the player so the bite lands from behind. It is
            // then reset to Idle, facing the player, to watch its reaction.
            Player.PlaceAhead(enemy, 2.5f).transform.rotation = Player.Me.transform.rotation;
            p.Do("press Attack");
            Assert.True(enemy.isAttacked);
            enemy.SetState(Charactor.State.Idle);
            enemy.transform.LookAt(Player.Me.transform);
            float health = Player.Me.GetHealth();
            var seen = new System.Collections.Generic.HashSet<Charactor.State>();
            // 80 steps of 0.1 s, 8 s in all, are expected to take the attacked enemy through
            // Pursue, Attack and MoveTowards and to hurt the player.
            for (int i = 0; i < 80; i++)
            {
                p.Do("wait 0.1");
                seen.Add(enemy.curState);
            }
            Assert.Contains(Charactor.State.Pursue, seen);
            Assert.Contains(Charactor.State.Attack, seen);
            Assert.Contains(Charactor.State.MoveTowards, seen);
            Assert.True(Player.Me.GetHealth() < health);

            // An enemy 60 units away is expected to go inactive within one 0.1 s step.
            enemy.transform.position = Player.Me.transform.position + new Vector3(0, 0, 60);
            p.Do("wait 0.1");
            Assert.False(enemy.isActive);
            Spawner area = GameObject.Find("long1Area").GetComponent<Spawner>();
            // With the player placed at the long1 spawner's position, that spawner is expected to
            // be inactive.
            Player.Me.transform.position = area.transform.position;
            p.Do("wait 0.1");
            Assert.False(area.IsActive);
        }

        [Fact]
        public void EatingABodyFeedsAndRemovesIt()
        {
            Player p = new Player().WildPlay().Tutorial().Do("wait 10");
            Charactor enemy = Player.Enemy();
            int long0s = Object.FindObjectsOfType<Charactor>().Count(c => c.name.StartsWith("long0"));
            p.KillAhead(enemy).Do("wait 0.1", "press OK");
            // The eat gauge is expected to show 0.00 right after the kill and before any eating.
            Assert.Contains("Eat = 0.00", p.Screen());
            int hunger = Player.Me.PlayerStats.curHunger, xp = UserPrefs.CurrentLevelXP, meat = UserPrefs.total_meat_num;
            Assert.Equal("Eat a body", QuestManager.Instance().threequests.Last().Detail);
            p.Do("hold Eat", "wait 1.6", "release Eat");
            Assert.True(Player.Me.PlayerStats.curHunger > hunger);
            // Holding Eat for 1.6 s is expected to add 25 XP in two awards of 10 and 15, add the
            // enemy's meat and clear the eat quest.
            Assert.Equal(xp + 10 + 15, UserPrefs.CurrentLevelXP);
            Assert.Equal(meat + enemy.GetMeat(), UserPrefs.total_meat_num);
            Assert.DoesNotContain(QuestManager.Instance().threequests, q => q.Detail == "Eat a body");
            p.Do("wait 2.1");
            // The eaten body is expected to be destroyed by 2.1 s after eating stops.
            Assert.True(enemy == null);
            // A body left behind is removed within the 4 s before its replacement, which still comes.
            enemy = Player.Enemy();
            p.Do("press OK").KillAhead(enemy);
            // The player is moved 100 units back along z, away from the new body, so it is left
            // uneaten.
            Player.Me.transform.position += new Vector3(0, 0, -100);
            p.Do("wait 4");
            Assert.True(enemy == null);
            Assert.Equal(long0s, Object.FindObjectsOfType<Charactor>().Count(c => c.name.StartsWith("long0")));
        }

        [Fact]
        public void DrinkingInWaterQuenchesAndCompletesTheTask()
        {
            Player p = new Player().WildPlay().Tutorial().Turn(90).Do("move 0 1", "wait 3", "move 0 0", "press HintOK");
            Player.Me.PlayerStats.curThirst = 40;
            int xp = UserPrefs.CurrentLevelXP;
            p.Do("hold Drink", "wait 1.6", "release Drink");
            // From thirst 40, 1.6 s of drinking is expected to add more than 15 and 20 XP, and to
            // finish the Drink task.
            Assert.True(Player.Me.PlayerStats.curThirst > 40 + 15);
            Assert.Equal(xp + 10 + 10, UserPrefs.CurrentLevelXP);
            Assert.DoesNotContain(QuestManager.Instance().threequests, q => q.ObjectName == "Drink");
            Assert.Contains("Quest Complete", p.Screen());
        }

        [Fact]
        public void HungerAndThirstDrainAndHealthFollows()
        {
            Player p = new Player().WildPlay().Tutorial();
            PlayerStatsSystem stats = Player.Me.PlayerStats;
            int hunger = stats.curHunger, thirst = stats.curThirst;
            p.Do("wait 5");
            // Over 5 s hunger is expected to fall by about 1 per second and thirst by about 3 per
            // second.
            Assert.InRange(hunger - stats.curHunger, 4, 6);
            Assert.InRange(thirst - stats.curThirst, 12, 18);
            stats.curHunger = 20;
            p.Do("wait 5");
            // At hunger 20 it is expected to fall faster, 8 to 12 over 5 s.
            Assert.InRange(20 - stats.curHunger, 8, 12);
            stats.curThirst = 0;
            float health = Player.Me.GetHealth();
            p.Do("wait 5");
            // With thirst at 0, health is expected to drop by more than 8 over 5 s.
            Assert.True(Player.Me.GetHealth() < health - 8);
            Assert.Contains("Thirst = 0.00", p.Screen());
            stats.curThirst = stats.maxThirst;
            stats.curHunger = stats.maxHunger;
            health = Player.Me.GetHealth();
            p.Do("wait 3");
            // With hunger and thirst full, health is expected to rise by more than 5 over 3 s.
            Assert.True(Player.Me.GetHealth() > health + 5);
        }

        [Fact]
        public void MushroomsRestoreAndAreReplaced()
        {
            Player p = new Player().WildPlay().Tutorial();
            Player.Me.gethit(100);
            GameObject red = GameObject.FindGameObjectsWithTag("RedRushroom")[0];
            red.transform.position = Player.Me.transform.position;
            p.Do("wait 0.1");
            Assert.Equal(UserPrefs.CalHealth(), Player.Me.GetHealth());
            // The eaten red mushroom is expected to be replaced at once, so three remain, and its
            // quest is cleared.
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("RedRushroom").Length);
            Assert.DoesNotContain(QuestManager.Instance().threequests, q => q.ObjectName == "RedRushroom");
            Player.Me.PlayerStats.curThirst = 10;
            GameObject.FindGameObjectsWithTag("BlueRushroom")[0].transform.position = Player.Me.transform.position;
            p.Do("wait 0.1");
            // A blue mushroom is expected to fill thirst to its maximum.
            Assert.Equal(Player.Me.PlayerStats.maxThirst, Player.Me.PlayerStats.curThirst);
        }

        [Fact]
        public void QuestsShowAdvancePayAndAreRestored()
        {
            Player p = new Player().WildPlay().Tutorial().Do("press Quest");
            Assert.Contains("Kill a long0", p.Screen());
            // Quest is pressed a second time to close the panel before the kill.
            p.Do("press Quest").KillAhead(Player.Enemy()).Do("wait 0.1");
            Assert.Contains("Quest Complete", p.Screen());
            p.Do("press OK", "press Quest");
            Assert.Contains("Eat a body", p.Screen());
            Assert.Equal(1, UserPrefs.QuestCompleted);
            p = p.Relaunch().WildPlay();
            // After the relaunch the quests come back in this order: the first, already completed
            // kill quest is gone, and the new eat quest is at the end.
            Assert.Equal(new[] { "Drink water", "Find a red mushroom", "Eat a body" }, QuestManager.Instance().threequests.Select(q => q.Detail));
        }

        [Fact]
        public void XpPastTheThresholdRaisesTheLevel()
        {
            Player p = new Player().WildPlay().Tutorial().KillAhead(Player.Enemy()).Do("wait 0.1", "press OK");
            // A single kill is expected to be enough for level 2, with 80 as its XP limit.
            Assert.Equal(2, UserPrefs.CurrentLevel);
            Assert.Equal(80, UserPrefs.CurrentMaxXP);
            Assert.Contains("Lvl : 2", p.Screen());
            // One large gain crosses several cumulative thresholds: 80, then 160, then 280.
            Object.FindObjectOfType<LevelManager>().IncreaseInXp(200 - UserPrefs.CurrentLevelXP);
            Assert.Equal(4, UserPrefs.CurrentLevel);
            Assert.Equal(280, UserPrefs.CurrentMaxXP);
            Assert.True(Player.Me.levelUp.gameObject.activeSelf);
        }

        [Fact]
        public void PowerAttackMarksTheEnemyAndTheTapKillsIt()
        {
            // Three copies of a PowerAttack task needing 5 are saved, joined by '|', so the first
            // quest counts power-attack kills.
            string quest = JsonMapper.ToJson(new Quests.Quest { type = Quests.QuestType.Task, Detail = "Power", ObjectName = "PowerAttack", NumberOfObject = 5, Exp = 5 });
            Player p = new Player(Player.Saved("QuestData", quest + "|" + quest + "|" + quest)).Do("press WildPlay", "press Start", "wait 1.2").Tutorial();
            Player.PlaceAhead(Player.Enemy(), 8);
            p.Do("press PowerAttack", "wait 0.2");
            Assert.Equal(1, UserPrefs.PowerAttack);
            // While a target is being picked, time runs at 0.01. Tapping the target kills it,
            // restores time and counts the quest down from 5 to 4.
            Assert.Equal(0.01f, Time.timeScale);
            p.Do("press PowerAttackTarget");
            Assert.Equal(1, UserPrefs.kills_num);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(4, QuestManager.Instance().threequests[0].NumberOfObject);

            Player.PlaceAhead(Player.Enemy(), 8);
            // Leaving the target unpicked for 11 s is expected to end the power attack, restore
            // time and keep the charge count at 1.
            p.Do("press PowerAttack", "wait 11");
            Assert.Equal(1, UserPrefs.PowerAttack);
            Assert.Equal(1f, Time.timeScale);
            Player.PlaceAhead(Player.Enemy(), 8);
            p.Do("press PowerAttack", "wait 0.2", "press PowerAttackTarget", "wait 0.1");
            // Using that last charge is expected to leave the button locked.
            Assert.Contains("[PowerAttack] (locked)", p.Screen());
        }

        [Fact]
        public void LockedPowerAttackSellsAChargeForMeat()
        {
            Player p = new Player(Player.Saved("PowerAttack", 0, "total_meat_num", 250)).Do("press WildPlay", "press Start", "wait 1.2").Tutorial();
            p.Do("press Lock", "wait 0.6", "press Buy");
            Assert.Equal(1, UserPrefs.PowerAttack);
            // With 250 meat, a charge costs 200 and leaves 50. Both the in-game values and the
            // stored PlayerPrefs are expected to change.
            Assert.Equal(50, UserPrefs.total_meat_num);
            Assert.Equal(1, PlayerPrefs.GetInt("PowerAttack"));
            Assert.Equal(50, PlayerPrefs.GetInt("total_meat_num"));
            UserPrefs.PowerAttack = 0;
            // The charge is set back to 0 by hand so the locked button is offered again, this time
            // with only 50 meat.
            p.Do("wait 0.1", "press Lock", "wait 0.6", "press Buy", "wait 0.1");
            Assert.Contains("You are short of meat.", p.Screen());
            Assert.Equal(50, UserPrefs.total_meat_num);
        }

        [Fact]
        public void MapShowsThePlayerAndAreasAndStopsCameraTouch()
        {
            Player p = new Player().WildPlay().Tutorial().Do("press Map", "wait 0.1");
            LevelMap map = Player.Find<LevelMap>();
            Assert.Contains("BigMap", p.Screen());
            // The map is expected to place the player's blip at (200, 190, 0) and the second
            // area's blip at (220, 190, 0). The two enemy kinds are expected to carry map item
            // types 4 and 2.
            Assert.Equal(new Vector3(200, 190, 0), map.PlayerBlip.localPosition);
            Assert.Equal(new Vector3(220, 190, 0), map.maps[1].blip.localPosition);
            Assert.Equal(4, Player.Enemy("long0").GetComponent<NJGMapItem>().type);
            Assert.Equal(2, Player.Enemy("long1").GetComponent<NJGMapItem>().type);
            p.Do("touch 400 240", "touch 460 240", "untouch");
            // While the map is open a drag must leave the camera rotation at 0.
            Assert.Equal(0f, Camera.main.GetComponent<SmoothFollow>().RotationY);
            p.Do("press Map");
            Assert.DoesNotContain("BigMap", p.Screen());
        }

        [Fact]
        public void PauseContinueAndNavigation()
        {
            // Pausing with the map open is expected to close the map and stop time.
            Player p = new Player().WildPlay().Tutorial().Do("press Map", "press Pause", "wait 0.6");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("PausePnl", p.Screen());
            Assert.DoesNotContain("BigMap", p.Screen());
            p.Do("press Continue", "wait 0.6");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("PausePnl", p.Screen());
            // Pause closed the map, so camera touch is back.
            p.Do("touch 400 240", "touch 460 240", "untouch");
            Assert.NotEqual(0f, Camera.main.GetComponent<SmoothFollow>().RotationY);
            p.Do("press Quest");
            Assert.Contains("QuestPnl", p.Screen());
            // RePlay reloads scene 1 with its Start overlay, and MainMenu goes back to scene 0.
            p.Do("press Quest", "press Pause", "wait 0.6", "press RePlay");
            Assert.Equal(1, Application.loadedLevel);
            Assert.Contains("[Start]", p.Screen());
            p.Do("press Start", "wait 1.2", "press Pause", "wait 0.6", "press MainMenu");
            Assert.Equal(0, Application.loadedLevel);
            p.Do("press WildPlay", "press Start", "wait 1.2");
            Player.Me.gethit(1000);
            // After a death, Upgrade is expected to open scene 0 with the upgrade panel showing.
            p.Do("wait 1.6", "press Upgrade", "wait 0.6");
            Assert.Equal(0, Application.loadedLevel);
            Assert.Contains("UpgradeUI", p.Screen());
        }

        [Fact]
        public void PlayerDeathShowsTheResultForTheMode()
        {
            Player p = new Player().WildPlay().Tutorial();
            Player.Me.gethit(1000);
            Assert.True(Player.Me.IsDeath);
            p.Do("wait 1.6");
            Assert.Contains("GameOver", p.Screen());
            // The game-over result is expected 1.6 s after death, with time stopped.
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void AdventureLevelCompletesAndUnlocksTheNext()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Adventrues", "wait 0.6", "press Level1", "wait 0.6");
            Assert.Contains("Hunt the long0", p.Screen());
            p.Do("press Continue", "wait 1.2");
            // Level 1 needs two kills. 1.6 s after the second kill the completion screen shows,
            // and maxlevel 2 is saved.
            p.KillAhead(Player.Enemy()).Do("wait 0.1").KillAhead(Player.Enemy()).Do("wait 1.6");
            Assert.Contains("AdventureComplete", p.Screen());
            Assert.Equal(2, UserPrefs.maxlevel);
            Assert.Equal(2, PlayerPrefs.GetInt("maxlevel"));
            p.Do("press NextLevel", "wait 0.6");
            // NextLevel is expected to load the level 2 goal.
            Assert.Contains("Hunt the long1", p.Screen());
        }

        [Fact]
        public void BattleWinsAfterThreeAngryEnemies()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Battles", "wait 0.6", "press long2", "wait 1");
            Charactor[] enemies = Object.FindObjectsOfType<Charactor>();
            Assert.Equal(3, enemies.Length);
            // A long2 battle starts with three long2 enemies, all already marked as attacked.
            // Killing all three is expected to win.
            Assert.All(enemies, e => Assert.True(e.isAttacked && e.name.StartsWith("long2")));
            foreach (Charactor e in enemies) p.KillAhead(e);
            p.Do("wait 1.6");
            Assert.Contains("YouWin", p.Screen());
        }
    }
}
