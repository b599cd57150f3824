/*
 * Drives the game through scripted command strings and checks shop, coin, audio, settings and
 * ad-bridge behaviour. The commands include clicks, touches, drags, waits, key presses, slider
 * moves and rewards. Results are read from scene objects, PlayerPrefs and the captured output
 * text. Each test starts with Menu or Launch and then feeds more commands through Play, so every
 * command acts on the state the earlier ones left behind. Several assertions count or split the
 * accumulated log, so the order of the commands decides which log lines each check sees.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The car shop, free coins, sound and music, settings and test controls, and
    /// the Android bridge.
    /// </summary>
    public class ShopAndSettingsTests : GameTest
    {
        /// <summary>
        /// Opens settings, presses the test-coins button and closes settings again; in these tests
        /// it adds 1000 coins, so a starting 40 becomes 1040.
        /// </summary>
        static readonly string[] testCoins = { "click SettingBtn", "click TestCoinsBtn", "click SettingCloseBtn" };

        /// <summary>
        /// Finds the centred car as the one active shop item scaled above 1.1 on x and returns its
        /// skin index text. Single throws when no item or more than one item qualifies, so a scroll
        /// still settling fails the test.
        /// </summary>
        static string CentredCar()
        {
            return Host.Objects.Single(go => go.GetComponent<ShopScrollItem>() != null && go.activeInHierarchy && go.transform.localScale.x > 1.1f)
                .GetComponent<ShopScrollItem>().skinIndexTxt.text;
        }

        [Fact]
        public void TheShopCentresTheCarInUseThenBuysAndChoosesTheCentredCarForTheNextRun()
        {
            Menu("click ShopBtn", "wait 0.1");
            Assert.True(UIManager.Instance.carsShopCamera.activeSelf);
            // The shop opens centred on car 1, the car in use, which shows the choose button
            // rather than the buy button.
            Assert.Equal("1", CentredCar());
            Assert.True(Commands.Find("ChooseBtn").activeSelf);
            // Dragging from x 400 to x 0 moves the scroll by one car, to car 2.
            Play("touch 400 600", "drag 0 600", "release", "wait 0.1");
            Assert.Equal("2", CentredCar());
            Assert.True(Commands.Find("BuyBtn").activeSelf);
            Assert.Equal("200", TextOf("PriceTxt"));
            Play("click BuyBtn");
            // Car 2 costs 200 but only 40 coins are held, so the purchase is refused: coins stay
            // at 40 and the buy button remains.
            Assert.Equal(40, Coins);
            Assert.True(Commands.Find("BuyBtn").activeSelf);
            // Reopening the shop re-centres it on the car in use, not on the car last viewed.
            Play("click ShopCloseBtn", "click ShopBtn", "wait 0.1");
            Assert.Equal("1", CentredCar());
            Assert.True(Commands.Find("ChooseBtn").activeSelf);
            Assert.False(Commands.Find("BuyBtn").activeSelf);
            Play("click ShopCloseBtn");
            Assert.False(UIManager.Instance.carsShopCamera.activeSelf);
            Play(testCoins);
            Play("click ShopBtn", "wait 0.1", "touch 400 600", "drag 0 600", "release", "wait 0.1", "click BuyBtn");
            // The test coins bring the total to 1040, and buying car 2 at 200 leaves 840.
            Assert.Equal(840, Coins);
            // CarLock2 stored as 1 is what records car 2 as owned across launches.
            Assert.Equal(1, PlayerPrefs.GetInt("CarLock2"));
            Assert.True(Commands.Find("ChooseBtn").activeSelf);
            // Choosing car 2 before closing makes the next run build the player from the car2 mesh
            // and the carTexture2 texture.
            Play("click ChooseBtn", "click ShopCloseBtn", "click CarVsCopsBtn", "click StartBtn");
            Assert.Equal("car2", Player.GetComponent<MeshFilter>().sharedMesh.name);
            Assert.Equal("carTexture2", Player.GetComponent<MeshRenderer>().materials[0].mainTexture.name);
            Play("show");
            Assert.Contains("health 3, mesh car2, texture carTexture2", output.ToString());
        }

        [Fact]
        public void TheCarPricesRiseEveryFiveCars()
        {
            Launch();
            // The indices sit on both sides of each block of five. Indices 1 and 5 cost 200, 6 and
            // 10 cost 250, 11 costs 300 and 16 costs 350. Indices 21 and 25 cost 400, and 26 and
            // 30 cost 500, so the last step is 100 rather than 50.
            int[] prices = new[] { 1, 5, 6, 10, 11, 16, 21, 25, 26, 30 }.Select(index =>
            {
                // Setting the displayed index directly is enough here, because the price is read
                // from currentDisplayingCarIndex with no scrolling.
                SkinManager.Instance.currentDisplayingCarIndex = index;
                return SkinManager.Instance.GetCurrentShowingCarPrice();
            }).ToArray();
            Assert.Equal(new[] { 200, 200, 250, 250, 300, 350, 400, 400, 500, 500 }, prices);
        }

        [Fact]
        public void SkinButtonsShowTheirMarksBuyAtTheirPriceAndSelect()
        {
            Menu(testCoins);
            Play("wait 1", "click ShopBtn");
            // On the skin buttons, child 0 marks the selected skin (skin 0 at the start) and child
            // 1 is shown on skin 2 before it is bought.
            Assert.True(Commands.Find("SkinBtn (0)").transform.GetChild(0).gameObject.activeSelf);
            Assert.True(Commands.Find("SkinBtn (2)").transform.GetChild(1).gameObject.activeSelf);
            Play("click SkinBtn (2)");
            // Buying skin 2 takes 200 of the 1040 coins; its child 1 mark hides and the child 0
            // mark moves from skin 0 to skin 2.
            Assert.Equal(840, Coins);
            Assert.False(Commands.Find("SkinBtn (2)").transform.GetChild(1).gameObject.activeSelf);
            Assert.True(Commands.Find("SkinBtn (2)").transform.GetChild(0).gameObject.activeSelf);
            Assert.False(Commands.Find("SkinBtn (0)").transform.GetChild(0).gameObject.activeSelf);
            // The coin counter text is checked only after a wait, once it has caught up with the
            // new total.
            Play("wait 0.5");
            Assert.Equal("840", TextOf("CoinsNumTxt"));
            // A relaunch that is not the first launch keeps PlayerPrefs. Selecting the owned skin
            // 0 again costs nothing and stores SelectedSkinIndex 0.
            Launch(firstLaunch: false);
            Play("wait 0.1", "click ShopBtn", "click SkinBtn (0)");
            Assert.False(Commands.Find("SkinBtn (0)").transform.GetChild(1).gameObject.activeSelf);
            Assert.Equal(840, Coins);
            Assert.Equal(0, PlayerPrefs.GetInt("SelectedSkinIndex"));
        }

        [Fact]
        public void FreeCoinsComeFromAVideoExceptOnThe3rdPressWhichAsksForARating()
        {
            Menu("click FreeCoinsBtn", "reward 25");
            // A 25-coin reward on the starting 40 gives 65.
            Assert.Equal(65, Coins);
            Assert.Equal(2, Count("audio: addCoin"));
            // Presses 2 and 3: only press 2 opens a video, so two video calls are logged in all,
            // and press 3 opens the rating panel instead.
            Play("click FreeCoinsBtn", "click FreeCoinsBtn");
            Assert.Equal(2, Count("activity: ShowRewardedVideo()"));
            Assert.True(Shows("RatePnl"));
            Play("click RateBtn");
            Assert.Contains("activity: ShowRateApp()", output.ToString());
            Assert.False(Shows("RatePnl"));
            // Presses 4 to 10 add seven more videos, 2 + 7 = 9, and the rating panel does not come
            // back.
            for (int press = 4; press <= 10; press++)
            {
                Play("click FreeCoinsBtn");
            }
            Assert.Equal(9, Count("activity: ShowRewardedVideo()"));
            Assert.False(Shows("RatePnl"));
        }

        [Fact]
        public void TheTogglesSilenceEffectsAndMuteTheMusicAlsoAfterANewStart()
        {
            Menu("click SettingBtn", "click SoundBtn", "click MusicBtn", "wait 0.1");
            Assert.Equal("soundOff", Find<Image>("SoundBtn").sprite.name);
            Assert.True(AudioController.Instance.musicSource.mute);
            Play("click FreeCoinsBtn", "reward 5", "click SettingCloseBtn", "click CarVsCopsBtn", "click StartBtn");
            Player.GetHurt();
            // Splitting on SoundBtn keeps the log written after the sound button was clicked. No
            // audio line appears there, even for the coin reward and the hit.
            Assert.DoesNotContain("audio:", output.ToString().Split("SoundBtn")[1]);
            // The mute settings survive a relaunch that is not the first launch, and both buttons
            // still show the soundOff sprite.
            Launch(firstLaunch: false);
            Play("wait 0.1");
            Assert.True(AudioController.Instance.musicSource.mute);
            Assert.Equal("soundOff", Find<Image>("MusicBtn").sprite.name);
            Play("click SettingBtn", "click SoundBtn", "click MusicBtn", "wait 0.1", "click SettingCloseBtn", "click FreeCoinsBtn", "reward 5");
            Assert.False(AudioController.Instance.musicSource.mute);
            // Last() takes the log after the second SoundBtn click, once sound is back on, where
            // the coin sound is logged again.
            Assert.Contains("audio: addCoin", output.ToString().Split("SoundBtn").Last());
        }

        [Fact]
        public void ClosingSettingsAppliesItsControls()
        {
            Menu("click SettingBtn", "slide PlayerSpeedSlider 5", "slide JoyStickSlider 0.3", "slide TwoHandSlider 4",
                "slide CoverAlphaSlider 0.5", "click FpsToggle", "click TwoHandToggle", "wait 0.1");
            Assert.Equal("5", Commands.Find("PlayerSpeedSlider").transform.GetChild(0).GetComponent<Text>().text);
            // The slider label already reads 5 while the player speed is still 3, because slider
            // values are applied only when settings close.
            Assert.Equal(3, Player.GetComponent<PlayerMove>().chaseModeSpeed);
            Play("click SettingCloseBtn", "wait 0.1");
            Assert.Equal(5, Player.GetComponent<PlayerMove>().chaseModeSpeed);
            Assert.Equal(0.3f, Player.GetComponent<PlayerMove>().lerpForwardSpeed);
            Assert.Equal(4, SteeringWheel.Instance.twoHandModeRotateSpeed);
            Assert.Equal(0.5f, Find<CanvasGroup>("BlackCover").alpha);
            Assert.Empty(Host.Labels);
            Assert.Equal(DataController.OperateMode.TwoHand, DataController.operateMode);
        }

        [Fact]
        public void EnemySpeedAndTurnApplyToCopsSpawnedAfterAndNoColliderTakesNoHarm()
        {
            // The enemy settings are applied on close, and the three-second wait lets cops spawn
            // with them afterwards.
            Menu("click SettingBtn", "slide EnemySpeedSlider 6", "slide EnemyTurnSlider 4", "click NoColliderToggle", "click SettingCloseBtn",
                "click CarVsCopsBtn", "click StartBtn", "wait 3");
            EnemyCar cop = Active("Enemy")[0].GetComponent<EnemyCar>();
            Assert.Equal(6, cop.moveSpeed);
            Assert.Equal(4, cop.rotateSpeed);
            Player.GetHurt();
            // With the no-collider toggle on, a hit leaves health at its full 3.
            Assert.Equal(3, Player.currentHealth);
        }

        [Fact]
        public void TestKeysEndTheRunStopTimeAndPlayTheCoinEffects()
        {
            // Pressing the test-coins button without opening settings first leaves coins at 40.
            Menu("click TestCoinsBtn");
            Assert.Equal(40, Coins);
            Play(testCoins);
            Assert.Equal(1040, Coins);
            // Key E ends the run, which submits the score and leaves exactly one player explosion.
            Play("click CarVsCopsBtn", "click StartBtn", "wait 1", "key E");
            Assert.Contains("activity: SubmitScore", output.ToString());
            Assert.Single(Host.Objects, go => go.name == "PlayerExplosion(Clone)");
            // Key P toggles Time.timeScale between 0 and 1.
            Play("key P");
            Assert.Equal(0, Time.timeScale);
            Play("key P");
            Assert.Equal(1, Time.timeScale);
            Play("key T");
            Assert.All(MissionManager.Instance.effectCoins, coin => Assert.True(coin.gameObject.activeSelf));
            // Key B starts a particle effect and then plays it in reverse within the 1.1-second
            // wait.
            Play("key B", "wait 1.1");
            Assert.Contains("particle start", output.ToString());
            Assert.Contains("particle reverse", output.ToString());
        }

        [Fact]
        public void EveryAdvertisementCallReachesTheActivityWithItsArguments()
        {
            Launch();
            Advertisement ads = Advertisement.Instance;
            ads.ShowAdmobBar();
            ads.HideAdmobBar();
            ads.ShowAdmobRect();
            ads.HideAdmobRect();
            ads.ShowInterstitial();
            ads.ShowRewardedVideo();
            ads.ShowRateApp();
            ads.FlurryLogEvent(3);
            ads.InitAdsInGame();
            ads.SubmitScore(1, 350);
            ads.ShowLeaderboard(0);
            // Keeps only the bridge lines of the log, trimmed so a trailing carriage return does
            // not break the comparison.
            string[] calls = output.ToString().Split('\n').Where(line => line.StartsWith("activity: ")).Select(line => line.Trim()).ToArray();
            // FlurryLogEvent passes its number unquoted. SubmitScore(1, 350) arrives as one quoted
            // string "1,350", and the leaderboard index also arrives as a string.
            Assert.Equal(new[]
            {
                "activity: ShowAdmobBar()", "activity: HideAdmobBar()", "activity: ShowAdmobRect()", "activity: HideAdmobRect()",
                "activity: ShowInterstitial()", "activity: ShowRewardedVideo()", "activity: ShowRateApp()", "activity: FlurryLogEvent(3)",
                "activity: InitAdsInGame()", "activity: SubmitScore(\"1,350\")", "activity: ShowLeaderboard(\"0\")"
            }, calls);
            string reward = null;
            // The reward command delivers its amount to rewardedDelegate as the text "120".
            ads.rewardedDelegate = message => reward = message;
            Play("reward 120");
            Assert.Equal("120", reward);
        }
    }
}
