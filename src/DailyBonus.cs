/*
 * Daily login bonus panel. ShowBonus marks the days of the current streak and shakes the newest
 * mark. While it is up over the main menu, a mouse release closes it, shows the menu and pays the
 * streak's coin reward; Esc closes it without paying.
 */
using DG.Tweening;
using UnityEngine;

public class DailyBonus : BasePanel
{
    [Header("daily bonus check mark --- ")]
    public GameObject[] dailyBonusCheckMarkArray;

    void Update()
    {
        // A mouse release while the bonus shows over the main menu closes it and pays the reward for
        // the current streak, once.
        if (Input.GetMouseButtonUp(0) && DataController.topPanel == DataController.TopPanel.MainMenu && GetComponent<CanvasGroup>().blocksRaycasts)
        {
            OnPanelClosing();
            SingletonBehaviour<UIManager>.Instance.ShowMainMenuPnl();
            SingletonBehaviour<AudioController>.Instance.PlayEffectClip(AudioController.EffectType.AddCoinAfterVideo);

            int coinGetFromDailyBonus = SingletonBehaviour<DailyBonusManager>.Instance.GetCoinsNumAccordingConsecutiveDays();
            // add coins
            SingletonBehaviour<GameMessager>.Instance.GameToUI_GetCoinEvent(coinGetFromDailyBonus);
        }
    }

    public override void EscClickEvent()
    {
        // Unlike a mouse release, Esc pays no reward.
        if (DataController.topPanel == DataController.TopPanel.MainMenu && GetComponent<CanvasGroup>().blocksRaycasts)
        {
            OnPanelClosing();
            SingletonBehaviour<UIManager>.Instance.ShowMainMenuPnl();
        }
    }

    public void ShowBonus(int consecutiveLogInDays)
    {
        for (int i = 0; i < dailyBonusCheckMarkArray.Length; i++)
        {
            // The first consecutiveLogInDays marks are shown: 3 turns on indices 0 to 2.
            if (i <= consecutiveLogInDays - 1)
            {
                dailyBonusCheckMarkArray[i].SetActive(true);
            }
            else
            {
                dailyBonusCheckMarkArray[i].SetActive(false);
            }
        }
        // consecutiveLogInDays must be between 1 and the array length, or this index is out of
        // range.
        dailyBonusCheckMarkArray[consecutiveLogInDays - 1].transform.DOShakeScale(1.3f);
    }
}
