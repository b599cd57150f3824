/*
 * Flashes the siren lights by turning all of them off every 0.25 seconds and turning one back on.
 */
using UnityEngine;

public class Siren : MonoBehaviour
{
    /// <summary>
    /// 警灯
    /// </summary>
    public GameObject[] lights;

    private int lightIndex = 0;

    void Start()
    {
        InvokeRepeating("AnimateSiren", 0.25f, 0.25f);
    }

    private void AnimateSiren()
    {
        foreach (GameObject gameObj in lights)
        {
            gameObj.SetActive(false);
        }
        lights[lightIndex].SetActive(true);
        lightIndex++;
        // The index wraps at 2, so only the first two entries of lights take turns, whatever the
        // array length.
        if (lightIndex == 2)
        {
            lightIndex = 0;
        }
    }
}
