using UnityEngine;

/// <summary>
/// Plays the sound effects, only while the stored SoundState is on, and mutes the music while the
/// stored MusicState is off (1 on, 0 off, missing is on).
/// </summary>
public class AudioController : SingletonBehaviour<AudioController>
{
    public enum EffectType
    {
        AddCoinAfterVideo,
        ComboStart,
        ComboEnd,
        PlayerGetHurtClip,
        PoliceCarCrashClip,
        MissionCompleted
    }

    [Header("audio sources --- ")]
    public AudioSource effectSource;
    public AudioSource musicSource;

    [Header("effect clips in EffectType order --- ")]
    public AudioClip[] effectClips;
    public AudioClip getCoinClip;

    void Update()
    {
        // SoundBtn only stores the music state, so the music follows the stored state.
        musicSource.mute = PlayerPrefs.GetInt("MusicState", 1) == 0;
    }

    public void PlayEffectClip(EffectType type)
    {
        PlayClip(effectClips[(int)type]);
    }

    public void PlayGetCoinSoundEffect()
    {
        PlayClip(getCoinClip);
    }

    void PlayClip(AudioClip clip)
    {
        if (PlayerPrefs.GetInt("SoundState", 1) == 1)
        {
            effectSource.PlayOneShot(clip);
        }
    }
}
