/*
 * Awake loads the saved switches before Start reads musicOff; each toggle flips its flag, saves it
 * as 1 or 0, and the music toggle also stops or plays the music at once.
 */
using UnityEngine;

/// <summary>
/// Holds the saved music and sound switches and plays the background music unless it is off.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource backgroundMusic;

    public bool musicOff = false;
    public bool soundsOff = false;

    private void Awake()
    {
        // A missing key reads as 0, so music and sounds are both on at the first run.
        musicOff = PlayerPrefs.GetInt("MusicOff") == 1;
        soundsOff = PlayerPrefs.GetInt("SoundsOff") == 1;
    }

    private void Start()
    {
        if (!musicOff)
            backgroundMusic.Play();
    }

    public void TurnOnOffMusic()
    {
        musicOff = !musicOff;
        PlayerPrefs.SetInt("MusicOff", musicOff ? 1 : 0);

        if (musicOff)
            backgroundMusic.Stop();
        else
            backgroundMusic.Play();
    }

    public void TurnOnOffSounds()
    {
        soundsOff = !soundsOff;
        PlayerPrefs.SetInt("SoundsOff", soundsOff ? 1 : 0);
    }

    public void StopBackgroundMusic()
    {
        // Leaves musicOff and its saved value unchanged.
        backgroundMusic.Stop();
    }
}
