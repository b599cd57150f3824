/*
 * Button that offers coins for a rewarded video and sometimes shows a rating prompt instead. A
 * finished video plays a sound and credits the coins through GameMessager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoGetRewardBtn : MonoBehaviour
{

    public delegate void FinishVideoGetCoinDelegate(int coinsNum);
    public static event FinishVideoGetCoinDelegate FinishVideoGetCoinEvent;
    public void OnWatchVideoGetCoinBtnClick()
    {
        int clickNum = PlayerPrefs.GetInt("GetCoinClickNum", 0);
        clickNum++;
        PlayerPrefs.SetInt("GetCoinClickNum", clickNum);
        bool hasRated = PlayerPrefs.GetInt("HasRated", 0) == 1;

        // Until the player has rated, the 3rd, 10th and 20th clicks open the rating panel instead
        // of a video. The click count is saved across sessions.
        if(!hasRated && (clickNum == 3 || clickNum == 10 || clickNum == 20))
        {
            UIManager.Instance.ShowRatePnl();
        }

        else
        {
            Advertisement.Instance.rewardedDelegate = FinishVideoGetCoin;
            Advertisement.Instance.ShowRewardedVideo();
        }
    }

    void FinishVideoGetCoin(string coinsNum)
    {
        AudioController.Instance.PlayEffectClip(AudioController.EffectType.AddCoinAfterVideo);
        // The reward amount arrives as text, and int.Parse throws if it is not a whole number.
        int coins = int.Parse(coinsNum);
        GameMessager.Instance.GameToUI_GetCoinEvent(coins);
    }

}
