/*
 * Runs the title screen. Start fades in the logo and tag line, then starts an endless cycle that
 * alternates them with a leaderboard, choosing the demo or Steam leaderboard by build type. Other
 * coroutines fade the title text, the music and a black screen, and the black-screen fade loads
 * the tutorial scene. Every fade steps alpha or volume by fadeRate every 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
	public Image logo;
	public Text version;
	public Image tagLine;
	public Text twitter;
	public DemoLeaderboard demoLeaderboard;
	public SteamLeaderboardFrontEnd steamLeaderboardFrontEnd;
	public Image at;
	public Image blackScreen;
	public Donut donut;
	private string mostRecentScore = string.Empty;
	private string mostRecentInitials = string.Empty;
	public float fadeRate = 0.1f;
	private bool isReady;
	private bool isLeaderboard;
	private bool isTransitioning;
	private AudioSource music;
	private CromeController cromeController;

	private void Start ()
	{
		music = GetComponent<AudioSource> ();
		music.volume = 0.4f;
		music.loop = true;
		cromeController = GetComponent<CromeController> ();
		logo.color = new Color (1f, 1f, 1f, 0f);
		tagLine.color = new Color (1f, 1f, 1f, 0f);
		StartCoroutine ("FadeIn");
		StartCoroutine ("Cycle");
	}

	private IEnumerator MouseMovement()
	{
		while (true)
		{
			// Only movement during the frame of each 3 s check counts, so the cursor hides if the
			// mouse is still at that moment.
			if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
			{
				Cursor.visible = false;
			}
			else
			{
				Cursor.visible = true;
			}
			yield return new WaitForSeconds (3f);
		}
	}

	public void GetAndResetMostRecentScore ()
	{
		mostRecentScore = PlayerPrefs.GetString ("mostRecentScore");
		// Clearing the stored values means a score is shown only once. PlayerPrefs returns an
		// empty string for missing keys, which leads to just activating the board.
		PlayerPrefs.SetString ("mostRecentScore", string.Empty);
		mostRecentInitials = PlayerPrefs.GetString ("mostRecentInitials");
		PlayerPrefs.SetString ("mostRecentInitials", string.Empty);
		if (mostRecentScore != null && mostRecentScore.Length > 0)
			demoLeaderboard.AddNewScore (mostRecentScore, mostRecentInitials);
		else
			demoLeaderboard.ActivateLeaderboard ();
	}

	private IEnumerator Cycle ()
	{
		while (true)
		{
			// Each pass shows the title for 5 s. The title then fades out while the regular
			// leaderboard fades in, the board stays for 6 s, and the title fades back in.
			yield return new WaitForSeconds (5f);
			StartCoroutine ("FadeOut");
			LeaderBoardFadeIn(false);
			yield return new WaitForSeconds (6f);
			LeaderBoardFadeOut();
			StartCoroutine ("FadeIn");
			LeaderBoardFadeOut ();
		}
	}

	private void LeaderBoardFadeIn(bool isHardcore = false)
	{
		if (ApplicationSettings.GetDemoBuild())
			demoLeaderboard.StartFadeIn();
		else
		{
			if(!isHardcore)
				steamLeaderboardFrontEnd.StartFadeInRegular(false);
			else 
				steamLeaderboardFrontEnd.StartFadeInHardcore(false);
		}
	}

	private void LeaderBoardFadeOut()
	{
		if (ApplicationSettings.GetDemoBuild())
			demoLeaderboard.StartFadeOut();
		else
			steamLeaderboardFrontEnd.StartFadeOut(false);
	}
	private IEnumerator FadeIn ()
	{
		yield return new WaitForSeconds (0.5f);
		// With fadeRate 0.1 the last step reaches alpha 1.0. A different fadeRate ends at ten
		// times its value.
		for (int i = 0; i <= 10; i++)
		{
			logo.color = new Color (1f, 1f, 1f, fadeRate * i);
			tagLine.color = new Color (1f, 1f, 1f, fadeRate * i);
			yield return new WaitForSeconds (0.1f);
		}
		// Set after the first fade-in and again after each one that Cycle starts.
		isReady = true;
		yield break;
	}

	private IEnumerator FadeOut ()
	{
		for (int i = 10; i >= 0; i--)
		{
			logo.color = new Color (1f, 1f, 1f, fadeRate * i);
			tagLine.color = new Color (1f, 1f, 1f, fadeRate * i);
			yield return new WaitForSeconds (0.1f);
		}
		yield break;
	}

	private IEnumerator FadeOutStartGame ()
	{
		for (int i = 10; i >= 0; i--)
		{
			logo.color = new Color (1f, 1f, 1f, fadeRate * i);
			version.color = new Color (1f, 1f, 1f, fadeRate * i);
			tagLine.color = new Color (1f, 1f, 1f, fadeRate * i);
			twitter.color = new Color (1f, 1f, 1f, fadeRate * i);
			at.color = new Color (1f, 1f, 1f, fadeRate * i);
			yield return new WaitForSeconds (0.1f);
		}
		yield break;
	}

	private IEnumerator MusicFadeOut ()
	{
		// Fades from the volume the music is at, not from full volume.
		float volume = music.volume;
		for (int i = 10; i >= 0; i--)
		{
			music.volume = volume * fadeRate * i;
			yield return new WaitForSeconds (0.1f);
		}
		yield break;
	}

	private IEnumerator BlackScreenFadeIn ()
	{
		for (int i = 0; i <= 10; i++)
		{
			blackScreen.color = new Color (0f, 0f, 0f, fadeRate * i);
			yield return new WaitForSeconds (0.1f);
		}
		// Loaded only after the eleventh step, so the scene switches once the screen is fully
		// black under the default fadeRate.
		SceneManager.LoadScene ("Tutorial");
		yield break;
	}
}
