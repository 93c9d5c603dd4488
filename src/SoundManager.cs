using System;
using UnityEngine;

/// <summary>
/// Plays the game's sounds while sound is on. The on/off choice is kept in PlayerPrefs.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    private const string SOUND_KEY = "SOUND_KEY";

    public static bool isSound = true;

    /// <summary>
    /// Raised after the sound is toggled; starts empty so it can be invoked with no listener.
    /// </summary>
    public static Action OnSoundToggled = delegate { };

    public AudioSource bgSound;
    public AudioSource charGameOver;
    public AudioSource gameOver;
    public AudioSource celebrate;
    public AudioSource spike;
    public AudioSource wheelRotation;
    public AudioSource wheelRotationFinish;
    public AudioSource wheelRotationHook;
    public AudioSource wheelStopRotation;
    public AudioSource notEnoughRuby;
    public AudioSource button;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            isSound = PlayerPrefs.GetInt(SOUND_KEY, 1) == 1;
        }
    }

    public void PlaySound(AudioSource source)
    {
        if (isSound)
        {
            source.Play();
        }
    }

    public void StopSound(AudioSource source)
    {
        source.Stop();
    }

    public void ToggleSound(Action<bool> isSoundOn)
    {
        isSound = !isSound;
        if (!isSound)
        {
            StopSound(bgSound);
        }
        PlayerPrefs.SetInt(SOUND_KEY, isSound ? 1 : 0);
        isSoundOn(isSound);
    }
}
