/*
 * Plays whole sessions through GameTest's Launch, Menu and StartRun, then checks missions, revive,
 * game over, ads and pause by what the panels show, what PlayerPrefs holds and what the host wrote
 * to the captured console. SaveMission puts a stored mission in place, either before the scene
 * loads or in the middle of a run, and Crash hurts the car a given number of times. Most checks
 * read state only after a Play step with a wait has let the game advance, so the order of Play
 * calls and asserts is part of what each test checks.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Missions, revive, game over and pause.
    /// </summary>
    public class FlowTests : GameTest
    {
        /// <summary>
        /// Stores one mission under the "challenge?tag=" keys with MissionNumber 1. Inside Launch's
        /// saved callback it runs after Host.Reset and before the scene is built, so the game loads
        /// it as earlier progress. Called during a run, as in the game over test, it overwrites the
        /// stored progress instead. type is a plain int, so a MissionType value is cast or a raw
        /// number is passed.
        /// </summary>
        static void SaveMission(int type, int max, int current)
        {
            PlayerPrefs.SetInt("MissionNumber", 1);
            PlayerPrefs.SetInt("challenge?tag=type", type);
            PlayerPrefs.SetInt("challenge?tag=max", max);
            PlayerPrefs.SetInt("challenge?tag=current", current);
            PlayerPrefs.SetString("challenge?tag=mission", "MISSION " + type);
        }

        /// <summary>
        /// Crashes the car as a cop does, once a protection window.
        /// </summary>
        void Crash(int times)
        {
            // Each GetHurt is followed by a 1.05 second wait so the next hit counts separately;
            // the revive and game over tests use Crash(3) on a three-heart car to destroy it.
            for (int i = 0; i < times; i++)
            {
                Player.GetHurt();
                Play("wait 1.05");
            }
        }

        [Fact]
        public void ARunCompletesTheMissionAndTheMissionPanelPaysItAndMakesTheNext()
        {
            // A SurviveOneSecond mission with a goal of 2 and no progress; the 2.5 second wait
            // after StartBtn is long enough for the run to reach the goal.
            Launch(saved: () => SaveMission((int)MissionManager.MissionType.SurviveOneSecond, 2, 0));
            // Touch and release collect the first-launch daily bonus, the same steps Menu uses.
            Play("wait 0.5", "touch 300 300", "release", "click CarVsCopsBtn", "click StartBtn", "wait 2.5");
            Assert.Contains("audio: missionCompleted", output.ToString());
            Assert.True(Commands.Find("MissionCompletedPopUp").activeSelf);
            Play("wait 1");
            Assert.False(Commands.Find("MissionCompletedPopUp").activeSelf);
            int coins = Coins;
            // After key E, the two-second wait and Escape, the checks below sample the mission
            // panel at 0.3, 0.6, 1.1 and 3.1 seconds: the background is tinted, the bar is full,
            // 30 coins are paid and mission 2 (a SURVIVE one) is shown, then the bar is empty and
            // the background is white again.
            Play("key E", "wait 2", "key Escape", "wait 0.3");
            // White has a green of 1, so a green below 0.5 shows the background is tinted.
            Assert.True(Find<Image>("MissionBg").color.g < 0.5f);
            Play("wait 0.3");
            Assert.Equal(1, Find<Image>("MissionBar").fillAmount);
            Play("wait 0.5");
            // coins was read after the popup closed, so the 30 counted here come only from the
            // mission panel.
            Assert.Equal(coins + 30, Coins);
            Assert.Equal("MISSION 2", TextOf("MissionNumTxt"));
            Assert.StartsWith("SURVIVE", TextOf("MissionContentTxt"));
            Play("wait 2");
            Assert.Equal(0, Find<Image>("MissionBar").fillAmount);
            Assert.Equal(Color.white.ToString(), Find<Image>("MissionBg").color.ToString());
        }

        /// <summary>
        /// UpdateMission counts only when the type matches the stored mission and gameMode is
        /// CarVsCops, the mode the "challenge?tag=" slot belongs to. Traced: DestroyOneCop leaves
        /// 0, LoopDrive leaves 0, an update of 2 gives 2, and an update of 5 on a goal of 3
        /// completes the mission and makes MissionNumber 2. A further update leaves it at 2.
        /// </summary>
        [Fact]
        public void EventsAdvanceOnlyTheirOwnModesMissionUpToItsGoal()
        {
            Launch(saved: () => SaveMission((int)MissionManager.MissionType.GetOneCoin, 3, 0));
            Play("wait 0.1");
            MissionManager missions = MissionManager.Instance;
            missions.UpdateMission(MissionManager.MissionType.DestroyOneCop, 1);
            Assert.Equal(0, PlayerPrefs.GetInt("challenge?tag=current"));
            // gameMode is a static read when UpdateMission is called, so setting it directly
            // switches the mode without going through the menu.
            DataController.gameMode = DataController.GameMode.LoopDrive;
            missions.UpdateMission(MissionManager.MissionType.GetOneCoin, 1);
            Assert.Equal(0, PlayerPrefs.GetInt("challenge?tag=current"));
            DataController.gameMode = DataController.GameMode.CarVsCops;
            missions.UpdateMission(MissionManager.MissionType.GetOneCoin, 2);
            Assert.Equal(2, PlayerPrefs.GetInt("challenge?tag=current"));
            missions.UpdateMission(MissionManager.MissionType.GetOneCoin, 5);
            Assert.Equal(1, PlayerPrefs.GetInt("MissionStateCompleted"));
            Assert.Equal(2, PlayerPrefs.GetInt("MissionNumber"));
            missions.UpdateMission(MissionManager.MissionType.GetOneCoin, 5);
            Assert.Equal(2, PlayerPrefs.GetInt("MissionNumber"));
        }

        [Fact]
        public void AfterFiveMissionsHalfAreOneRunMissionsWhoseProgressResetsAtEachOpening()
        {
            Menu("click CarVsCopsBtn");
            // The first five missions must all have types below 5; skipping past them sets
            // I_am_noob to 1.
            for (int i = 0; i < 5; i++)
            {
                Assert.True(PlayerPrefs.GetInt("challenge?tag=type") < 5);
                Play("click SkipMissionBtn");
            }
            Assert.Equal(1, PlayerPrefs.GetInt("I_am_noob"));
            // Skips until a type of 5 or more comes up; that mission's text contains ONE RUN.
            while (PlayerPrefs.GetInt("challenge?tag=type") < 5)
            {
                Play("click SkipMissionBtn");
            }
            Assert.Contains("ONE RUN", TextOf("MissionContentTxt"));
            // Progress of 1 on a one-run mission is back to 0 once the mode panel is opened again.
            PlayerPrefs.SetInt("challenge?tag=current", 1);
            Play("key Escape", "click CarVsCopsBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("challenge?tag=current"));
            // A mission below type 5 instead keeps its progress of 1 across reopening the panel.
            while (PlayerPrefs.GetInt("challenge?tag=type") >= 5)
            {
                Play("click SkipMissionBtn");
            }
            PlayerPrefs.SetInt("challenge?tag=current", 1);
            Play("key Escape", "click CarVsCopsBtn", "wait 0.6");
            Assert.Equal(1, PlayerPrefs.GetInt("challenge?tag=current"));
            // The bar shows current over max: with a goal of 4 it must read 0.25 to three
            // decimals.
            Assert.Equal(1f / PlayerPrefs.GetInt("challenge?tag=max"), Find<Image>("MissionBar").fillAmount, 3);
        }

        /// <summary>
        /// A score of 60 is the lowest that offers a revive in Car vs Cops. The revive panel's
        /// countdown starts with the X hidden and shows it a second later. The video's panel stays
        /// up until "reward done"; then the car is back with three hearts and a glow that is gone a
        /// second later. A second destruction offers no revive and ends in game over within 0.5 s.
        /// </summary>
        [Fact]
        public void ADestroyedCarAboveItsThresholdIsRevivedOnceByARewardedVideo()
        {
            StartRun("CarVsCopsBtn");
            DataController.Instance.GamePnlScore = 60;
            Crash(3);
            Assert.True(Shows("RevivePnl"));
            // By now the last Crash wait of 1.05 s has passed, so part of the countdown has
            // already run down.
            Assert.InRange(Find<Image>("ReviveCd").fillAmount, 0.7f, 0.85f);
            Assert.False(Commands.Find("XBtn").activeSelf);
            Play("wait 1");
            Assert.True(Commands.Find("XBtn").activeSelf);
            Play("click WatchVideoBtn", "wait 4");
            Assert.Contains("activity: ShowRewardedVideo()", output.ToString());
            Assert.True(Shows("RevivePnl"));
            // Only the reward callback closes the panel; the four-second wait after the video was
            // asked for did not.
            Play("reward done", "wait 0.2");
            Assert.False(Shows("RevivePnl"));
            Assert.True(Player.gameObject.activeSelf);
            Assert.Equal(3, UIManager.Instance.hearts.Count(heart => heart.activeSelf));
            Assert.NotEqual(Color.clear.ToString(), Player.GetComponent<Renderer>().material.GetColor("_EmissionColor").ToString());
            Play("show");
            Assert.Contains("texture carTexture1, glow RGBA(", output.ToString());
            Play("wait 1");
            Assert.Equal(Color.clear.ToString(), Player.GetComponent<Renderer>().material.GetColor("_EmissionColor").ToString());
            Crash(3);
            Assert.False(Shows("RevivePnl"));
            Play("wait 0.5");
            Assert.True(Shows("GameOverPnl"));
        }

        /// <summary>
        /// Either clicking X after 2.1 s, once it is visible, or waiting 5.1 s until the countdown
        /// runs out ends at the game over panel with topPanel set to GameOver.
        /// </summary>
        [Theory]
        [InlineData("wait 2.1", "click XBtn")]
        [InlineData("wait 5.1", "show")]
        public void TheXOrTheEndOfTheCountdownIsGameOver(string wait, string then)
        {
            StartRun("CarVsCopsBtn");
            DataController.Instance.GamePnlScore = 60;
            Crash(3);
            Play(wait, then);
            Assert.True(Shows("GameOverPnl"));
            Assert.False(Shows("RevivePnl"));
            Assert.Equal(DataController.TopPanel.GameOver, DataController.topPanel);
        }

        /// <summary>
        /// The threshold is 60 for Car vs Cops and 96 for Loop Drive. The score is set after two
        /// crashes, just before the last one, so the score at the moment the car is destroyed
        /// decides.
        /// </summary>
        [Theory]
        [InlineData("CarVsCopsBtn", 59, false)]
        [InlineData("CarVsCopsBtn", 60, true)]
        [InlineData("LoopDriveBtn", 95, false)]
        [InlineData("LoopDriveBtn", 96, true)]
        public void AReviveNeedsAScoreAboveTheModesThreshold(string modeBtn, int score, bool offered)
        {
            StartRun(modeBtn);
            Crash(2);
            DataController.Instance.GamePnlScore = score;
            Crash(1);
            Assert.Equal(offered, Shows("RevivePnl"));
        }

        /// <summary>
        /// The game over panel appears between 1 and 1.6 s after the last hit. On the first run,
        /// score, best and the submitted score match, and the submitted score is prefixed "0," for
        /// Car vs Cops and "1," for Loop Drive. Restart sets the score to 0, brings back the
        /// starting cops and clears one-run progress. A weaker second run leaves the best
        /// unchanged, and Loop Drive keeps a best of its own while BestScore still holds the Car vs
        /// Cops one.
        /// </summary>
        [Fact]
        public void GameOverShowsTheScoreAndTheModesBestAndSubmitsIt()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 5");
            Crash(2);
            Player.GetHurt();
            Play("wait 1");
            Assert.False(Shows("GameOverPnl"));
            Play("wait 0.6");
            Assert.True(Shows("GameOverPnl"));
            string score = DataController.Instance.GamePnlScore.ToString();
            Assert.Equal(score, TextOf("GameOverScoreTxt"));
            Assert.Equal(score, TextOf("BestScoreTxt"));
            Assert.Contains("activity: SubmitScore(\"0," + score + "\")", output.ToString());
            // Type 6 is a one-run type, so restarting must set its progress of 5 back to 0.
            SaveMission(6, 100, 5);
            Play("click RestartBtn");
            Assert.True(Shows("GamePnl"));
            Assert.Equal("0", TextOf("ScoreTxt"));
            Assert.Equal(EnemyManager.Instance.existingSmallPoliceCarNum, Active("Enemy").Count);
            Assert.Equal(0, PlayerPrefs.GetInt("challenge?tag=current"));
            Crash(3);
            Play("wait 0.5");
            Assert.NotEqual(score, TextOf("GameOverScoreTxt"));
            Assert.Equal(score, TextOf("BestScoreTxt"));
            Play("key Escape");
            Assert.True(Shows("SubModeStartPnl"));

            // A second launch on the same day shows no daily bonus, so no touch is needed before
            // the menu.
            Launch(firstLaunch: false);
            Play("wait 0.5", "click LoopDriveBtn", "click StartBtn", "wait 1.1");
            Crash(3);
            string loopScore = DataController.Instance.GamePnlScore.ToString();
            Assert.Equal(loopScore, TextOf("BestScoreTxt"));
            Assert.Contains("activity: SubmitScore(\"1," + loopScore + "\")", output.ToString());
            Assert.Equal(score, PlayerPrefs.GetInt("BestScore").ToString());
        }

        /// <summary>
        /// Over roughly 52, 64 and 106 seconds of play, each game over adds a banner. The second
        /// game over comes about 12 s after the first interstitial and shows none, while the third,
        /// about 54 s after it, shows the second one. noCollider keeps the car alive until key E.
        /// </summary>
        [Fact]
        public void GameOverShowsABannerAndAnInterstitialAtMostOnceInFiftySeconds()
        {
            StartRun("CarVsCopsBtn", noCollider);
            int banners = Count("activity: ShowAdmobBar()");
            Play("wait 50", "key E", "wait 2");
            Assert.Equal(banners + 1, Count("activity: ShowAdmobBar()"));
            Assert.Equal(1, Count("activity: ShowInterstitial()"));
            Play("click RestartBtn", "wait 10", "key E", "wait 2");
            Assert.Equal(1, Count("activity: ShowInterstitial()"));
            Play("click RestartBtn", "wait 40", "key E", "wait 2");
            Assert.Equal(2, Count("activity: ShowInterstitial()"));
        }

        /// <summary>
        /// While paused, the car's position does not change over one second; after Continue it
        /// moves more than 2 along z in a second. Leaving the pause through MenuBtn or Escape sets
        /// timeScale back to 1 and returns to the mode's start panel.
        /// </summary>
        [Fact]
        public void PauseStopsTimeBehindThePausePanelUntilContinueOrMenu()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 1", "click PauseBtn");
            Vector3 position = Player.transform.position;
            Play("wait 1");
            Assert.True(Shows("PausePnl"));
            Assert.Equal(position.ToString(), Player.transform.position.ToString());
            Play("click ContinueBtn", "wait 1");
            Assert.False(Shows("PausePnl"));
            Assert.True(Player.transform.position.z > position.z + 2);
            Play("click PauseBtn", "click MenuBtn");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Shows("PausePnl"));
            Assert.False(Shows("GamePnl"));
            Assert.True(Shows("SubModeStartPnl"));
            Play("click StartBtn", "click PauseBtn", "key Escape");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Shows("PausePnl"));
            Assert.True(Shows("SubModeStartPnl"));
        }
    }
}
