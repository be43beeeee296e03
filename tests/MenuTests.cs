/*
 * Drives the main menu through the Player driver: the daily reward, the mode buttons and their
 * lists, the options tabs, meat-paid upgrades, kill statistics and sound settings. Player.Saved
 * seeds stored values as key, value pairs, and Relaunch starts again from what was kept. The tests
 * check that progress and settings come back after a relaunch.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void DailyRewardOffersDayOneThenSkipsTheSameDay()
        {
            Player p = new Player();
            Assert.Contains("[Claim]", p.Screen());
            p.Do("press Claim");
            // Day one of the reward is expected to give 50 meat. ProgressIsThereAtTheNextLaunch
            // later reads that amount back as total_meat_num 50.
            Assert.Contains("You have get 50 meats.", p.Screen());
            p.Do("press OK");
            Assert.Contains("[WildPlay]", p.Screen());

            // A relaunch on the same day must not offer the reward again, so the menu comes up
            // directly.
            p = p.Relaunch();
            Assert.DoesNotContain("[Claim]", p.Screen());
            Assert.Contains("[WildPlay]", p.Screen());
        }

        [Fact]
        public void ModeButtonsLoadTheGameOrShowTheirList()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Adventrues", "wait 0.6");
            Assert.Contains("[Level1]", p.Screen());
            Assert.Equal(MainMenu.Mode.Adventure, UserPrefs.mode);
            p.Do("press Battles", "wait 0.6");
            Assert.Contains("[long2]", p.Screen());
            Assert.Equal(MainMenu.Mode.Battle, UserPrefs.mode);
            // An empty button name is expected to change nothing: the mode set by Battles stays.
            MainMenu.Instance().OnMenuButtonClick("");
            Assert.Equal(MainMenu.Mode.Battle, UserPrefs.mode);
            p.Do("press WildPlay");
            Assert.Equal(1, Application.loadedLevel);
            Assert.Equal(MainMenu.Mode.WildPlay, UserPrefs.mode);
        }

        [Fact]
        public void AdventureListLocksLevelsAboveTheMaximum()
        {
            // With maxlevel 2 saved, level 1 shows as passed, level 2 as playable but not passed,
            // and level 3 and above as locked.
            Player p = new Player(Player.Saved("maxlevel", 2)).Do("press Adventrues", "wait 0.6");
            string screen = p.Screen();
            // Line endings are reduced to "\n" so the check that spans two lines holds whatever
            // newline the screen text uses.
            Assert.Contains("[Level1]\n      LevelPass", screen.Replace("\r", ""));
            Assert.Contains("[Level2]\n      LevelUnPass", screen.Replace("\r", ""));
            Assert.Contains("[Level3] (locked)", screen);
            // A locked button does not act; the driver returns a message instead.
            Assert.Equal("Button Level3 is locked.", p.Host.Run("press Level3"));
            p.Do("press AdventureUI/Back", "wait 0.6");
            Assert.DoesNotContain("[Level1]", p.Screen());
            p.Do("press Adventrues", "wait 0.6", "press Level2", "wait 0.6");
            Assert.Equal(1, Application.loadedLevel);
            Assert.Contains("Level 2", p.Screen());
        }

        [Fact]
        public void BattleListLoadsTheGameWithTheChosenAnimal()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Battles", "wait 0.6", "press BattlesUI/Back", "wait 0.6");
            Assert.DoesNotContain("[long2]", p.Screen());
            p.Do("press Battles", "wait 0.6", "press long2");
            Assert.Equal("long2", UserPrefs.selectedAnimal);
            Assert.Equal(1, Application.loadedLevel);
        }

        [Fact]
        public void OptionsPanelOpensOnUpgradeAndSwitchesTabs()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Plus", "wait 0.6");
            string screen = p.Screen();
            Assert.Contains("[UpgradeBtn] (locked)", screen);
            Assert.Contains("UpgradeUI", screen);
            foreach (string tab in new[] { "KillBtn", "SettingBtn", "MoreGameBtn" })
            {
                p.Do("press " + tab);
                Assert.Contains("[" + tab + "] (locked)", p.Screen());
            }
            Assert.Contains("[MoreInfo]", p.Screen());
            p.Do("press Minus");
            Assert.Contains("SetPnl", p.Screen());
            p.Do("wait 0.6");
            Assert.DoesNotContain("SetPnl", p.Screen());
            p.Do("press MoreGame", "wait 0.6");
            Assert.Contains("[MoreGameBtn] (locked)", p.Screen());
        }

        [Fact]
        public void UpgradesSpendMeatAndAreSaved()
        {
            // 300 meat buys exactly two health upgrades and leaves 0. That is why the later power
            // upgrade is expected to fail and leave power_level at 0.
            Player p = new Player(Player.Saved("total_meat_num", 300)).Do("press Plus", "wait 0.6", "press UpgradeHealth", "press UpgradeHealth");
            Assert.Equal(2, UserPrefs.hp_level);
            Assert.Equal(0, UserPrefs.total_meat_num);
            Assert.Contains("Meat: \"0\"", p.Screen());
            // At hp_level 2 the computed health is expected to be 411.
            Assert.Equal(311 + 100, UserPrefs.CalHealth());
            p.Do("press UpgradePower");
            Assert.Equal(0, UserPrefs.power_level);
            // After the relaunch the spent meat and the health level must still be there, so both
            // were saved when bought.
            p = p.Relaunch();
            Assert.Equal(2, UserPrefs.hp_level);
            Assert.Equal(0, UserPrefs.total_meat_num);
        }

        [Fact]
        public void KillStatsShowTotalsAndEachEnemy()
        {
            // Seeds three kills in total, two of them of long1, and 90 meat. The kill tab is then
            // expected to show the totals and the per-enemy row.
            Player p = new Player(Player.Saved("kills_num", 3, "long1", 2, "total_meat_num", 90)).Do("press Plus", "wait 0.6", "press KillBtn");
            string screen = p.Screen().Replace("\r", "");
            Assert.Contains("TotalKills: \"3\"", screen);
            Assert.Contains("TotalMeat: \"90\"", screen);
            Assert.Contains("long1\n          KillsNum: \"2\"", screen);
        }

        [Fact]
        public void SoundSettingsSetVolumesAndPlay()
        {
            Player p = new Player().Do("press Claim", "press OK", "press Plus", "wait 0.6", "press SettingBtn", "slider SoundSlider 0.4", "slider MusicSlider 0.3");
            Assert.Equal(0.4f, UserPrefs.sound_volume);
            Assert.Contains("Music playing on BGMusic, volume 0.30", p.Screen());
            // A first launch is not muted.
            Assert.DoesNotContain("muted", p.Screen());
            // The effects volume leaves the music alone.
            p.Do("slider SoundSlider 0.5");
            Assert.Contains("Music playing on BGMusic, volume 0.30", p.Screen());
            // Turning music off is expected to keep the track listed as playing but at volume
            // 0.00.
            p.Do("press MusicOff");
            Assert.False(UserPrefs.isMusic);
            Assert.Contains("Music playing on BGMusic, volume 0.00", p.Screen());
            // The click of the SoundOff button itself is still expected to play unmuted.
            p.Do("wait 0.6", "press SoundOff");
            Assert.Contains("Sound on GameEffects: Click", p.Screen());
            Assert.DoesNotContain("(muted)", p.Screen());
            p = p.Relaunch();
            // After the relaunch both volumes and the sound switch are expected to come back as
            // left: 0, 0 and off.
            Assert.Equal(0f, UserPrefs.sound_volume);
            Assert.Equal(0f, UserPrefs.music_volume);
            Assert.False(UserPrefs.isSound);
        }

        [Fact]
        public void ProgressIsThereAtTheNextLaunch()
        {
            Player p = new Player().Do("press Claim", "press OK");
            // These values are set directly, not through any menu, so the relaunch checks show
            // that they are carried over to the next launch.
            UserPrefs.kill_num_array[0].num = 4;
            UserPrefs.kills_num = 4;
            p = p.Relaunch();
            Assert.Equal(4, UserPrefs.kill_num_array[0].num);
            Assert.Equal(4, UserPrefs.kills_num);
            Assert.Equal(50, UserPrefs.total_meat_num);
            // Claiming on the first launch is expected to leave day 1 and clear the first-run
            // flag.
            Assert.Equal(1, UserPrefs.day);
            Assert.False(UserPrefs.FirstTimeGameRun);
        }
    }
}
