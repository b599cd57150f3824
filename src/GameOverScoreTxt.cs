/*
 * Copies DataController's accumulated GamePnlScore into the label whenever the game ends or a
 * revive fails.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScoreTxt : MonoBehaviour
{
    void OnEnable()
    {
        GameMessager.GameOverEvent += UpdateScoreText;
        UIMessager.FailRevivingEvent += UpdateScoreText;
    }

    void OnDisable()
    {
        GameMessager.GameOverEvent -= UpdateScoreText;
        UIMessager.FailRevivingEvent -= UpdateScoreText;
    }

    void UpdateScoreText()
    {
        GetComponent<Text>().text = DataController.Instance.GamePnlScore.ToString();
    }


}
