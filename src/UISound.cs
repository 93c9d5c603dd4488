/*
 * Shows the sound icon matching SoundManager.isSound, refreshing on enable, at start and whenever
 * the toggle event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISound : MonoBehaviour
{

    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Image soundImage;
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Image musicImage;

    void OnEnable()
    {
        // Subscribing on enable and removing on disable keeps a disabled or destroyed view off the
        // static event.
        SoundManager.OnSoundToggled += OnSoundToggled;
        OnSoundToggled();
    }

    void OnDisable()
    {
        SoundManager.OnSoundToggled -= OnSoundToggled;
    }

    void Start()
    {
        OnSoundToggled();
    }

    void OnSoundToggled()
    {
        CheckSound();
        CheckMusic();
    }

    public void CheckSound()
    {
        soundImage.sprite = (SoundManager.isSound) ? soundOnSprite : soundOffSprite;
    }

    public void CheckMusic()
    {
    }
}
