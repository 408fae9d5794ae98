/*
 * Keeps one FadeScene alive across scene loads and fades a full-screen image toward a target
 * color. Awake stores the first instance in the static field, marks it to survive loads and
 * destroys any later copy. StartFade is a coroutine that callers start themselves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeScene : MonoBehaviour
{
    public static FadeScene instance;
    public Image fadeImage;

    void Awake()
    {
        // The first instance keeps the reference; a copy in a later scene is destroyed before it
        // can replace it.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Fade Image'ın atanmadığını kontrol et
        if (fadeImage == null)
        {
            Debug.LogError("Fade image is not assigned!");
        }
    }

    public IEnumerator StartFade(Color targetColor, float duration)
    {
        Color currentColor = fadeImage.color;
        float timer = 0f;

        while (timer < duration)
        {
            // Blends from the color captured at the start, so the fade is linear: with a duration
            // of 0.5, at timer 0.25 the color is halfway to the target.
            fadeImage.color = Color.Lerp(currentColor, targetColor, timer / duration);
            timer += Time.deltaTime;
            yield return null;
        }

        // The loop stops before the blend reaches 1, so the exact target is set here; with a zero
        // duration the loop is skipped and this line applies the color at once.
        fadeImage.color = targetColor;
    }
}
