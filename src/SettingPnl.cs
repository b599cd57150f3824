/*
 * Runs the settings panel. Showing it sets the top panel to SettingPnl and shows the banner ad.
 * Esc while it is on top closes it and returns to MainMenu. Closing notifies TestManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPnl : BasePanel {
    public override void EscClickEvent()
    {
        // Esc acts only while this panel is on top, so it does nothing when another panel has
        // focus.
        if (DataController.topPanel==DataController.TopPanel.SettingPnl)
        {
            OnPanelClosing();
            StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.MainMenu));
        }
    }

    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        StartCoroutine(DelayChangeTopPanel(DataController.TopPanel.SettingPnl));

        Advertisement.Instance.ShowAdmobBar();
    }

    public override void OnPanelClosing()
    {
        base.OnPanelClosing();
        SingletonBehaviour<TestManager>.Instance.OnSettingPnlClosing();
    }
}
