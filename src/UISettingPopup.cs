/*
 * Binds the music and sound sliders to settings saved in PlayerPrefs. The sliders are read as on
 * (1) or off (0): music fades the background track in or out, and sound sets the global listener
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISettingPopup : MonoBehaviour
{
    public Slider music;
    public Slider sound;

    void Start()
    {
        // A missing key reads as 0, so both start off on first run.
        music.value = PlayerPrefs.GetInt("music_on");
        sound.value = PlayerPrefs.GetInt("sound_on");

        music.onValueChanged.AddListener((value) =>
        {
            // The value is cast to int, so anything below 1 is saved as 0.
            PlayerPrefs.SetInt("music_on", (int)value);

            if (value == 1)
            {
                Ricimi.BackgroundMusic.Instance.FadeIn();
            }
            else
            {
                Ricimi.BackgroundMusic.Instance.FadeOut();
            }
        });

        sound.onValueChanged.AddListener((value) =>
        {
            PlayerPrefs.SetInt("sound_on", (int)value);
            // The raw slider value becomes the volume for all audio.
            AudioListener.volume = value;
        });
    }
}
