/*
 * Toggle button for either sound effects or music, chosen by isSoundEffect. Each setting is stored
 * as 1 (on, the default) or 0 in SoundState or MusicState. The button's sprite and pressed sprite
 * are swapped to match on Start and after each click. Both settings share the same four sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundBtn : MonoBehaviour
{
    /// <summary>
    /// This decides which preference Start displays. The two click methods are separate, so the
    /// button's OnClick must call the one that matches.
    /// </summary>
    public bool isSoundEffect;

    [Header("Sprite to Swap--")]
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    [Header("When Pressed--")]
    public Sprite pressedSoundOn;
    public Sprite pressedSoundOff;


    void Start()
    {
        if (isSoundEffect)
        {
            ShowSoundSpriteInSoundState();
        }
        else
        {
            ShowMusicSpriteInMusicState();
        }
    }




    public void OnSoundBtnClick()
    {
        // Any stored value other than 1 turns the setting back on.
        if (PlayerPrefs.GetInt("SoundState", 1) == 1)
        {
            PlayerPrefs.SetInt("SoundState", 0);

        }
        else
        {
            PlayerPrefs.SetInt("SoundState", 1);
        }

        ShowSoundSpriteInSoundState();
    }

    public void OnMusicBtnClick()
    {
        if (PlayerPrefs.GetInt("MusicState", 1) == 1)
        {
            PlayerPrefs.SetInt("MusicState", 0);

        }
        else
        {
            PlayerPrefs.SetInt("MusicState", 1);
        }
        ShowMusicSpriteInMusicState();
    }


    void ShowSoundSpriteInSoundState()
    {
        if (PlayerPrefs.GetInt("SoundState", 1) == 0)
        {
            GetComponent<Image>().sprite = soundOffSprite;
            // A new SpriteState replaces the whole set. Only the pressed sprite is assigned, so
            // the other transition sprites are left empty.
            SpriteState state = new SpriteState();
            state.pressedSprite = pressedSoundOff;
            GetComponent<Button>().spriteState = state;

        }
        else
        {
            GetComponent<Image>().sprite = soundOnSprite;
            SpriteState state = new SpriteState();
            state.pressedSprite = pressedSoundOn;
            GetComponent<Button>().spriteState = state;
        }
    }

    void ShowMusicSpriteInMusicState()
    {
        if (PlayerPrefs.GetInt("MusicState", 1) == 0)
        {
            GetComponent<Image>().sprite = soundOffSprite;
            SpriteState state = new SpriteState();
            state.pressedSprite = pressedSoundOff;
            GetComponent<Button>().spriteState = state;
        }
        else
        {
            GetComponent<Image>().sprite = soundOnSprite;
            SpriteState state = new SpriteState();
            state.pressedSprite = pressedSoundOn;
            GetComponent<Button>().spriteState = state;
        }
    }


}
