using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the panels and UI parts that the game asks for, and starts, restarts and pauses the run.
/// </summary>
public class UIManager : SingletonBehaviour<UIManager>
{
    [Header("panels --- ")]
    public MainMenuPnl mainMenuPnl;
    public SubModeStartPnl subModeStartPnl;
    public GamePnl gamePnl;
    public GameOverPnl gameOverPnl;
    public DailyBonus dailyBonus;
    public BasePanel pausePnl;
    public BasePanel ratePnl;

    [Header("game panel --- ")]
    public GameObject[] hearts;
    public GameObject feverScreenSplash;
    public Text comboTxt;
    public Text addCoinTxt;

    [Header("operate mode toggle --- ")]
    public Toggle twoHandToggle;

    [Header("cars shop --- ")]
    public GameObject carsShopCamera;
    public GameObject buyBtn;
    public Text carPriceTxt;
    public GameObject chooseBtn;

    void OnEnable()
    {
        UIMessager.StartSubGameEvent += StartSubGame;
        UIMessager.GameOverToStartGameDirectlyEvent += StartGameDirectly;
        UIMessager.PauseGameEvent += PauseGame;
        UIMessager.PauseToContinueEvent += ContinueGame;
        UIMessager.PauseToMenuEvent += PauseToMenu;
        UIMessager.EscClickEvent += EscClickEvent;
    }

    void OnDisable()
    {
        UIMessager.StartSubGameEvent -= StartSubGame;
        UIMessager.GameOverToStartGameDirectlyEvent -= StartGameDirectly;
        UIMessager.PauseGameEvent -= PauseGame;
        UIMessager.PauseToContinueEvent -= ContinueGame;
        UIMessager.PauseToMenuEvent -= PauseToMenu;
        UIMessager.EscClickEvent -= EscClickEvent;
    }

    public void ShowMainMenuPnl()
    {
        mainMenuPnl.OnPanelShowing();
    }

    /// <summary>
    /// The main menu with the bonus over it, marking days 1 to consecutiveLogInDays.
    /// </summary>
    public void ShowDailyBonus(int consecutiveLogInDays)
    {
        ShowMainMenuPnl();
        dailyBonus.OnPanelShowing();
        dailyBonus.ShowBonus(consecutiveLogInDays);
    }

    public void UpdateOperateMode()
    {
        DataController.operateMode = twoHandToggle.isOn ? DataController.OperateMode.TwoHand : DataController.OperateMode.OneHand;
    }

