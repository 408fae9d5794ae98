/*
 * Links three sliders to an AudioMixer, PlayerPrefs and the AudioManager. Start finds the
 * AudioManager, connects each slider's change event to its setter, then restores saved values or
 * applies defaults of 0.5. Each setter clamps its slider value, converts it to decibels for the
 * mixer parameter, saves it, and passes the linear value to AudioManager. As a result, the volume
 * is applied both at the mixer and on the audio sources.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeSettings : MonoBehaviour
{
    [SerializeField] private AudioMixer mymixer;
    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider SFXSlider;
    /// <summary>
    /// Kept above zero because Log10(0) is negative infinity; 0.0001 maps to -80 dB.
    /// </summary>
    private const float minVolume = 0.0001f;
    private AudioManager audioManager;

    public void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        InitializeSliders();

        // Only the master key is checked; if it exists, the other two are read with a 0.5
        // fallback.
        if (PlayerPrefs.HasKey("masterVolume"))
        {
            LoadVolume();
        }
        else
        {
            SetInitialVolumes();
        }
    }

    private void InitializeSliders()
    {
        // The listeners are added before any value is loaded, so setting a slider below can
        // already fire its setter, and the explicit calls that follow apply the value again.
        masterSlider.onValueChanged.AddListener(x => SetMasterVolume());
        musicSlider.onValueChanged.AddListener(x => SetMusicVolume());
        SFXSlider.onValueChanged.AddListener(x => SetSFXVolume());

        masterSlider.minValue = minVolume;
        musicSlider.minValue = minVolume;
        SFXSlider.minValue = minVolume;
    }

    public void SetMasterVolume()
    {
        float volume = Mathf.Clamp(masterSlider.value, minVolume, 1f);
        // Converts linear volume to decibels: 1 gives 0 dB, 0.5 gives about -6 dB and 0.0001 gives
        // -80 dB.
        mymixer.SetFloat("Master", Mathf.Log10(volume) * 20);
        PlayerPrefs.SetFloat("masterVolume", volume);

        // Without an AudioManager in the scene, the mixer and PlayerPrefs are still updated.
        if (audioManager != null)
        {
            audioManager.SetMasterVolume(volume);
        }
    }

    public void SetMusicVolume()
    {
        float volume = Mathf.Clamp(musicSlider.value, minVolume, 1f);
        mymixer.SetFloat("Music", Mathf.Log10(volume) * 20);
        PlayerPrefs.SetFloat("musicVolume", volume);

        if (audioManager != null)
        {
            audioManager.SetMusicVolume(volume);
        }
    }

    public void SetSFXVolume()
    {
        float volume = Mathf.Clamp(SFXSlider.value, minVolume, 1f);
        mymixer.SetFloat("SFX", Mathf.Log10(volume) * 20);
        // The key is spelled "SFXVolume", and LoadVolume reads it with the same spelling.
        PlayerPrefs.SetFloat("SFXVolume", volume);

        if (audioManager != null)
        {
            audioManager.SetSFXVolume(volume);
        }
    }

    public void LoadVolume()
    {
        masterSlider.value = PlayerPrefs.GetFloat("masterVolume", 0.5f);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 0.5f);
        SFXSlider.value = PlayerPrefs.GetFloat("SFXVolume", 0.5f);

        SetMasterVolume();
        SetMusicVolume();
        SetSFXVolume();
    }

    private void SetInitialVolumes()
    {
        masterSlider.value = 0.5f;
        musicSlider.value = 0.5f;
        SFXSlider.value = 0.5f;

        SetMasterVolume();
        SetMusicVolume();
        SetSFXVolume();
    }


}
