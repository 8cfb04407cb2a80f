using UnityEngine;

/// <summary>
/// Start pressed during play pauses the game and pressed again resumes it. Time stands still
/// while paused; scripts that move by other means ask isPaused.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public bool isPaused;
    public GameObject pauseMenu;

    private CromeController controller;

    private void Start()
    {
        controller = FindObjectOfType<CromeController>();
        if (pauseMenu)
        {
            pauseMenu.SetActive(false);
        }
    }

    private void Update()
    {
        if (controller && controller.GetCromeActions().start.WasPressed)
        {
            SetPaused(!isPaused);
        }
    }

    public void SetPaused(bool paused)
    {
        isPaused = paused;
        Time.timeScale = paused ? 0f : 1f;
        if (pauseMenu)
        {
            pauseMenu.SetActive(paused);
        }
        Debug.Log(paused ? "PAUSED" : "RESUMED");
    }

    /// <summary>
    /// Time is global, so leaving the scene while paused must not leave the next scene frozen.
    /// </summary>
    private void OnDestroy()
    {
        if (isPaused)
        {
            Time.timeScale = 1f;
        }
    }
}
