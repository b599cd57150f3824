/*
 * Main menu panel. Showing it sets the game state to Start, refreshes the operate mode through
 * UIManager, shows the banner ad and, one frame later, makes MainMenu the top panel.
 */
using UnityEngine;

public class MainMenuPnl : BasePanel
{
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();

    }


    /// <summary>
    /// Escape from the sub-mode start, quit or settings panel, or with no top panel, brings the
    /// menu back. Escape on the menu itself hides it, while QuitPnl, hearing the same press, shows
    /// itself.
    /// </summary>
    public override void EscClickEvent()
    {
        if (DataController.topPanel == DataController.TopPanel.SubModeStart
        || DataController.topPanel == DataController.TopPanel.QuitPnl
        || DataController.topPanel == DataController.TopPanel.SettingPnl
        || DataController.topPanel == DataController.TopPanel.Null
        )
        {

            OnPanelShowing();
        }

        else if (DataController.topPanel == DataController.TopPanel.MainMenu)
        {
            Debug.Log("main menu esc");
            OnPanelClosing();
        }
    }



    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.MainMenu));
        DataController.gameState = DataController.GameState.Start;
        UIManager.Instance.UpdateOperateMode();
        Advertisement.Instance.ShowAdmobBar();


    }








}
