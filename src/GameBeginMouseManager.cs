/*
 * Makes the cursor visible and unlocked once, when this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameBeginMouseManager : MonoBehaviour
{
    void Start()
    {
        ShowCursor();
    }

    void ShowCursor()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
}
