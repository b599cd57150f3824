/*
 * Loading cover that is visible from Awake, then hidden, after which FinishLoadingEvent is raised
 * for any listeners.
 */
using UnityEngine;

public class LoadingPnl : MonoBehaviour
{

    public delegate void FinishLoadingEventHandler();
    public static event FinishLoadingEventHandler FinishLoadingEvent;

    void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    void Start()
    {
        // A zero-delay Invoke runs the hide later rather than inside Start itself.
        Invoke("HideLoadingPnlDelay",0f);
    }


    void HideLoadingPnlDelay()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        if(FinishLoadingEvent != null)
        {
            FinishLoadingEvent();
        }
    }





}
