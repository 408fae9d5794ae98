/*
 * Handles the pause menu: Escape toggles between paused and running by setting the time scale to 0
 * or 1 and showing or hiding the pause panel. LoadOptions and BackToPauseMenu swap between the
 * pause and options panels. LoadMainMenu restores normal time before loading GameBegin.
 * GameIsPaused is static, so every instance shares it and it survives scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseGame : MonoBehaviour
{
    public static bool GameIsPaused = false;

    public GameObject pauseMenuUI;
    public GameObject optionsMenuUI;

    void Start()
    {
        pauseMenuUI.SetActive(false);
        optionsMenuUI.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPaused)
                Resume();
            else
                Pause();
        }
    }

    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        optionsMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
        
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        optionsMenuUI.SetActive(false);
        // At a time scale of 0, Time.deltaTime is zero, so anything scaled by it stops, while
        // Update and input keep running so Escape can still resume.
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    public void LoadOptions()
    {
        pauseMenuUI.SetActive(false);
        optionsMenuUI.SetActive(true);
    }

    public void LoadMainMenu()
    {
        // The time scale persists across a scene load, so it is reset first; otherwise the menu
        // scene would start frozen.
        Time.timeScale = 1f;
        GameIsPaused = false;
        SceneManager.LoadScene("GameBegin");
    }

    public void QuitGame()
    {
        Debug.Log("Quit Game");
        Application.Quit();
    }

    public void BackToPauseMenu()
    {
        optionsMenuUI.SetActive(false);
        pauseMenuUI.SetActive(true);
    }
}
