using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steam;

/// <summary>
/// The run's score, shown in a Text. At game over it is stored for the title screen (PlayerPrefs
/// "mostRecentScore" and "mostRecentInitials") and uploaded to the regular or hardcore
/// leaderboard, and the title screen loads.
/// </summary>
public class PlayerScore : MonoBehaviour
{
    public Text scoreText;
    public string initials = "YOU";
    public float gameOverWait = 3f;

    private float score;
    private bool isGameOver;

    private void Start()
    {
        UpdateScoreText();
    }

    public void AddToScore(float points)
    {
        if (isGameOver)
        {
            return;
        }
        score += points;
        UpdateScoreText();
    }

    public void GameOver()
    {
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;
        int finalScore = Mathf.RoundToInt(score);
        PlayerPrefs.SetString("mostRecentScore", finalScore.ToString());
        PlayerPrefs.SetString("mostRecentInitials", initials);
        string board = ApplicationSettings.GetHardcoreEndlessMode() ? SteamLeaderboards.Hardcore : SteamLeaderboards.Regular;
        SteamLeaderboards.UploadScore(board, initials, finalScore);
        Debug.Log("GAME OVER: " + finalScore + " uploaded to " + board);
        StartCoroutine("ReturnToTitle");
    }

    private IEnumerator ReturnToTitle()
    {
        yield return new WaitForSeconds(gameOverWait);
        SceneManager.LoadScene("Title");
    }

    private void UpdateScoreText()
    {
        if (scoreText)
        {
            scoreText.text = Mathf.RoundToInt(score).ToString();
        }
    }
}
