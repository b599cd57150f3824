/*
 * Sets the static isChineseVersion flag from the device's system language in Awake; ReadLanguage
 * can also be called statically and returns the flag.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static bool isChineseVersion = false;

    private void Awake()
    {
        ReadLanguage();
        Debug.Log(isChineseVersion);
    }

    public static bool ReadLanguage()
    {
        string languageStr = Application.systemLanguage.ToString();

        // Compares the system language enum's names, so any of the three Chinese variants counts.
        if (languageStr.CompareTo("ChineseSimplified") == 0 || 
            languageStr.CompareTo("ChineseTraditional") == 0 || 
            languageStr.CompareTo("Chinese") == 0)
        {
            isChineseVersion = true;
        }
        else
        {
            isChineseVersion = false;
        }

        return isChineseVersion;
    }
}
