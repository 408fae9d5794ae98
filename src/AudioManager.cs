/*
 * Owns three audio sources and sets their volumes from a master level multiplied by separate music
 * and effects levels. Each public setter stores one level and then recomputes all three volumes.
 * Start plays the background clip on the music source only in the GameBegin scene. FadeOutMusic
 * runs a coroutine that lowers the music source to zero, stops it and then restores its earlier
 * volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    [Header("------------Audio Source------------")]
    [SerializeField] AudioSource masterSource;
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource sfxSource;

    [Header("------------Audio Clip------------")]
    public AudioClip background;
    public AudioClip walk;
    public AudioClip door;
    public AudioClip intro;
    public AudioClip yanginalarmi;
    public AudioClip ciglik;

    // Mevcut ses işleme
    private float masterVolume = 1.0f;
    private float musicVolume = 1.0f;
    private float sfxVolume = 1.0f;

    void Start()
    {
        // Background music starts only in the scene named GameBegin; UpdateVolumes still runs in
        // every scene.
        if (SceneManager.GetActiveScene().name == "GameBegin")
        {
            musicSource.clip = background;
            musicSource.Play();
        }

        UpdateVolumes();
    }

    public void PlaySFX(AudioClip clip)
    {
        sfxSource.PlayOneShot(clip);
    }

    public void FadeOutMusic(float fadeDuration)
    {
        StartCoroutine(FadeOutCoroutine(fadeDuration));
    }

    private System.Collections.IEnumerator FadeOutCoroutine(float fadeDuration)
    {
        float startVolume = musicSource.volume;

        while (musicSource.volume > 0)
        {
            // Removes the same share of the starting volume each second, so the fade is linear:
            // with startVolume 1 and fadeDuration 2, the volume drops by 0.5 per second and
            // reaches zero after about 2 seconds at any frame rate.
            musicSource.volume -= startVolume * Time.deltaTime / fadeDuration;
            yield return null;
        }

        musicSource.Stop();
        musicSource.volume = startVolume; // Ses seviyesini başlangıca geri getir
    }

    public void SetMasterVolume(float volume)
    {
        masterVolume = volume;
        UpdateVolumes();
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        UpdateVolumes();
    }

    public void SetSFXVolume(float volume)
    {
        sfxVolume = volume;
        UpdateVolumes();
    }

    private void UpdateVolumes()
    {
        masterSource.volume = masterVolume;
        // With master 0.5 and music 0.8, the music source volume becomes 0.4.
        musicSource.volume = masterVolume * musicVolume;
        sfxSource.volume = masterVolume * sfxVolume;
    }
}
