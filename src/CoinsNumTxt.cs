/*
 * Keeps the coin counter label in step with the CoinsNum preference. Spending sets the text
 * straight to the stored total. Earning counts up from the old total to the new one in a coroutine
 * and asks UIManager for the add-coin effect. Start shows the stored value first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsNumTxt : MonoBehaviour
{
    private int currentCoin = 0;
    private int targetCoin;

    private Text coinTxt;



    void OnEnable()
    {
        UIMessager.CostCoinEvent += CostCoin;
        GameMessager.GetCoinEvent += GetCoin;
        WatchVideoGetRewardBtn.FinishVideoGetCoinEvent += GetCoin;
    }
    void OnDisable()
    {
        UIMessager.CostCoinEvent -= CostCoin;
        GameMessager.GetCoinEvent -= GetCoin;
        WatchVideoGetRewardBtn.FinishVideoGetCoinEvent -= GetCoin;
    }

    void Start()
    {
        coinTxt = GetComponent<Text>();
        coinTxt.text = PlayerPrefs.GetInt("CoinsNum").ToString();
    }

    void CostCoin()
    {
        int newCoins = PlayerPrefs.GetInt("CoinsNum");
        GetComponent<Text>().text = newCoins.ToString();
    }




    void GetCoin(int coinsNum)
    {

        targetCoin = PlayerPrefs.GetInt("CoinsNum");
        // This expects CoinsNum to already include the reward, since GameToUI_GetCoinEvent saves
        // it before firing. Subtracting the reward gives the old total to count up from.
        currentCoin = targetCoin - coinsNum;
        StartCoroutine(ShowCoin());
        UIManager.Instance.ShowAddCoinEffect(coinsNum);
    }

    IEnumerator ShowCoin()
    {
        while (currentCoin < targetCoin)
        {
            // Ceil of a 30% step always moves at least 1 per tick, so the loop ends. For example,
            // 100 to 110 shows 103, 106, 108, 109 and 110.
            currentCoin = (int)Mathf.Ceil(Mathf.Lerp(currentCoin, targetCoin, 0.3f));
            coinTxt.text = currentCoin.ToString();
            yield return new WaitForSeconds(0.05f);
        }
    }




}
