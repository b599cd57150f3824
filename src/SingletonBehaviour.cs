/*
 * Gives each subclass a static Instance of its own type, set by the first Awake. Later copies
 * leave it unchanged. Overrides of Awake must call the base.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{

    public static T Instance { get; private set; }
    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
        }
    }



}
