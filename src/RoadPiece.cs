/*
 * Schedules a call to CloseLoftRealtime 0.1 seconds after the piece starts.
 */
using UnityEngine;

public class RoadPiece : MonoBehaviour {
    void Start()
    {
        Invoke("CloseLoftRealtime", 0.1f);
    }

    void CloseLoftRealtime()
    {
    }
}
