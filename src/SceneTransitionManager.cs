/*
 * Fades the persistent FadeScene image to a color, loads a scene, and then fades back to clear,
 * waiting for each step before starting the next. EndGameSequence runs two of these transitions
 * with a pause between them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionManager : MonoBehaviour
{
    public float fadeDuration = 1f;
    public Color fadeColor = Color.black;

    public void TransitionToScene(string sceneName)
    {
        StartCoroutine(Transition(sceneName));
    }

    IEnumerator Transition(string sceneName)
    {
        // Yielding on the nested coroutine waits for the fade to finish before the scene loads.
        yield return StartCoroutine(FadeScene.instance.StartFade(fadeColor, fadeDuration));
        SceneManager.LoadScene(sceneName);
        // LoadScene completes on the next frame, so this waits one frame before fading back in.
        yield return null; 
        yield return StartCoroutine(FadeScene.instance.StartFade(Color.clear, fadeDuration));
    }

    public void EndGameSequence()
    {
        StartCoroutine(EndGameRoutine());
    }

    /// <summary>
    /// Shows YouWin for 3 s after its fade, then transitions to the GameBegin menu.
    /// </summary>
    private IEnumerator EndGameRoutine()
    {
        yield return StartCoroutine(Transition("YouWin"));
        yield return new WaitForSeconds(3f);
        yield return StartCoroutine(Transition("GameBegin"));
    }
}
