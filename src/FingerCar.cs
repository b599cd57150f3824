/*
 * Keeps the player's car body kinematic until StartGameEvent, then makes it dynamic and, if it has
 * no child yet, builds the car model under itself at local zero. While the game state is Playing
 * it sends 1 point to the UI every 0.1 s.
 */
using UnityEngine;

public class FingerCar : MonoBehaviour
{
    public GameObject currentCarInstance;

    private float timeSinceLastScore;
    private const float scoreRate = 0.1f;

    void Start()
    {
        GetComponent<Rigidbody>().isKinematic = true;
    }

    private void OnEnable()
    {
        UIMessager.StartGameEvent += ResetFingerCar;
    }

    private void OnDisable()
    {
        UIMessager.StartGameEvent -= ResetFingerCar;
    }

    private void ResetFingerCar()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        // The child check keeps a second start from adding another car model.
        if (transform.childCount == 0)
        {       // 必须要手动生成车，否则手机上会闪退，因为手机上加载不出来（好坑啊）
            GameObject car = Instantiate(currentCarInstance);

            car.transform.SetParent(transform);
            car.transform.localPosition = Vector3.zero;
            car.transform.localRotation = Quaternion.identity;
        }
    }

    void Update()
    {
        if(DataController.gameState == DataController.GameState.Playing)
        {
            timeSinceLastScore += Time.deltaTime;
            if(timeSinceLastScore >= scoreRate)
            {
                GameMessager.Instance.GameToUI_GetScoreEvent(1);
                // Resetting to zero drops any time past 0.1 s, so slightly fewer than 10 points
                // arrive per second.
                timeSinceLastScore = 0;
            }
        }
    }
}
