using UnityEngine;

/// <summary>
/// Small game-wide helpers.
/// </summary>
public static class SuperCromeUtils
{
    /// <summary>
    /// True while the scene's PauseManager has the game paused; false when there is none.
    /// </summary>
    public static bool GameIsPaused()
    {
        PauseManager pauseManager = Object.FindObjectOfType<PauseManager>();
        return pauseManager != null && pauseManager.isPaused;
    }
}
