/*
 * In-game score label. Each GetScoreEvent adds its points to DataController.GamePnlScore and
 * counts the label up to the new total. Starting a sub-game resets the label and the count's
 * starting point to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePnlScoreTxt : MonoBehaviour
{

    private int currentScore = 0;
    private int targetScore;

    private Text scoreTxt;

    void OnEnable()
    {
        GameMessager.GetScoreEvent += GetScore;
        UIMessager.StartSubGameEvent += ShowGameScoreWhenStartGame;
    }

    void OnDisable()
    {
        GameMessager.GetScoreEvent -= GetScore;
        UIMessager.StartSubGameEvent -= ShowGameScoreWhenStartGame;
    }

    void Start()
    {
        scoreTxt = GetComponent<Text>();
    }



    void GetScore(int score)
    {
        // The running total lives in DataController so GameOverScoreTxt can read it later. This
        // class keeps only the displayed value.
        DataController.Instance.GamePnlScore += score;
        targetScore = DataController.Instance.GamePnlScore;
        StartCoroutine(ShowScore());

    }

    void ShowGameScoreWhenStartGame()
    {
        scoreTxt.text = "0";
        currentScore = 0;
    }

    IEnumerator ShowScore()
    {
        while (currentScore < targetScore)
        {
            // Each tick closes half the gap, rounded up so it always advances. For example, 0 to
            // 10 shows 5, 8, 9 and 10.
            currentScore = (int)Mathf.Ceil(Mathf.Lerp(currentScore, targetScore, 0.5f));
            scoreTxt.text = currentScore.ToString();
            yield return new WaitForSeconds(0.05f);
        }
    }








}
