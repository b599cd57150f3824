using UnityEngine;

public class DelayDestroyMyself : MonoBehaviour
{
    public float delayDuration;

    // Use this for initialization
    void Start()
    {
        // Counts from Start, so the delay begins when the object first becomes active.
        Destroy(gameObject, delayDuration);
    }
}
