/*
 * Exposes a lazily found scene-wide settings instance and, on wake, loads the sound and music
 * volumes from PlayerPrefs into its fields and the UI sliders. Both volumes default to 1 when no
 * value has been saved.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    static SettingsManager instance;

    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;

    [Header("Sounds")]
    public AudioSource[] soundEffects;
    public AudioSource music;

    public float soundVolume = 1;
    public float musicVolume = 1;

    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        LoadPlayerPrefs();
    }

    void LoadPlayerPrefs()
    {
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 1);
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);

        soundSlider.value = soundVolume;
        musicSlider.value = musicVolume;
    }
}
