/*
 * Runs the sub-mode start panel. Esc closes the panel while it is on top, and Esc from the in-game
 * or game-over panel reopens it. Showing it changes the top panel through a coroutine, shows the
 * missions, puts the game state back to Start and requests the banner from Advertisement.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SubModeStartPnl : BasePanel
{
    public override void EscClickEvent()
    {
        if (DataController.topPanel == DataController.TopPanel.SubModeStart)
        {
            OnPanelClosing();
        }
        else if (DataController.topPanel == DataController.TopPanel.InGame || DataController.topPanel == DataController.TopPanel.GameOver)
        {
            OnPanelShowing();
        }
    }

    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.SubModeStart));
        SingletonBehaviour<MissionManager>.Instance.OnMissionShowing();
        // The state goes back to Start here, which stops the Playing-only Update logic in scripts
        // such as SkidMark.
        DataController.gameState = DataController.GameState.Start;
        Advertisement.Instance.ShowAdmobBar();
    }
}
