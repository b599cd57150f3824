using UnityEngine;

/// <summary>
/// Shared game state: the mode, state, operate mode and top panel as statics, and the current
/// run's score, revives, playing time and wall lock. A run (StartSubGameEvent) starts with score
/// 0, one revive, no time played and no wall lock.
/// </summary>
public class DataController : SingletonBehaviour<DataController>
{
    public enum GameMode
    {
        CarVsCops,
        LoopDrive
    }

    public enum GameState
    {
        Start,
        Playing,
        RevivingCd,
        WatchingVideo,
        GameOver
    }

    public enum OperateMode
    {
        OneHand,
        TwoHand
    }

    public enum TopPanel
    {
        Null,
        MainMenu,
        SubModeStart,
        InGame,
        Revive,
        GameOver,
        QuitPnl,
        SettingPnl,
        ShopPnl
    }

    public static GameMode gameMode;
    public static GameState gameState;
    public static OperateMode operateMode;
    public static TopPanel topPanel;
    public static bool isGameOverButPnlNotShowing;

    [Header("skin prices --- ")]
    public int[] skinPriceArray;

    [HideInInspector]
    public int restReviveTimes;
    [HideInInspector]
    public bool isLoopModeCollidingWall;

    private int gamePnlScore;
    private float inGameTime;

    /// <summary>
    /// A score above the mode's best is stored as the new best as it grows, so game over submits and
    /// shows it.
    /// </summary>
    public int GamePnlScore
    {
        get
        {
            return gamePnlScore;
        }
        set
        {
            gamePnlScore = value;
            string bestScoreKey = gameMode == GameMode.CarVsCops ? "BestScore" : "LoopDriveBestScore";
            if (gamePnlScore > PlayerPrefs.GetInt(bestScoreKey, 0))
            {
                PlayerPrefs.SetInt(bestScoreKey, gamePnlScore);
            }
        }
    }

    void OnEnable()
    {
        UIMessager.StartSubGameEvent += ResetRunData;
    }

    void OnDisable()
    {
        UIMessager.StartSubGameEvent -= ResetRunData;
    }

    void ResetRunData()
    {
        GamePnlScore = 0;
        restReviveTimes = 1;
        inGameTime = 0;
        isLoopModeCollidingWall = false;
    }

    void Update()
    {
        // Only time with the game on top counts, so neither the revive panel nor a pause adds to it.
        if (topPanel == TopPanel.InGame)
        {
            inGameTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Seconds played in the current run.
    /// </summary>
    public float GetInGameTime()
    {
        return inGameTime;
    }
}
