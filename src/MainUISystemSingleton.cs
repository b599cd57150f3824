/*
 * Keeps the first instance to reach Start in Instance. A later instance destroys only this
 * component and leaves its GameObject in place.
 */
using UnityEngine;

public class MainUISystemSingleton : MonoBehaviour
{
    public static MainUISystemSingleton Instance;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }




}
