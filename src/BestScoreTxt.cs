/*
 * Refreshes the label with the stored best score when the game ends or a revive fails. CarVsCops
 * reads BestScore and LoopDrive reads LoopDriveBestScore, and either shows -1 if nothing was
 * saved. In any other mode the text is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreTxt : MonoBehaviour
{
    void OnEnable()
    {
        GameMessager.GameOverEvent += UpdateBestScoreText;
        UIMessager.FailRevivingEvent += UpdateBestScoreText;
    }

    void OnDisable()
    {
        GameMessager.GameOverEvent -= UpdateBestScoreText;
        UIMessager.FailRevivingEvent -= UpdateBestScoreText;
    }

    void UpdateBestScoreText()
    {
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            Debug.Log("show car vs cops best score: " + PlayerPrefs.GetInt("BestScore", -1));
            GetComponent<Text>().text = PlayerPrefs.GetInt("BestScore", -1).ToString();
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive)
        {
            Debug.Log("show loop drive best score: " + PlayerPrefs.GetInt("LoopDriveBestScore", -1));
            GetComponent<Text>().text = PlayerPrefs.GetInt("LoopDriveBestScore", -1).ToString();
        }
    }






}
