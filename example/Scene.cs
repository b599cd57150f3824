/*
 * Builds the whole game in code in a fixed order: the manager objects, the audio, the art and
 * prefabs, the UI canvas with its panels and buttons, the world, and the pooled objects. Small
 * helpers create named nodes and attach blank named meshes, materials, sprites, texts and
 * colliders. Build then assigns the results to the managers' and components' fields and wires each
 * button's click listeners. The canvas field is the only state the helpers share: Panel parents
 * every panel under it, so it is set before the first panel is made. Build is meant to run once,
 * before Host.Load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game's scene, built in code as the engine would load it: objects, components, inspector
    /// values, button wiring and blank named art. Everything is built before Host.Load wakes it.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Assigned in Build just before the first Panel call. Panel and the coin bar hang from it,
        /// and Commands later finds it by the name "Canvas".
        /// </summary>
        static GameObject canvas;

        public static void Build()
        {
            // Managers wake first, in this order: the UI manager before the player's car, the test
            // manager before the pooled cops.
            GameObject managers = Node("Managers", null);
            DataController data = Node("DataController", managers).AddComponent<DataController>();
            // Six prices; the length of this array also decides how many skin buttons the shop
            // loop below builds.
            data.skinPriceArray = new[] { 0, 100, 200, 300, 400, 500 };
            UIMessager uiMessager = Node("UIMessager", managers).AddComponent<UIMessager>();
            Node("GameMessager", managers).AddComponent<GameMessager>();
            Node("LanguageManager", managers).AddComponent<LanguageManager>();
            AudioController audio = Node("AudioController", managers).AddComponent<AudioController>();
            UIManager ui = Node("UIManager", managers).AddComponent<UIManager>();
            TestManager test = Node("TestManager", managers).AddComponent<TestManager>();
            SkinManager skins = Node("SkinManager", managers).AddComponent<SkinManager>();
            MissionManager missions = Node("MissionManager", managers).AddComponent<MissionManager>();
            PoolManager pools = Node("PoolManager", managers).AddComponent<PoolManager>();
            PlayerManager players = Node("PlayerManager", managers).AddComponent<PlayerManager>();
            EnemyManager enemies = Node("EnemyManager", managers).AddComponent<EnemyManager>();
            CoinManager coins = Node("CoinManager", managers).AddComponent<CoinManager>();
            SceneManager scene = Node("SceneManager", managers).AddComponent<SceneManager>();
            SkyBoxManager skies = Node("SkyBoxManager", managers).AddComponent<SkyBoxManager>();
            CamManager cams = Node("CamManager", managers).AddComponent<CamManager>();
            Node("DailyBonusManager", managers).AddComponent<DailyBonusManager>();
            FrameRateManager frameRate = Node("FrameRateManager", managers).AddComponent<FrameRateManager>();

            // The effect source sits on the AudioController object itself, and music uses a child
            // "Music" object. Music is started during the build, so it is already playing when the
            // scene wakes.
            audio.effectSource = audio.gameObject.AddComponent<AudioSource>();
            audio.musicSource = Node("Music", audio.gameObject).AddComponent<AudioSource>();
            audio.musicSource.clip = new AudioClip("music");
            audio.musicSource.Play();
            audio.effectClips = new[] { new AudioClip("addCoin"), new AudioClip("comboStart"), new AudioClip("comboEnd"), new AudioClip("playerHurt"), new AudioClip("copCrash"), new AudioClip("missionCompleted") };
            audio.getCoinClip = new AudioClip("getCoin");

            // Art and prefabs: prefabs wait under an inactive holder, as assets outside the scene.
            GameObject prefabs = Node("Prefabs", null);
            // Deactivating the holder keeps every prefab beneath it asleep and hidden from Show,
            // which skips objects that are not active in the hierarchy.
            prefabs.SetActive(false);
            List<GameObject> carMeshes = new List<GameObject>();
            // Meshes car1 to car10 and textures carTexture1 to carTexture30, all blank and named.
            for (int i = 1; i <= 10; i++)
            {
                carMeshes.Add(Model("CarMesh" + i, prefabs, "car" + i));
            }
            skins.carMeshObjs = carMeshes.ToArray();
            List<Texture> carTextures = new List<Texture>();
            for (int i = 1; i <= 30; i++)
            {
                carTextures.Add(new Texture("carTexture" + i));
            }
            skins.carTextures = carTextures.ToArray();
            // A wheel's SkidMark component receives this trail prefab below; the copies Show
            // counts are named "SkidMark(Clone)".
            GameObject skidMark = Node("SkidMark", prefabs);
            skidMark.AddComponent<TrailRenderer>().sharedMaterials = new[] { new Material("skidMark") };
            players.playerExplosionPrefab = Explosion("PlayerExplosion", prefabs);
            enemies.enemyExplosionPrefab = Explosion("EnemyExplosion", prefabs);

            // The canvas: later panels lie over earlier ones.
            canvas = new GameObject("Canvas", typeof(RectTransform));
            PanelManager panels = canvas.AddComponent<PanelManager>();
            // Creation order sets the sibling order, and so both the draw order and the order in
            // which Show lists the panels.
            MainMenuPnl mainMenu = Panel<MainMenuPnl>("MainMenuPnl");
            SubModeStartPnl subMode = Panel<SubModeStartPnl>("SubModeStartPnl");
            GamePnl game = Panel<GamePnl>("GamePnl");
            GameOverPnl gameOver = Panel<GameOverPnl>("GameOverPnl");
            SettingPnl setting = Panel<SettingPnl>("SettingPnl");
            CarShopPnl shop = Panel<CarShopPnl>("CarShopPnl");
            RevivePnl revive = Panel<RevivePnl>("RevivePnl");
            BasePanel pause = Panel<BasePanel>("PausePnl");
            QuitPnl quit = Panel<QuitPnl>("QuitPnl");
            BasePanel rate = Panel<BasePanel>("RatePnl");
            DailyBonus bonus = Panel<DailyBonus>("DailyBonus");
            GameObject coinBar = UiNode("CoinBar", canvas);
            // The black cover comes after every panel and the coin bar, so it lies over them.
            // Alpha 0 with raycasts off keeps it invisible and untouchable until the cover alpha
            // slider, which starts at 0, changes it.
            Image blackCover = Picture(canvas, "BlackCover", null);
            CanvasGroup cover = blackCover.gameObject.AddComponent<CanvasGroup>();
            cover.alpha = 0;
            cover.interactable = false;
            cover.blocksRaycasts = false;
            // The loading panel is added last, so it lies over everything, the cover included.
            Label(Panel<LoadingPnl>("LoadingPnl").gameObject, "LoadingTxt", "LOADING...", "加载中...");

            ui.mainMenuPnl = mainMenu;
            ui.subModeStartPnl = subMode;
            ui.gamePnl = game;
            ui.gameOverPnl = gameOver;
            ui.dailyBonus = bonus;
            ui.pausePnl = pause;
            ui.ratePnl = rate;

            // Coin counter, over every panel.
            Image coinIcon = Picture(coinBar, "CoinIcon", "coin");
            // The coin bar has no CanvasGroup, so Show lists it whenever it is active.
            Label(coinBar, "CoinsNumTxt", "0").gameObject.AddComponent<CoinsNumTxt>();
            ui.addCoinTxt = Label(coinBar, "AddCoinTxt", string.Empty);
            ui.addCoinTxt.gameObject.SetActive(false);

            // Main menu.
            Label(mainMenu.gameObject, "TitleTxt", "CAR CHASE", "警车追逐");
            // Each mode button passes its GameMode value as an int.
            Btn(mainMenu.gameObject, "CarVsCopsBtn", "CAR VS COPS", "警车追击", () => ui.OnModeBtnClick((int)DataController.GameMode.CarVsCops));
            Btn(mainMenu.gameObject, "LoopDriveBtn", "LOOP DRIVE", "环形驾驶", () => ui.OnModeBtnClick((int)DataController.GameMode.LoopDrive));
            Btn(mainMenu.gameObject, "SettingBtn", "SETTINGS", "设置", () => panels.OpenPanel(setting));
            Btn(mainMenu.gameObject, "ShopBtn", "CAR SHOP", "车库", () => panels.OpenPanel(shop));
            // Btn is called without listeners, because WatchVideoGetRewardBtn does not exist until
            // this line; its handler is attached on the next line.
            WatchVideoGetRewardBtn freeCoins = Btn(mainMenu.gameObject, "FreeCoinsBtn", "FREE COINS", "免费金币").gameObject.AddComponent<WatchVideoGetRewardBtn>();
            freeCoins.GetComponent<Button>().onClick.AddListener(freeCoins.OnWatchVideoGetCoinBtnClick);

            // Quit and rate prompts.
            Label(quit.gameObject, "QuitTxt", "QUIT THE GAME?", "退出游戏？");
            // Quit and rate buttons route to the panel and the UI manager handlers named here.
            Btn(quit.gameObject, "QuitBtn", "QUIT", "退出", quit.QuitGame);
            Label(rate.gameObject, "RateTxt", "ENJOYING THE GAME? RATE US!", "喜欢这个游戏吗？给个好评吧！");
            Btn(rate.gameObject, "RateBtn", "RATE", "评价", ui.OnRateBtnClick);
            Btn(rate.gameObject, "RateCloseBtn", "LATER", "以后", () => panels.ClosePanel(rate));

            // Daily bonus: five days, marked up to the current one.
            Label(bonus.gameObject, "BonusTxt", "DAILY BONUS - TAP TO COLLECT", "每日奖励 - 点击领取");
            // Five rewards. The check-mark array is sized from this list, so marks and day texts
            // stay one to one, and each mark starts hidden.
            string[] rewards = { "40", "60", "100", "150", "200" };
            bonus.dailyBonusCheckMarkArray = new GameObject[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                Label(bonus.gameObject, "Day" + (i + 1) + "Txt", "DAY " + (i + 1) + ": " + rewards[i]);
                bonus.dailyBonusCheckMarkArray[i] = Picture(bonus.gameObject, "Day" + (i + 1) + "Mark", "checkMark").gameObject;
                bonus.dailyBonusCheckMarkArray[i].SetActive(false);
            }

            // Sub-mode panel: the mode's mission, start, skip and back.
            Image missionBg = Picture(subMode.gameObject, "MissionBg", "missionBg");
            // The mission background and its number, content and bar children are all handed to
            // the MissionManager.
            missions.missionBgImage = missionBg;
            missions.missionNumText = Label(missionBg.gameObject, "MissionNumTxt", string.Empty);
            missions.missionContent = Label(missionBg.gameObject, "MissionContentTxt", string.Empty);
            missions.missionBar = Picture(missionBg.gameObject, "MissionBar", "missionBar");
            Btn(subMode.gameObject, "StartBtn", "START", "开始", uiMessager.OnSubModePnlStartBtnClick);
            Btn(subMode.gameObject, "SkipMissionBtn", "SKIP MISSION", "跳过任务", missions.SkipMission);
            // A button's listeners run in the order they were added: the sub-mode panel closes,
            // the main menu opens, and then the scene is destroyed.
            Btn(subMode.gameObject, "SubModeCloseBtn", "BACK", "返回", () => panels.ClosePanel(subMode), () => panels.OpenPanel(mainMenu), scene.DestroyScene);
            missions.coinDestination = coinIcon.transform;
            // Five coins placed from x -100 in steps of 50, so at -100, -50, 0, 50 and 100, each
            // at y -300 and hidden.
            missions.effectCoins = new Transform[5];
            for (int i = 0; i < missions.effectCoins.Length; i++)
            {
                missions.effectCoins[i] = Picture(subMode.gameObject, "EffectCoin", "coin").transform;
                missions.effectCoins[i].localPosition = new Vector3(-100 + 50 * i, -300, 0);
                missions.effectCoins[i].gameObject.SetActive(false);
            }

            // Game panel: score, hearts, fever, combo, pause, the steering wheel and the joystick.
            Label(game.gameObject, "ScoreTxt", "0").gameObject.AddComponent<GamePnlScoreTxt>();
            // Three hearts, Heart1 to Heart3, all shown at the start.
            ui.hearts = new GameObject[3];
            for (int i = 0; i < ui.hearts.Length; i++)
            {
                ui.hearts[i] = Picture(game.gameObject, "Heart" + (i + 1), "heart").gameObject;
            }
            Image feverArea = Picture(game.gameObject, "FeverArea", "feverArea");
            Image feverCd = Picture(game.gameObject, "FeverCd", "feverBar");
            ui.feverScreenSplash = Picture(game.gameObject, "FeverSplash", "feverSplash").gameObject;
            ui.comboTxt = Label(game.gameObject, "ComboTxt", string.Empty);
            Image popUp = Picture(game.gameObject, "MissionCompletedPopUp", "popUp");
            Label(popUp.gameObject, "PopUpTxt", "MISSION COMPLETED", "任务完成");
            popUp.gameObject.SetActive(false);
            missions.missionCompletedPopUp = popUp;
            // "II" has no Chinese text, so no CnTransfer is attached.
            Btn(game.gameObject, "PauseBtn", "II", null, uiMessager.OnGamePnlPauseBtnClick);
            GameObject wheelObj = UiNode("SteeringWheel", game.gameObject);
            CanvasGroup wheelGroup = wheelObj.AddComponent<CanvasGroup>();
            // Raycasts are turned off through the group, while its alpha stays at the default, so
            // Show still lists the wheel.
            wheelGroup.blocksRaycasts = false;
            SteeringWheel wheel = wheelObj.AddComponent<SteeringWheel>();
            wheel.wheelBgRect = (RectTransform)Picture(wheelObj, "WheelBg", "wheelBg").transform;
            // The wheel background is 400 by 400 and raised 100 above its anchor.
            wheel.wheelBgRect.sizeDelta = new Vector2(400, 400);
            wheel.wheelBgRect.anchoredPosition = new Vector2(0, 100);
            wheel.steeringWheelTransform = Picture(wheelObj, "Wheel", "wheel").transform;
            wheel.steeringWheelTut = Label(wheelObj, "SteeringTut", "HOLD AND TURN THE WHEEL", "按住转动方向盘").gameObject;
            wheel.wheelReturnLerpSpeed = 5;
            wheel.twoHandModeRotateSpeed = 2;
            // The joystick base and stick hang from the game panel, not from the wheel object,
            // even though the wheel component drives them.
            wheel.joyStickBase = (RectTransform)Picture(game.gameObject, "JoyStickBase", "joyStickBase").transform;
            wheel.centerStick = (RectTransform)Picture(game.gameObject, "CenterStick", "centerStick").transform;

            // Game over, revive and pause.
            Label(gameOver.gameObject, "GameOverTxt", "GAME OVER", "游戏结束");
            Label(gameOver.gameObject, "ScoreLabel", "SCORE", "得分");
            // The score texts carry their own components; the labels beside them are plain text.
            Label(gameOver.gameObject, "GameOverScoreTxt", "0").gameObject.AddComponent<GameOverScoreTxt>();
            Label(gameOver.gameObject, "BestLabel", "BEST", "最高分");
            Label(gameOver.gameObject, "BestScoreTxt", "0").gameObject.AddComponent<BestScoreTxt>();
            Btn(gameOver.gameObject, "RestartBtn", "RESTART", "重新开始", uiMessager.OnGameOverPnlStartGameDirectlyClick);
            Label(revive.gameObject, "ReviveTxt", "CONTINUE?", "继续？");
            revive.revivingCdImg = Picture(revive.gameObject, "ReviveCd", "reviveCd");
            Btn(revive.gameObject, "WatchVideoBtn", "WATCH VIDEO", "看视频复活", uiMessager.OnRevivePnlWatchVideoReviveBtnClick);
            // The X button is stored on the revive panel as well as wired to its handler.
            revive.XBtn = Btn(revive.gameObject, "XBtn", "X", null, uiMessager.OnRevivePnlXBtnClick);
            Label(pause.gameObject, "PauseTxt", "PAUSED", "暂停");
            Btn(pause.gameObject, "ContinueBtn", "CONTINUE", "继续", uiMessager.OnGamePnlPauseToContinueClick);
            Btn(pause.gameObject, "MenuBtn", "MENU", "菜单", uiMessager.OnGamePnlPauseToMenuBtnClick);

            // Settings: sound, operate mode and the test controls.
            SoundButton(setting.gameObject, "SoundBtn", true);
            SoundButton(setting.gameObject, "MusicBtn", false);
            // Two hands and no collider start off, and the fps display starts on.
            ui.twoHandToggle = Switch(setting.gameObject, "TwoHandToggle", "TWO HANDS", false);
            test.noColliderToggle = Switch(setting.gameObject, "NoColliderToggle", "NO COLLIDER", false);
            test.fpsToggle = Switch(setting.gameObject, "FpsToggle", "FPS", true);
            test.frameRateManager = frameRate;
            // Each slider's start value is also written into its ValueTxt child, and the text is
            // handed back through the out argument. For example, the joystick slider starts at 0.1
            // and the enemy speed slider at 3.5.
            test.joyStickSlider = Slide(setting.gameObject, "JoyStickSlider", 0.1f, out test.joyStickText);
            test.twoHandSlider = Slide(setting.gameObject, "TwoHandSlider", 2, out test.twoHandText);
            test.coverAlphaSlider = Slide(setting.gameObject, "CoverAlphaSlider", 0, out test.coverAlphaText);
            test.playerSpeedSlider = Slide(setting.gameObject, "PlayerSpeedSlider", 3, out test.playerSpeedText);
            test.enemySpeedSlider = Slide(setting.gameObject, "EnemySpeedSlider", 3.5f, out test.enemySpeedText);
            test.enemyTurnSlider = Slide(setting.gameObject, "EnemyTurnSlider", 2, out test.enemyTurnText);
            test.missileSpeedSlider = Slide(setting.gameObject, "MissileSpeedSlider", 5, out test.missileSpeedText);
            test.missileTurnSlider = Slide(setting.gameObject, "MissileTurnSlider", 3, out test.missileTurnText);
            test.blackCover = blackCover;
            // No Chinese text, so this button keeps its English label.
            Btn(setting.gameObject, "TestCoinsBtn", "+1000 COINS", null, test.TestGetCoinBtn);
            // Closing the settings reopens the main menu, in that order.
            Btn(setting.gameObject, "SettingCloseBtn", "CLOSE", "关闭", () => panels.ClosePanel(setting), () => panels.OpenPanel(mainMenu));

            // Car shop: the scroll content, buy, choose, close and the skin buttons.
            UiNode("Content", shop.gameObject).tag = "Content";
            // The buy button carries its price text as a child. The buy and choose buttons both
            // start hidden.
            ui.buyBtn = Btn(shop.gameObject, "BuyBtn", "BUY", "购买", ui.OnBuyBtnClick).gameObject;
            ui.carPriceTxt = Label(ui.buyBtn, "PriceTxt", string.Empty);
            ui.buyBtn.SetActive(false);
            ui.chooseBtn = Btn(shop.gameObject, "ChooseBtn", "CHOOSE", "选择", ui.OnChooseBtnClick).gameObject;
            ui.chooseBtn.SetActive(false);
            Btn(shop.gameObject, "ShopCloseBtn", "CLOSE", "关闭", () => panels.ClosePanel(shop));
            GameObject skinBtns = UiNode("SkinBtns", shop.gameObject);
            // One button per price, named "SkinBtn (0)" to "SkinBtn (5)". They have no label, so
            // Describe shows each one by its name and children. Each click listener is attached
            // after the SkinBtn component exists.
            for (int i = 0; i < data.skinPriceArray.Length; i++)
            {
                Button skinBtn = Btn(skinBtns, "SkinBtn (" + i + ")", null, null);
                SkinBtn skin = skinBtn.gameObject.AddComponent<SkinBtn>();
                skin.skinSelectedImg = Picture(skinBtn.gameObject, "Selected", "selected");
                skin.skinLockedImg = Picture(skinBtn.gameObject, "Locked", "locked");
                skin.skinPriceTxt = Label(skinBtn.gameObject, "PriceTxt", string.Empty);
                skinBtn.onClick.AddListener(skin.OnSkinBtnClick);
            }

            // The world: cameras, the player's car, the ring, the coin particles.
            GameObject dadCamera = Node("DadCamera", null);
            // The main camera hangs from DadCamera 9 up and 7 back, pitched 50 degrees down, so
            // moving DadCamera carries the view. The MainCamera tag is what lets Camera.main find
            // it.
            cams.dadCamera = dadCamera.transform;
            cams.lerpSpeed = 5;
            cams.shakeTime = 0.3f;
            cams.shakeRadius = 0.2f;
            GameObject mainCamera = Node("Main Camera", dadCamera);
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.transform.localPosition = new Vector3(0, 9, -7);
            mainCamera.transform.localRotation = Quaternion.Euler(50, 0, 0);
            // A separate camera used only by the coin collecting effect.
            Camera uiCamera = Node("UICamera", null).AddComponent<Camera>();

            GameObject car = Model("PlayerCar", null, "car1");
            car.tag = "PlayerCar";
            // The car is kinematic and carries two boxes of the same size: one is a trigger and
            // the other is solid.
            car.AddComponent<Rigidbody>().isKinematic = true;
            Box(car, new Vector3(0.8f, 0.6f, 1.6f), true);
            Box(car, new Vector3(0.8f, 0.6f, 1.6f), false);
            PlayerCar playerCar = car.AddComponent<PlayerCar>();
            PlayerMove playerMove = car.AddComponent<PlayerMove>();
            playerCar.feverArea = feverArea;
            playerCar.feverCd = feverCd;
            playerCar.feverFillSpeed = 0.5f;
            playerCar.nearbyDist = 3;
            playerCar.lightDamageEffect = Effect("LightDamage", car);
            playerCar.hardDamageEffect = Effect("HardDamage", car);
            playerCar.trailLeft = Trail("TrailLeft", car, -0.35f);
            playerCar.trailRight = Trail("TrailRight", car, 0.35f);
            // A wheel node sits on each side at x ±0.35, 0.6 behind centre, and each holds a
            // SkidMark built from the skid prefab.
            foreach (float x in new[] { -0.35f, 0.35f })
            {
                GameObject wheelNode = Node(x < 0 ? "WheelLeft" : "WheelRight", car);
                wheelNode.transform.localPosition = new Vector3(x, 0.05f, -0.6f);
                wheelNode.AddComponent<SkidMark>().skidMarkPrefab = skidMark;
            }
            playerMove.chaseModeSpeed = 3;
            playerMove.loopInitRotSpeed = 30;
            playerMove.loopModeSpeed = 2;
            players.player = playerCar;
            // The chase start is the origin. The loop start (5, 0, 0) lies at radius 5, the same
            // radius as the obstacle ring.
            players.playerChaseInitPos = Vector3.zero;
            players.playerLoopInitPos = new Vector3(5, 0, 0);

            GameObject driveGround = Node("DriveModeGround", null);
            scene.driveModeGround = driveGround;
            GameObject ring = Model("Ring", driveGround, null);
            // A 16 by 16 box 0.2 thick, moved down 0.1 so that its top is level with y = 0.
            Box(ring, new Vector3(16, 0.2f, 16), false).center = new Vector3(0, -0.1f, 0);
            // Walls of posts at radius 2.75 and 7.15 and obstacles 0.75 wide at radius 5 leave about
            // 1.3 on either side of an obstacle for the car, 0.8 wide.
            Wall("InnerWall", driveGround, true, 2.75f, 36);
            // The post counts keep the spacing near the 0.5 post width: 2π × 2.75 ≈ 17.3 around 36
            // posts is about 0.48 apart, and 2π × 7.15 ≈ 44.9 around 94 posts is about 0.48.
            Wall("OuterWall", driveGround, false, 7.15f, 94);
            scene.obstacleCenter = Node("ObstacleCenter", driveGround).transform;
            foreach (float angle in new[] { 60f, 180f, 300f })
            {
                GameObject obstacle = Model("Obstacle", scene.obstacleCenter.gameObject, "obstacle");
                obstacle.tag = "Obstacle";
                obstacle.transform.localPosition = Quaternion.Euler(0, angle, 0) * new Vector3(5, 0, 0);
                // The 0.5 box scaled by 1.5 gives the 0.75 obstacle width; the three obstacles sit
                // 120 degrees apart.
                obstacle.transform.localScale = Vector3.one * 1.5f;
                Box(obstacle, Vector3.one * 0.5f, true);
                obstacle.AddComponent<Obstacle>();
            }
            scene.loopCenter = Node("LoopCenter", driveGround).transform;
            // The drive ground starts inactive, while the chase ground waits under the inactive
            // prefab holder.
            driveGround.SetActive(false);

            GameObject coinParticles = Node("CoinParticles", null);
            coinParticles.AddComponent<ParticleSystem>();
            CoinCollectingEffect coinEffect = coinParticles.AddComponent<CoinCollectingEffect>();
            // Coin particles head for the coin icon, with positions worked out through the UI
            // camera.
            coinEffect.coinTrans = coinIcon.transform;
            coinEffect.uiCamera = uiCamera;

            // The shop's camera with its row of five car slots.
            GameObject shopCamera = Node("CarsShopCamera", null);
            shopCamera.AddComponent<Camera>();
            // Five shop slots, Item (0) to Item (4), each with a car1 model and an empty index
            // text, inside a camera that starts inactive.
            for (int i = 0; i < 5; i++)
            {
                GameObject item = Node("Item (" + i + ")", shopCamera);
                Model("Car", item, "car1");
                item.AddComponent<ShopScrollItem>().skinIndexTxt = Label(item, "SkinIndexTxt", string.Empty);
            }
            shopCamera.SetActive(false);
            ui.carsShopCamera = shopCamera;

            // Skyboxes, each with its own turns.
            skies.skyBoxes = new[] { new Material("sunset"), new Material("snowMountain"), new Material("coolField") };
            skies.sunsetArray = new[] { 0, 120, 240 };
            skies.snowMountainArray = new[] { 0, 90 };
            skies.coolFieldArray = new[] { 0, 180 };

            // Chase ground: a scrolling plane over a 3 x 3 grid of 30-unit tiles that wrap around
            // the camera.
            GameObject chaseGround = Node("ChaseModeGround", prefabs);
            ChaseModeGround chase = chaseGround.AddComponent<ChaseModeGround>();
            chase.plane = Model("Plane", chaseGround, null);
            chase.uvSpeed = 0.05f;
            // Nine tiles at -30, 0 and 30 on each axis. Box width 10 times scale 3 gives 30 per
            // tile, so neighbouring tiles meet with no gap, and each box top is at y = 0.
            for (int x = -1; x <= 1; x++)
            {
                for (int z = -1; z <= 1; z++)
                {
                    GameObject tile = Model("Tile", chaseGround, null);
                    tile.transform.localPosition = new Vector3(x * 30, 0, z * 30);
                    tile.transform.localScale = new Vector3(3, 1, 3);
                    Box(tile, new Vector3(10, 0.2f, 10), false).center = new Vector3(0, -0.1f, 0);
                    tile.AddComponent<ChaseModePlane>();
                }
            }
            scene.chaseModeGround = chaseGround;

            // Pooled cops, missiles, the helicopter and coins.
            enemies.enemyInitPosOffsets = new[] { new Vector3(-12, 0, 12), new Vector3(12, 0, 12), new Vector3(-12, 0, -12), new Vector3(12, 0, -12) };
            enemies.enemyGoInSpeed = 2;
            enemies.outerTraceSpeed = -40;
            enemies.innerTraceSpeed = 50;
            enemies.enemyLoopRotSpeed = 5;
            enemies.bigPoliceCarBornTime = 35;
            enemies.missileBornTime = 75;
            GameObject helicopter = Model("Helicopter", prefabs, "helicopter");
            helicopter.tag = "Helicopter";
            helicopter.AddComponent<Rigidbody>();
            Helicopter heli = helicopter.AddComponent<Helicopter>();
            heli.moveSpeed = 4;
            heli.rotateSpeed = 1.5f;
            Node("Rotor", helicopter).AddComponent<Rotor>().rotSpeed = 900;
            GameObject coin = Model("Coin", prefabs, "coin");
            coin.tag = "Coin";
            Box(coin, new Vector3(0.6f, 0.6f, 0.6f), true);
            coin.AddComponent<Coin>();
            Node("Shine", coin).AddComponent<SimpleLookAtCamera>();
            coins.innerMinRadius = 4.2f;
            coins.innerMaxRadius = 4.8f;
            coins.outerMinRadius = 5.2f;
            coins.outerMaxRadius = 5.8f;
            // Pool sizes are 6, 3, 3, 1 and 8. Cop takes size, health and death multiplier: small
            // is 1×, 3 health, 5; big is 1.3×, 5 health, 10; missile is 0.5×, 1 health, 15.
            pools.pools = new List<PoolManager.Pool>
            {
                Pool("SmallPoliceCar", Cop("SmallPoliceCar", prefabs, 1, 3, 5), 6),
                Pool("BigPoliceCar", Cop("BigPoliceCar", prefabs, 1.3f, 5, 10), 3),
                Pool("Missile", Cop("Missile", prefabs, 0.5f, 1, 15), 3),
                Pool("Helicopter", helicopter, 1),
                Pool("Coin", coin, 8)
            };
        }

        static GameObject Node(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            // A null parent leaves the object at the scene root.
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            return go;
        }

        static GameObject UiNode(string name, GameObject parent)
        {
            // The parent is dereferenced, so a UI node always needs one; the RectTransform is
            // created along with the object.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// An object drawn with a mesh and its own material, both blank and named.
        /// </summary>
        static GameObject Model(string name, GameObject parent, string mesh)
        {
            GameObject go = Node(name, parent);
            // A null mesh name falls back to the object name, so Model("Ring", driveGround, null)
            // gets the mesh "Ring". Each object gets a new material of its own, so Show reads that
            // object's own texture and glow.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh(mesh ?? name);
            go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(name) };
            return go;
        }

        static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger)
        {
            // The collider is returned so that callers can set its centre.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = isTrigger;
            return box;
        }

        static GameObject Effect(string name, GameObject parent)
        {
            GameObject go = Node(name, parent);
            // The particle object starts inactive.
            go.AddComponent<ParticleSystem>();
            go.SetActive(false);
            return go;
        }

        static GameObject Explosion(string name, GameObject parent)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<ParticleSystem>();
            // The explosion destroys itself after 2 seconds. DelayDestroyMyself is also the marker
            // Show uses to list explosions.
            go.AddComponent<DelayDestroyMyself>().delayDuration = 2;
            return go;
        }

        static TrailRenderer Trail(string name, GameObject car, float x)
        {
            GameObject go = Node(name, car);
            // Each trail sits at the given side offset, 0.02 above the ground and 0.7 behind the
            // car's centre.
            go.transform.localPosition = new Vector3(x, 0.02f, -0.7f);
            TrailRenderer trail = go.AddComponent<TrailRenderer>();
            trail.sharedMaterials = new[] { new Material("tireTrail") };
            go.AddComponent<TireUv>().speed = 1;
            return trail;
        }

        /// <summary>
        /// A ring wall of posts half a unit square and a unit high, as trigger boxes on one object.
        /// </summary>
        static void Wall(string name, GameObject parent, bool isInnerWall, float radius, int count)
        {
            GameObject wall = Node(name, parent);
            for (int i = 0; i < count; i++)
            {
                // Post i sits at 360 × i / count degrees, so 36 posts give 10 degree steps. The
                // centre height of 0.5 makes the unit-high post stand on y = 0.
                Box(wall, new Vector3(0.5f, 1, 0.5f), true).center = Quaternion.Euler(0, 360f * i / count, 0) * new Vector3(radius, 0.5f, 0);
            }
            // A single PlayerCollision on the wall object covers all of its post boxes.
            wall.AddComponent<PlayerCollision>().isInnerWall = isInnerWall;
        }

        static GameObject Cop(string name, GameObject parent, float size, int health, int multiplier)
        {
            GameObject go = Model(name, parent, name);
            go.tag = "Enemy";
            go.AddComponent<Rigidbody>();
            // The box scales with size: 1.3 gives 1.04 × 0.78 × 2.08.
            Box(go, new Vector3(0.8f, 0.6f, 1.6f) * size, true);
            EnemyCar cop = go.AddComponent<EnemyCar>();
            cop.enemyMaxHealth = health;
            cop.deathMultiplifer = multiplier;
            cop.lightDamageEffect = Effect("LightDamage", go);
            cop.hardDamageEffect = Effect("HardDamage", go);
            // Missiles get no trails and no siren, so those fields stay unset on the missile's
            // EnemyCar.
            if (name != "Missile")
            {
                cop.trailLeft = Trail("TrailLeft", go, -0.35f).gameObject;
                cop.trailRight = Trail("TrailRight", go, 0.35f).gameObject;
                go.AddComponent<Siren>().lights = new[] { Node("SirenRed", go), Node("SirenBlue", go) };
            }
            return go;
        }

        static PoolManager.Pool Pool(string tag, GameObject prefab, int size)
        {
            PoolManager.Pool pool = new PoolManager.Pool();
            pool.tag = tag;
            pool.prefab = prefab;
            pool.size = size;
            return pool;
        }

        /// <summary>
        /// A panel on the canvas, hidden until shown.
        /// </summary>
        static T Panel<T>(string name) where T : Component
        {
            GameObject go = UiNode(name, canvas);
            CanvasGroup group = go.AddComponent<CanvasGroup>();
            // A panel is hidden through its CanvasGroup, not with SetActive, so it stays active;
            // Commands.Shown treats alpha 0 as hidden. The panel's own component is added last and
            // returned.
            group.alpha = 0;
            group.interactable = false;
            group.blocksRaycasts = false;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A text, with its Chinese text when one is given.
        /// </summary>
        static Text Label(GameObject parent, string name, string text, string cnText = null)
        {
            Text label = UiNode(name, parent).AddComponent<Text>();
            label.text = text;
            // Without Chinese text, no CnTransfer is added.
            if (cnText != null)
            {
                label.gameObject.AddComponent<CnTransfer>().cnString = cnText;
            }
            return label;
        }

        static Image Picture(GameObject parent, string name, string sprite)
        {
            Image image = UiNode(name, parent).AddComponent<Image>();
            // A null sprite name leaves the image without a sprite, so Describe prints no brackets
            // for it.
            image.sprite = sprite == null ? null : new Sprite(sprite);
            return image;
        }

        /// <summary>
        /// A button that grows while pressed, with its label and its click listeners.
        /// </summary>
        static Button Btn(GameObject parent, string name, string label, string cnLabel, params UnityAction[] onClick)
        {
            // Every button uses the shared "button" sprite, which Describe omits, at 367 by 145.
            Image image = Picture(parent, name, "button");
            ((RectTransform)image.transform).sizeDelta = new Vector2(367, 145);
            Button button = image.gameObject.AddComponent<Button>();
            image.gameObject.AddComponent<BtnPressedResize>();
            if (label != null)
            {
                // The label child is named "Label" so that ShowUi skips it and Describe folds its
                // text into the button's line. A null label makes no child.
                Label(image.gameObject, "Label", label, cnLabel);
            }
            // params allows no listeners at all, for callers that attach their handler after
            // adding a component.
            foreach (UnityAction call in onClick)
            {
                button.onClick.AddListener(call);
            }
            return button;
        }

        static void SoundButton(GameObject parent, string name, bool isSoundEffect)
        {
            Button button = Btn(parent, name, isSoundEffect ? "SOUND" : "MUSIC", isSoundEffect ? "音效" : "音乐");
            // One component holds all four on and off sprites, and the click goes to the sound or
            // the music handler depending on the flag.
            SoundBtn sound = button.gameObject.AddComponent<SoundBtn>();
            sound.isSoundEffect = isSoundEffect;
            sound.soundOnSprite = new Sprite("soundOn");
            sound.soundOffSprite = new Sprite("soundOff");
            sound.pressedSoundOn = new Sprite("soundOnPressed");
            sound.pressedSoundOff = new Sprite("soundOffPressed");
            button.onClick.AddListener(isSoundEffect ? sound.OnSoundBtnClick : sound.OnMusicBtnClick);
        }

        static Toggle Switch(GameObject parent, string name, string label, bool isOn)
        {
            // The toggle's "Label" child has no Chinese text.
            Toggle toggle = Picture(parent, name, "toggle").gameObject.AddComponent<Toggle>();
            toggle.isOn = isOn;
            Label(toggle.gameObject, "Label", label);
            return toggle;
        }

        static Slider Slide(GameObject parent, string name, float value, out Text valueTxt)
        {
            Slider slider = Picture(parent, name, "slider").gameObject.AddComponent<Slider>();
            // The ValueTxt child shows only the starting value.
            slider.value = value;
            valueTxt = Label(slider.gameObject, "ValueTxt", value.ToString());
            return slider;
        }
    }
}
