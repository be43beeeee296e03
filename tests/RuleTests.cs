/*
 * Game rules are checked end to end: daily reward, quest rotation and saving, enemy health packs
 * and XP, death results per mode, level unlocking, sprint stamina and where the tutorial appears.
 * Each test launches a fresh game through Player, often on a prefs file prepared by Player.Saved.
 * It then drives the game with typed commands and reads static state such as UserPrefs and
 * PlayerPrefs, the scene objects and the screen text. Because that state is shared, test
 * parallelization is turned off for the assembly.
 */
using System;
using System.Linq;
using CTRL;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The "O" round-trip form of today's midnight moved back by the given days; DaysAgo(1) is
        /// yesterday at 00:00, which is stored as LastDate.
        /// </summary>
        static string DaysAgo(int days)
        {
            return DateTime.Today.AddDays(-days).ToString("O");
        }

        [Fact]
        public void DailyRewardStepsTheCycleAndRestartsAfterAGap()
        {
            // A claim one day after day 3 steps the cycle to 4 and shows the 200-meat message.
            Player p = new Player(Player.Saved("day", 3, "LastDate", DaysAgo(1))).Do("press Claim");
            Assert.Equal(4, UserPrefs.day);
            Assert.Contains("You have get 200 meats.", p.Screen());
            // A two-day gap restarts the cycle at day 1 instead of stepping it.
            new Player(Player.Saved("day", 3, "LastDate", DaysAgo(2))).Do("press Claim");
            Assert.Equal(1, UserPrefs.day);
        }

        [Fact]
        public void QuestsTakeTheFixedListThenRandomOnesAndSaveAsJson()
        {
            Player p = new Player().WildPlay().Tutorial();
            QuestManager quests = QuestManager.Instance();
            // The short waits let the game settle before slot 2 is read. Per the assertions, slot
            // 2 moves through the fixed quests "Eat a body" and "Use a power attack", then takes
            // one from questsRandom.
            quests.QuestCheck(Quests.QuestType.KillTypeQuest, "long0(Clone)");
            p.Do("wait 0.1");
            Assert.Equal("Eat a body", quests.threequests[2].Detail);
            quests.QuestCheck(Quests.QuestType.Task, "Drink");
            p.Do("wait 0.1");
            Assert.Equal("Use a power attack", quests.threequests[2].Detail);
            quests.QuestCheck(Quests.QuestType.Task, "PowerAttack");
            p.Do("wait 0.1");
            Assert.Contains(quests.threequests[2].Detail, Quests.Instance().questsRandom.Select(q => q.Detail));
            Assert.Equal(3, UserPrefs.QuestCompleted);
            // Saved QuestData is three JSON quests joined by '|', so slot 2's saved type must
            // match the live one.
            string[] saved = PlayerPrefs.GetString("QuestData").Split('|');
            Assert.Equal(3, saved.Length);
            Assert.Equal(quests.threequests[2].type, JsonMapper.ToObject<Quests.Quest>(saved[2]).type);
            Assert.Equal(-1, PlayerPrefs.GetInt("Index1"));
            Assert.True(PlayerPrefs.GetInt("Index3") >= 0);
            // Quests count only in WildPlay.
            UserPrefs.mode = MainMenu.Mode.Adventure;
            // Back in Adventure mode, a find check leaves slot 0's count at 1.
            quests.QuestCheck(Quests.QuestType.FindTypeQuest, "RedRushroom");
            Assert.Equal(1, quests.threequests[0].NumberOfObject);

            // One event that completes two fixed quests takes the next two, and counts both.
            string kill = JsonMapper.ToJson(new Quests.Quest { type = Quests.QuestType.KillTypeQuest, Detail = "Kill", ObjectName = "long0", NumberOfObject = 1, Exp = 5 });
            // Saved slots hold a long1 kill quest and then two long0 kill quests, so one long0
            // kill completes slots 1 and 2 together.
            p = new Player(Player.Saved("QuestData", kill.Replace("long0", "long1") + "|" + kill + "|" + kill)).WildPlay().Tutorial();
            QuestManager.Instance().QuestCheck(Quests.QuestType.KillTypeQuest, "long0(Clone)");
            p.Do("wait 0.1");
            Assert.Equal(new[] { "Eat a body", "Use a power attack" }, QuestManager.Instance().threequests.Skip(1).Select(q => q.Detail));
            Assert.Equal(2, UserPrefs.QuestCompleted);
        }

        [Fact]
        public void EnemyLivesRefillHealthAndXpShrinksWithTheLevelGap()
        {
            new Player().WildPlay().Tutorial();
            Charactor enemy = Player.Enemy();
            // With two packs, a 1000-point hit spends one pack and refills health instead of
            // killing.
            enemy.SetHealthPack(2);
            enemy.gethit(1000);
            Assert.False(enemy.IsDeath);
            Assert.Equal(1, enemy.GetHealthPack());
            // Since the pack count is asserted to be 1 just above, the expected health is 25 * 1 +
            // 50 = 75.
            Assert.Equal(enemy.GetHealthPack() == 1 ? 25 * 1 + 50 : 0, enemy.GetHealth());
            enemy.SetLevel(10);
            // At enemy level 10, the XP is 70 at the starting player level, 35 at player level 13
            // and 0 at 15; a boss still gives 130 at level 15.
            Assert.Equal(70, enemy.GetXp());
            UserPrefs.CurrentLevel = 13;
            Assert.Equal(35, enemy.GetXp());
            UserPrefs.CurrentLevel = 15;
            Assert.Equal(0, enemy.GetXp());
            enemy.isBoss = true;
            Assert.Equal(130, enemy.GetXp());
        }

        [Fact]
        public void PlayerDiesOnceAndTheResultFollowsTheMode()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Battles", "wait 0.6", "press long1", "wait 0.5");
            PlayerHealthSystem health = Player.Find<PlayerHealthSystem>();
            // Two 400-point hits kill the player in Battles, and health ends at exactly 0.
            health.DescreaseInHealth(400);
            health.DescreaseInHealth(400);
            Assert.True(Player.Me.IsDeath);
            Assert.Equal(0f, Player.Me.GetHealth());
            p.Do("wait 1.6");
            Assert.Contains("YouLost", p.Screen());
            Assert.DoesNotContain("AdventureFailure", p.Screen());

            // The same death in Adventure shows AdventureFailure instead.
            p.Do("press MainMenu", "press Adventrues", "wait 0.6", "press Level1", "wait 0.6", "press Continue", "wait 1.2");
            Player.Me.gethit(1000);
            p.Do("wait 1.6");
            Assert.Contains("AdventureFailure", p.Screen());
        }

        [Fact]
        public void ReplayingAnOlderLevelUnlocksNothing()
        {
            // With maxlevel 3, finishing Level1 by killing the two nearest long0 enemies must
            // leave maxlevel at 3.
            Player p = new Player(Player.Saved("maxlevel", 3)).Do("press Adventrues", "wait 0.6", "press Level1", "wait 0.6", "press Continue", "wait 1.2");
            p.KillAhead(Player.Enemy()).Do("wait 0.1").KillAhead(Player.Enemy()).Do("wait 1.6");
            Assert.Contains("AdventureComplete", p.Screen());
            Assert.Equal(3, UserPrefs.maxlevel);
        }

        [Fact]
        public void NextLevelAfterTheLastLevelOpensTheMenu()
        {
            Player p = new Player(Player.Saved("maxlevel", 3)).Do("press Adventrues", "wait 0.6", "press Level3", "wait 0.6", "press Continue", "wait 1.2");
            // After the last level, NextLevel loads scene 0 and keeps selectedLevelIndex at 3.
            p.KillAhead(Player.Enemy("long2")).Do("wait 1.6", "press NextLevel", "wait 0.6");
            Assert.Equal(0, Application.loadedLevel);
            Assert.Equal(3, UserPrefs.selectedLevelIndex);
        }

        [Fact]
        public void SprintEndsWhenStaminaRunsOut()
        {
            Player p = new Player().WildPlay().Tutorial().Do("press Sprint");
            Assert.True(Player.Find<PlayerCollisionSystem>().isSprint);
            // With only 5 stamina, two seconds of sprinting end the sprint and restore a walk
            // speed of 3.
            Player.Me.PlayerStats.curStamina = 5;
            p.Do("move 0 1", "wait 2", "move 0 0");
            Assert.False(Player.Find<PlayerCollisionSystem>().isSprint);
            Assert.Equal(3f, Player.Me.WalkSpeed);
        }

        [Fact]
        public void TheTutorialIsOnlyForWildPlay()
        {
            // Adventure mode creates no Tutorials object and shows Attack but no Quest button.
            Player p = new Player().Do("press Claim", "press OK", "press Adventrues", "wait 0.6", "press Level1", "wait 0.6", "press Continue", "wait 1.2");
            Assert.Null(Player.Find<Tutorials>());
            Assert.Contains("[Attack]", p.Screen());
            Assert.DoesNotContain("[Quest]", p.Screen());
        }
    }
}
