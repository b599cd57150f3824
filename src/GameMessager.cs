/*
 * Static events that carry gameplay news to the UI, each raised by a GameToUI_ method on the
 * singleton instance. Game over sets the state, submits the current mode's best score through
 * Advertisement and then notifies listeners. Coin gains are added to the saved CoinsNum before
 * listeners hear of them. A revive attempt switches the top panel and the state only when
 * something is subscribed.
 */
using UnityEngine;

public class GameMessager : SingletonBehaviour<GameMessager>
{
    public delegate void GameOverEventHandler();
    public static event GameOverEventHandler GameOverEvent;


    public delegate void GetScoreEventHandler(int score);
    public static event GetScoreEventHandler GetScoreEvent;


    public delegate void GetCoinEventHandler(int coinsNum);
    public static event GetCoinEventHandler GetCoinEvent;


    public delegate void TryToReviveEventHandler();
    public static event TryToReviveEventHandler TryToReviveEvent;


    public void GameToUI_GameOverEvent()
    {

        // This is set before the handlers run, so any handler that reads gameState already sees
        // GameOver.
        DataController.gameState = DataController.GameState.GameOver;

        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            // Board 0 takes the CarVsCops best score and board 1 the LoopDrive one; any other mode
            // submits nothing.
            Advertisement.Instance.SubmitScore(
            0, PlayerPrefs.GetInt("BestScore", 0));
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive)
        {

            Advertisement.Instance.SubmitScore(
            1, PlayerPrefs.GetInt("LoopDriveBestScore", 0));

        }



        if (GameOverEvent != null)
        {
            GameOverEvent();
        }
    }


    public void GameToUI_GetScoreEvent(int score)
    {
        if (GetScoreEvent != null)
        {
            GetScoreEvent(score);
        }
    }


    public void GameToUI_GetCoinEvent(int coinsNum)
    {
        // Saving first matters because CoinsNumTxt reads CoinsNum when the event fires and counts
        // up to it.
        int currentCoinNum = PlayerPrefs.GetInt("CoinsNum");
        currentCoinNum += coinsNum;
        PlayerPrefs.SetInt("CoinsNum", currentCoinNum);
        if (GetCoinEvent != null)
        {
            GetCoinEvent(coinsNum);
        }
    }

    public void GameToUI_TryToRevive()
    {
        if (TryToReviveEvent != null)
        {
            TryToReviveEvent();
            // With no subscriber, neither topPanel nor gameState changes, so RevivePnl's
            // countdown, which runs only in RevivingCd, never starts.
            DataController.topPanel = DataController.TopPanel.Revive;
            DataController.gameState = DataController.GameState.RevivingCd;
        }
    }

}
