/*
 * Shop panel that shows the car shop camera and hides the banner ad on open. On close it hides
 * that camera and hands the top panel back to the main menu or game-over screen, depending on game
 * state.
 */
using UnityEngine;

public class CarShopPnl : BasePanel
{
    public override void EscClickEvent()
    {
        // Esc only closes the shop when it is the top panel, so Esc over other panels is ignored
        // here.
        if (DataController.topPanel == DataController.TopPanel.ShopPnl)
        {
            OnPanelClosing();
        }
    }

    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.ShopPnl));
        SingletonBehaviour<UIManager>.Instance.ShowCarsShopCamera();
        Advertisement.Instance.HideAdmobBar();
    }

    public override void OnPanelClosing()
    {
        base.OnPanelClosing();
        SingletonBehaviour<UIManager>.Instance.HideCarsShopCamera();
        // Only the Start and GameOver states hand the top panel back; in any other state it is
        // left as it is.
        if (DataController.gameState == DataController.GameState.Start)
        {
            StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.MainMenu));
        }
        else if (DataController.gameState == DataController.GameState.GameOver)
        {
            StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.GameOver));
        }
    }
}
