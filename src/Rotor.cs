/*
 * Spins the object about its own up axis at rotSpeed degrees per second.
 */
using UnityEngine;

public class Rotor : MonoBehaviour {
    public float rotSpeed;

    void Update()
    {
        Vector3 rot = Vector3.up * rotSpeed * Time.deltaTime;
        transform.Rotate(rot);
    }
}
