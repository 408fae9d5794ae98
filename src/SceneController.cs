/*
 * Changes scene in two steps: it fades the AudioManager's music over 2 seconds, then after the
 * same delay asks SceneTransitionManager to fade the screen and load the scene. Both managers are
 * looked up by type when the call is made.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public void ChangeScene(string sceneName)
    {
        FindObjectOfType<AudioManager>().FadeOutMusic(2f);
        StartCoroutine(DelayedSceneChange(sceneName, 2f));
    }

    IEnumerator DelayedSceneChange(string sceneName, float delay)
    {
        yield return new WaitForSeconds(delay);

        FindObjectOfType<SceneTransitionManager>().TransitionToScene(sceneName);
    }
}
