/*
 * Base class for the UI panels. Each enabled panel subscribes its EscClickEvent to UIMessager's
 * shared Escape event, so every enabled panel hears every press and decides from
 * DataController.topPanel whether to react. Showing and closing only change the CanvasGroup's
 * alpha, interactability and raycast blocking, and the GameObject stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasePanel : SingletonBehaviour<BasePanel>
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

    public virtual void OnPanelShowing()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public virtual void OnPanelClosing()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }


    public virtual void WhenClickEscape()
    {
        OnPanelClosing();
    }


    public virtual IEnumerator DelayChangeTopPanel(DataController.TopPanel newPanel)
    {
        // Waiting one frame means every panel handling the same Escape press still sees the old
        // top panel. Changing it at once could let a later handler in that dispatch react to the
        // new value.
        yield return null;
        DataController.topPanel = newPanel;
    }



}
