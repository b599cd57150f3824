/*
 * In-game panel. It hides on game over, on a failed revive, or on Escape while it is the top
 * panel. Showing it also tells SteeringWheel the panel is visible and hides the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePnl : BasePanel
{
    public override void OnEnable()
    {
        base.OnEnable();
        GameMessager.GameOverEvent += OnPanelClosing;
        UIMessager.FailRevivingEvent += OnPanelClosing;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameMessager.GameOverEvent -= OnPanelClosing;
        UIMessager.FailRevivingEvent -= OnPanelClosing;
    }

    public override void EscClickEvent()
    {
        if (DataController.topPanel == DataController.TopPanel.InGame)
        {
            OnPanelClosing();
        }
    }

    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        SteeringWheel.Instance.OnGamePnlShowing();
        Advertisement.Instance.HideAdmobBar();
    }








}
