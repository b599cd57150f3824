/*
 * Checks the launch sequence and the main menu through the same command strings and captured
 * output as the other tests. It covers the loading panel and the first missions, texts chosen by
 * the LANG environment variable, the daily bonus with its day count and rewards, and Back handling
 * on the menu and its panels. It also checks which mission slot each mode button shows.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Launch, daily bonus, menus and Back, choosing a mode.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// The loading panel is up right after Launch and gone 0.1 s later, and by then both
        /// mission slots already hold their first missions and car 1 is unlocked.
        /// </summary>
        [Fact]
        public void FirstLaunchIsCoveredByLoadingThenMakesMissionsAndUnlocksCarOne()
        {
            Launch();
            Assert.True(Shows("LoadingPnl"));
            Play("wait 0.1");
            Assert.False(Shows("LoadingPnl"));
            Assert.True(Shows("DailyBonus"));
            Assert.Equal(1, PlayerPrefs.GetInt("CarLock1"));
            Assert.StartsWith("DESTROY", PlayerPrefs.GetString("challenge?tag=mission"));
            Assert.StartsWith("SURVIVE", PlayerPrefs.GetString("challenge?tag2=mission"));
        }

        /// <summary>
        /// Launch sets LANG to zh_CN.UTF-8 before the scene loads. The start button's label is read
        /// from its first child's Text.
        /// </summary>
        [Fact]
        public void ChineseSystemLanguageGivesChineseTextsAndMissions()
        {
            Launch(language: "zh_CN.UTF-8");
            Play("wait 0.5", "touch 300 300", "release", "click CarVsCopsBtn");
            Assert.Equal("警车追逐", TextOf("TitleTxt"));
            Assert.Equal("开始", Commands.Find("StartBtn").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("任务 1", TextOf("MissionNumTxt"));
            Assert.StartsWith("总共消灭", TextOf("MissionContentTxt"));
        }

        /// <summary>
        /// 40 coins is day 1's reward; a second touch and release after the menu shows pays nothing
        /// more.
        /// </summary>
        [Fact]
        public void TheBonusPaysOnceOnATouchAndReleaseThenTheMenuShows()
        {
            Launch();
            Play("wait 0.5", "touch 300 300", "release", "wait 1");
            Assert.Equal(40, Coins);
            Assert.Equal("40", TextOf("CoinsNumTxt"));
            Assert.False(Shows("DailyBonus"));
            Assert.True(Shows("MainMenuPnl"));
            Play("touch 300 300", "release", "wait 1");
            Assert.Equal(40, Coins);
        }

        /// <summary>
        /// The second launch relies on the first one's stored state, including its log-in day, so
        /// no bonus appears and coins stay 0.
        /// </summary>
        [Fact]
        public void ASecondLaunchOnTheSameDayGoesStraightToTheMenu()
        {
            Launch();
            Play("wait 0.1");
            Launch(firstLaunch: false);
            Play("wait 0.1", "touch 300 300", "release");
            Assert.False(Shows("DailyBonus"));
            Assert.True(Shows("MainMenuPnl"));
            Assert.Equal(0, Coins);
        }

        /// <summary>
        /// The day after the last launch shows the next day, after day 5 day 1 again, and a gap of
        /// two days starts again at day 1; each day pays its own reward.
        /// </summary>
        [Theory]
        [InlineData(1, 2, 3, 100)]
        [InlineData(1, 5, 1, 40)]
        [InlineData(2, 3, 1, 40)]
        public void TheBonusDayFollowsTheLastLaunch(int daysAgo, int storedDay, int shownDay, int reward)
        {
            // LastLogIn is written as yyyyMMdd, daysAgo days back. Traced: one day ago after day 2
            // shows day 3, marks Day1 to Day3 and pays 100; one day after day 5 wraps to day 1 and
            // pays 40; two days ago resets to day 1.
            Launch(saved: () =>
            {
                PlayerPrefs.SetString("LastLogIn", DateTime.Now.AddDays(-daysAgo).ToString("yyyyMMdd"));
                PlayerPrefs.SetInt("ConsecutiveLogInNum", storedDay);
                PlayerPrefs.SetInt("MissionNumber", 1);
            });
            Play("wait 0.5");
            Assert.True(Shows("DailyBonus"));
            for (int day = 1; day <= 5; day++)
            {
                Assert.Equal(day <= shownDay, Commands.Find("Day" + day + "Mark").activeSelf);
            }
            Play("touch 300 300", "release");
            Assert.Equal(reward, Coins);
        }

        [Fact]
        public void TheRewardsGrowWithTheDays()
        {
            Launch();
            int[] rewards = new int[5];
            for (int day = 1; day <= 5; day++)
            {
                // Each call reads ConsecutiveLogInNum as it is at that moment, so the rewards for
                // all five days are collected without relaunching.
                PlayerPrefs.SetInt("ConsecutiveLogInNum", day);
                rewards[day - 1] = DailyBonusManager.Instance.GetCoinsNumAccordingConsecutiveDays();
            }
            Assert.Equal(new[] { 40, 60, 100, 150, 200 }, rewards);
        }

        /// <summary>
        /// Escape on the menu opens the quit panel with its rectangle ad, Escape again closes it
        /// and hides the ad, and QuitBtn sets Host.QuitRequested.
        /// </summary>
        [Fact]
        public void EscapeOnTheMainMenuOpensTheQuitPanelWhichEscapeClosesAndQuitEnds()
        {
            Menu("key Escape");
            Assert.True(Shows("QuitPnl"));
            Assert.Contains("activity: ShowAdmobRect()", output.ToString());
            Play("key Escape");
            Assert.False(Shows("QuitPnl"));
            Assert.True(Shows("MainMenuPnl"));
            Assert.Contains("activity: HideAdmobRect()", output.ToString());
            Play("key Escape", "click QuitBtn");
            Assert.True(Host.QuitRequested);
        }

        [Theory]
        [InlineData("SettingBtn", "SettingPnl", "SettingCloseBtn")]
        [InlineData("ShopBtn", "CarShopPnl", "ShopCloseBtn")]
        [InlineData("CarVsCopsBtn", "SubModeStartPnl", "SubModeCloseBtn")]
        public void PanelsOpenFromTheMenuAndCloseBackToIt(string openBtn, string panel, string closeBtn)
        {
            Menu();
            // Each panel is opened twice, once closed by Escape and once by its own button, and
            // both ways must leave topPanel at MainMenu.
            foreach (string close in new[] { "key Escape", "click " + closeBtn })
            {
                Play("click " + openBtn);
                Assert.True(Shows(panel));
                Play(close);
                Assert.False(Shows(panel));
                Assert.True(Shows("MainMenuPnl"));
                Assert.Equal(DataController.TopPanel.MainMenu, DataController.topPanel);
            }
        }

        /// <summary>
        /// Car vs Cops shows the "challenge?tag=" mission and Loop Drive the "challenge?tag2=" one.
        /// Skipping in one mode leaves the other mode's mission at 1.
        /// </summary>
        [Fact]
        public void EachModeButtonOpensItsMissionAndSkipShowsTheNext()
        {
            Menu("click CarVsCopsBtn");
            Assert.Equal(DataController.GameMode.CarVsCops, DataController.gameMode);
            Assert.Equal("MISSION 1", TextOf("MissionNumTxt"));
            Assert.Equal(PlayerPrefs.GetString("challenge?tag=mission"), TextOf("MissionContentTxt"));
            Play("click SkipMissionBtn");
            Assert.Equal("MISSION 2", TextOf("MissionNumTxt"));
            Assert.StartsWith("SURVIVE", TextOf("MissionContentTxt"));
            Play("key Escape", "click LoopDriveBtn");
            Assert.Equal(DataController.GameMode.LoopDrive, DataController.gameMode);
            Assert.Equal("MISSION 1", TextOf("MissionNumTxt"));
            Assert.Equal(PlayerPrefs.GetString("challenge?tag2=mission"), TextOf("MissionContentTxt"));
        }
    }
}
