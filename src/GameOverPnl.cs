/*
 * Game-over panel. After GameOverEvent it waits 1.5 seconds before appearing, while a failed
 * revive shows it at once. When it appears it becomes the top panel and asks Advertisement for a
 * banner and an interstitial. Escape closes it only while it is the top panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPnl : BasePanel
{
    public override void OnEnable()
    {
        base.OnEnable();
        GameMessager.GameOverEvent += OnPanelShowing;
        UIMessager.FailRevivingEvent += ShowThisPanel;

    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameMessager.GameOverEvent -= OnPanelShowing;
        UIMessager.FailRevivingEvent -= ShowThisPanel;
    }


    public override void EscClickEvent()
    {
        if (DataController.topPanel == DataController.TopPanel.GameOver)
        {
            OnPanelClosing();
        }
    }

    /// <summary>
    /// The base show is not called here, because the CanvasGroup changes in ShowThisPanel after the
    /// delay. During the wait the flag makes UIMessager ignore Escape.
    /// </summary>
    public override void OnPanelShowing()
    {
        DataController.isGameOverButPnlNotShowing = true;
        // Invoke finds the method by name, so renaming ShowThisPanel means changing this string
        // too.
        Invoke("ShowThisPanel", 1.5f);

    }

    void ShowThisPanel()
    {
        DataController.isGameOverButPnlNotShowing = false;
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        DataController.topPanel = DataController.TopPanel.GameOver;

        //admob banner ad
        Advertisement.Instance.ShowAdmobBar();
        //admob interstitial ad
        Advertisement.Instance.ShowInterstitialInDuration();


    }








}
