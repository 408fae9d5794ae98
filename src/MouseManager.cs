/*
 * Shows and frees the cursor, or hides and locks it, according to a single flag. Escape toggles
 * the flag, and each scene load resets it: visible for GameBegin and hidden for every other scene.
 * The handler is added to sceneLoaded in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MouseManager : MonoBehaviour
{
    private bool isCursorVisible = false;

    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        UpdateCursorState();
    }

    void OnDestroy()
    {
        // sceneLoaded is a static event, so without removing the handler it would keep calling
        // this component after it is destroyed.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isCursorVisible = !isCursorVisible;
            UpdateCursorState();
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "GameBegin")
        {
            // This replaces any Escape toggle made in the previous scene.
            isCursorVisible = true;
        }
        else
        {
            isCursorVisible = false;
        }
        UpdateCursorState();
    }

    void UpdateCursorState()
    {
        if (isCursorVisible)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
}
