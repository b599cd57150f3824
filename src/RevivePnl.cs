/*
 * Revive offer shown on TryToReviveEvent and hidden when reviving succeeds or fails. While the
 * game state is RevivingCd, Update runs a five-second countdown drawn on revivingCdImg. When the
 * countdown runs out, it takes the same path as the X button. The X button stays hidden for the
 * first two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivePnl : BasePanel
{
    public Image revivingCdImg;
    public Button XBtn;
    /// <summary>
    /// Seconds elapsed in the countdown, reset to 0 each time the panel shows.
    /// </summary>
    float timeSinceRevive;
    public override void OnEnable()
    {
        base.OnEnable();
        GameMessager.TryToReviveEvent += OnPanelShowing;
        UIMessager.SucceedRevivingEvent += OnPanelClosing;
        UIMessager.FailRevivingEvent += OnPanelClosing;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameMessager.TryToReviveEvent -= OnPanelShowing;
        UIMessager.SucceedRevivingEvent -= OnPanelClosing;
        UIMessager.FailRevivingEvent -= OnPanelClosing;
    }



    void Update()
    {
        // Counting happens only in RevivingCd. While a rewarded video plays the state is
        // WatchingVideo, so the countdown pauses.
        if (DataController.gameState == DataController.GameState.RevivingCd)
        {
            if (timeSinceRevive < 5)
            {
                timeSinceRevive += Time.deltaTime;
                // The fill empties as time passes. After 2 s it is (5 - 2) / 5 = 0.6.
                revivingCdImg.fillAmount = ((5 - timeSinceRevive) / 5);
            }

            else
            {
                // OnRevivePnlXBtnClick sets the state to GameOver, so this branch fires once
                // rather than every frame.
                UIMessager.Instance.OnRevivePnlXBtnClick();
            }
        }
    }

    void ResetRevivePnlState()
    {
        revivingCdImg.fillAmount = 1;
        timeSinceRevive = 0;
        XBtn.gameObject.SetActive(false);
    }


    public override void OnPanelShowing()
    {
        base.OnPanelShowing();
        ResetRevivePnlState();
        // The steering wheel is hidden behind the panel in LoopDrive one-hand mode and restored on
        // closing.
        if (DataController.gameMode == DataController.GameMode.LoopDrive &&
            DataController.operateMode == DataController.OperateMode.OneHand)
        {
            SteeringWheel.Instance.GetComponent<CanvasGroup>().alpha = 0;
        }
        // ResetRevivePnlState hides the X button, and this brings it back after two seconds.
        Invoke("ShowXBtn", 2.0f);
        Advertisement.Instance.HideAdmobBar();


    }

    public override void OnPanelClosing()
    {
        base.OnPanelClosing();

        if (DataController.gameMode == DataController.GameMode.LoopDrive &&
            DataController.operateMode == DataController.OperateMode.OneHand)
        {
            SteeringWheel.Instance.GetComponent<CanvasGroup>().alpha = 1;
        }

    }

    void ShowXBtn()
    {
        XBtn.gameObject.SetActive(true);
    }







}
