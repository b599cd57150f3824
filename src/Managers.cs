/*
 * Singleton base that routes Esc clicks to an overridable EscClickEvent while enabled.
 */
using UnityEngine;

public class Managers : SingletonBehaviour<Managers>
{
    public virtual void OnEnable()
    {
        UIMessager.EscClickEvent += EscClickEvent;
    }

    public virtual void OnDisable()
    {
        UIMessager.EscClickEvent -= EscClickEvent;
    }

    public virtual void EscClickEvent()
    {

    }
}
