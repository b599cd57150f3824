/*
 * Quit confirmation panel toggled by Escape. It opens from the main menu and closes when it is
 * itself the top panel. While open it swaps the banner ad for a rectangle ad. QuitGame ends the
 * application.
 */
using UnityEngine;

public class QuitPnl : BasePanel
{
    public override void EscClickEvent()
    {
        if(DataController.topPanel == DataController.TopPanel.MainMenu)
        {
            OnPanelShowing();
        }
        else if(DataController.topPanel == DataController.TopPanel.QuitPnl)
        {
            OnPanelClosing();
        }
    }

    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        // The change is delayed a frame so MainMenuPnl, handling the same Escape press, still sees
        // MainMenu and closes instead of reopening.
        StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.QuitPnl));

        Advertisement.Instance.HideAdmobBar();
        Advertisement.Instance.ShowAdmobRect();
    }

    public override void OnPanelClosing()
    {
        base.OnPanelClosing();
        Advertisement.Instance.HideAdmobRect();

    }

    public void QuitGame()
    {
        Application.Quit();
    }


}