    public void ShowCurrentHealth(int health)
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i].SetActive(i < health);
        }
    }

    public void ShowFeverScreenSplash()
    {
        feverScreenSplash.SetActive(true);
    }

    public void HideFeverScreenSplash()
    {
        feverScreenSplash.SetActive(false);
    }

    /// <summary>
    /// The combo count and the score the kill adds, combo times multiplier.
    /// </summary>
    public void ShowComboAndAddScoreEffect(int combo, int multiplier)
    {
        comboTxt.text = "COMBO x" + combo + "  +" + combo * multiplier;
        comboTxt.gameObject.SetActive(true);
    }

    public void HideCombo()
    {
        comboTxt.gameObject.SetActive(false);
    }

    public void ShowAddCoinEffect(int coinsNum)
    {
        addCoinTxt.text = "+" + coinsNum;
        addCoinTxt.gameObject.SetActive(true);
        Invoke("HideAddCoinEffect", 1f);
    }

    void HideAddCoinEffect()
    {
        addCoinTxt.gameObject.SetActive(false);
    }

    public void ShowRatePnl()
    {
        ratePnl.OnPanelShowing();
    }

    /// <summary>
    /// Opens the store's rate page; WatchVideoGetRewardBtn asks no more once HasRated is stored.
    /// </summary>
    public void OnRateBtnClick()
    {
        Advertisement.Instance.ShowRateApp();
        PlayerPrefs.SetInt("HasRated", 1);
        ratePnl.OnPanelClosing();
    }

    public void ShowCarsShopCamera()
    {
        carsShopCamera.SetActive(true);
    }

    public void HideCarsShopCamera()
    {
        carsShopCamera.SetActive(false);
    }

    /// <summary>
    /// An owned car (CarLock + index stored 1) can be chosen, any other bought at its price.
    /// </summary>
    public void UpdateBuyOrChooseItBtn(int skinIndex)
    {
        bool owned = PlayerPrefs.GetInt("CarLock" + skinIndex, 0) == 1;
        buyBtn.SetActive(!owned);
        chooseBtn.SetActive(owned);
        carPriceTxt.text = SingletonBehaviour<SkinManager>.Instance.GetCurrentShowingCarPrice().ToString();
    }

    public void OnBuyBtnClick()
    {
        int skinIndex = SingletonBehaviour<SkinManager>.Instance.currentDisplayingCarIndex;
        int price = SingletonBehaviour<SkinManager>.Instance.GetCurrentShowingCarPrice();
        int coinNum = PlayerPrefs.GetInt("CoinsNum");
        // Too few coins leaves everything unchanged.
        if (price <= coinNum)
        {
            PlayerPrefs.SetInt("CoinsNum", coinNum - price);
            PlayerPrefs.SetInt("CarLock" + skinIndex, 1);
            UIMessager.Instance.CostCoin();
            UpdateBuyOrChooseItBtn(skinIndex);
        }
    }

    /// <summary>
    /// The next run's car, read by PlayerManager.GeneratePlayer.
    /// </summary>
    public void OnChooseBtnClick()
    {
        PlayerPrefs.SetInt("UsingSkinIndex", SingletonBehaviour<SkinManager>.Instance.currentDisplayingCarIndex);
    }

    /// <summary>
    /// A main menu mode button: mode 0 is Car vs Cops, 1 Loop Drive.
    /// </summary>
    public void OnModeBtnClick(int gameMode)
    {
        DataController.gameMode = (DataController.GameMode)gameMode;
        mainMenuPnl.OnPanelClosing();
        subModeStartPnl.OnPanelShowing();
    }

    void StartSubGame()
    {
        subModeStartPnl.OnPanelClosing();
        DataController.topPanel = DataController.TopPanel.InGame;
        DataController.gameState = DataController.GameState.Playing;
        gamePnl.OnPanelShowing();
        SingletonBehaviour<SceneManager>.Instance.Reset();
        SingletonBehaviour<SkyBoxManager>.Instance.ChangeSkyBox();
        SingletonBehaviour<PlayerManager>.Instance.GeneratePlayer();
        SingletonBehaviour<CamManager>.Instance.InitCameraPos();
        SingletonBehaviour<SteeringWheel>.Instance.Reset();
        SingletonBehaviour<EnemyManager>.Instance.ResetEnemy();
        SingletonBehaviour<CoinManager>.Instance.GenerateCoins();
    }

    /// <summary>
    /// Raises StartSubGameEvent, so the run starts as from the sub-mode panel, whose opening also
    /// sets one-run mission progress (Car vs Cops codes 5 to 9, Loop Drive 3 to 5) back to 0.
    /// </summary>
    void StartGameDirectly()
    {
        gameOverPnl.OnPanelClosing();
        if (DataController.gameMode == DataController.GameMode.CarVsCops && PlayerPrefs.GetInt("challenge?tag=type") >= 5)
        {
            PlayerPrefs.SetInt("challenge?tag=current", 0);
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive && PlayerPrefs.GetInt("challenge?tag2=type") >= 3)
        {
            PlayerPrefs.SetInt("challenge?tag2=current", 0);
        }
        UIMessager.Instance.OnSubModePnlStartBtnClick();
    }

    void PauseGame()
    {
        Time.timeScale = 0;
        pausePnl.OnPanelShowing();
    }

    void ContinueGame()
    {
        Time.timeScale = 1;
        pausePnl.OnPanelClosing();
    }

    void PauseToMenu()
    {
        ContinueGame();
        gamePnl.OnPanelClosing();
        subModeStartPnl.OnPanelShowing();
    }

    /// <summary>
    /// Escape during a pause leaves the run as in game, so time runs again.
    /// </summary>
    void EscClickEvent()
    {
        if (Time.timeScale == 0)
        {
            ContinueGame();
        }
    }
}
