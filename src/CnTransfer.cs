/*
 * Swaps a UI Text's string and font size, and an Image's sprite, for the Chinese values set in the
 * inspector when the Chinese version is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CnTransfer : MonoBehaviour
{
    private Text languageText;
    private Image languageImage;

    [Header("用来替换的strng ---")]
    public string cnString;

    [Header("用来替换的sprite --- ")]
    public Sprite cnSprite;
    public bool setNativeSize;

    [Header("显示的中文Text")]
    public Text cnText;
    public int fontSize = 60;

    /// <summary>
    /// Either component may be absent; each is checked for null before use.
    /// </summary>
    private void Awake()
    {
        languageText = GetComponent<Text>();
        languageImage = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        if (LanguageManager.isChineseVersion)
        {
            // An empty cnString leaves the text untouched, and the font size is only changed when
            // the string is replaced.
            if (languageText != null && cnString != string.Empty)
            {
                languageText.text = cnString;
                languageText.fontSize = fontSize;
            }

            if (languageImage != null && cnSprite != null)
            {
                languageImage.sprite = cnSprite;
                if (setNativeSize)
                {
                    languageImage.SetNativeSize();
                }                
            }
        }
    }
}
