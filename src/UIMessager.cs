/*
 * Hub of static UI events. Button callbacks call its public methods, and each raises its matching
 * event when anything is subscribed. Update turns the Escape key, which Android's back button also
 * produces, into EscClickEvent for every enabled panel. The revive methods also set
 * DataController's game state and top panel, submit the best score on a failed revive and hand
 * Advertisement a callback for a rewarded video.
 */
using UnityEngine;

public class UIMessager : SingletonBehaviour<UIMessager>
{
    public delegate void StartGameEventHandler();
    public static event StartGameEventHandler StartGameEvent;
    public static event StartGameEventHandler StartSubGameEvent;

    public delegate void StartSubGameEventHandler();

    public delegate void PauseGameEventHandler();
    public static event PauseGameEventHandler PauseGameEvent;

    public delegate void PauseToMenuEventHandler();
    public static event PauseToMenuEventHandler PauseToMenuEvent;

    public delegate void PauseToContinueEventHandler();
    public static event PauseToContinueEventHandler PauseToContinueEvent;

    public delegate void GameOverToStartGameDirectlyEventHandler();
    public static event GameOverToStartGameDirectlyEventHandler GameOverToStartGameDirectlyEvent;

    public delegate void FailRevivingEventHandler();
    public static event FailRevivingEventHandler FailRevivingEvent;

    public delegate void SucceedRevivingEventHandler();
    public static event SucceedRevivingEventHandler SucceedRevivingEvent;

    public delegate void OnAndroidBackOrEscapeKeyClickEventHandler();
    public static event OnAndroidBackOrEscapeKeyClickEventHandler EscClickEvent;

    public delegate void OnCostCoinEventHandler();
    public static event OnCostCoinEventHandler CostCoinEvent;


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored between game over and GameOverPnl appearing, so no panel reacts to
            // a state the screen does not yet show.
            if (DataController.isGameOverButPnlNotShowing)
            {
                return;
            }
            if (EscClickEvent != null)
            {
                EscClickEvent();
            }
        }
    }



    public void OnSubModePnlStartBtnClick()
    {
        if (StartSubGameEvent != null)
        {
            StartSubGameEvent();
        }

    }

    public void OnGamePnlPauseBtnClick()
    {
        if (PauseGameEvent != null)
        {
            PauseGameEvent();
        }
    }

    public void OnGamePnlPauseToMenuBtnClick()
    {
        if (PauseToMenuEvent != null)
        {
            PauseToMenuEvent();
        }
    }

    public void OnGamePnlPauseToContinueClick()
    {
        if (PauseToContinueEvent != null)
        {
            PauseToContinueEvent();
        }
    }

    public void OnGameOverPnlStartGameDirectlyClick()
    {
        if (GameOverToStartGameDirectlyEvent != null)
        {
            GameOverToStartGameDirectlyEvent();
        }
    }

    public void CostCoin()
    {
        if (CostCoinEvent != null)
        {
            CostCoinEvent();
        }
    }


    /// <summary>
    /// This is reached from the X button and from RevivePnl's timeout. Listeners run before the
    /// state changes, so they still see RevivingCd. GameOverPnl shows at once here without
    /// GameOverEvent's 1.5-second delay, because GameOverEvent is not raised.
    /// </summary>
    public void OnRevivePnlXBtnClick()
    {
        if (FailRevivingEvent != null)
        {
            FailRevivingEvent();
        }
        DataController.gameState = DataController.GameState.GameOver;
        DataController.topPanel = DataController.TopPanel.GameOver;
        // The board choice is the same as in GameMessager: 0 for CarVsCops, 1 for LoopDrive, none
        // for other modes.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            Advertisement.Instance.SubmitScore(
            0, PlayerPrefs.GetInt("BestScore", 0));
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive)
        {

            Advertisement.Instance.SubmitScore(
            1, PlayerPrefs.GetInt("LoopDriveBestScore", 0));

        }

    }

    public void OnRevivePnlWatchVideoReviveBtnClick()
    {

        // Leaving RevivingCd pauses RevivePnl's countdown while the video plays.
        DataController.gameState = DataController.GameState.WatchingVideo;
        // The callback is replaced on each request, so whichever button asked last receives the
        // result.
        Advertisement.Instance.rewardedDelegate = FinishVideoRevive;
        Advertisement.Instance.ShowRewardedVideo();
    }

    /// <summary>
    /// The string passed in by Advertisement is not used here.
    /// </summary>
    void FinishVideoRevive(string none)
    {
        if (SucceedRevivingEvent != null)
        {
            SucceedRevivingEvent();
        }
        // Play resumes with the in-game panel on top.
        DataController.gameState = DataController.GameState.Playing;
        DataController.topPanel = DataController.TopPanel.InGame;
    }


}
