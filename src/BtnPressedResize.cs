/*
 * Enlarges a UI element while a pointer is held on it and restores it on release, either by
 * setting a fixed pixel size or by scaling it uniformly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnPressedResize : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float btnPressedSize = 1.25f;

    [Header("长宽同时调整---")]
    public bool usePixelAdjust;
    public float pixelWidth = 367f;
    public float pixelHeight = 145f;

    /// <summary>
    /// The size read in Start is what pointer-up returns to, so a press before Start runs would
    /// restore to zero.
    /// </summary>
    private float initPixelWidth;
    private float initPixelHeight;

    void Start()
    {
        initPixelWidth = GetComponent<RectTransform>().sizeDelta.x;
        initPixelHeight = GetComponent<RectTransform>().sizeDelta.y;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (usePixelAdjust)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(pixelWidth, pixelHeight);
        }
        else
        {
            // Only x and y scale; z stays 1 so the flat UI element is not stretched in depth.
            transform.localScale = new Vector3(btnPressedSize, btnPressedSize, 1f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (usePixelAdjust)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(initPixelWidth, initPixelHeight);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

}
