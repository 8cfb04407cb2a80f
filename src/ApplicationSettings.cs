/*
 * Keeps the menu options and mode flags alive across scene loads. At start it copies the current
 * fullscreen state and the saved PlayerPrefs values into the option widgets. Its public methods
 * are what the menu calls to switch display mode, save the arcade stick choice, reset bindings,
 * play menu sounds and pick an endless mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

public class ApplicationSettings : MonoBehaviour {
	public GuppyChild fullscreen;
	public GuppyChild hitboxMode;
	public GuppyChild arcadeStickMode;
	public AudioSource guppySelect;
	public AudioSource guppyMove;
	public AudioSource guppyBack;
	public bool runInBackground = true;

	/// <summary>
	/// These flags are static, so later scenes read them through the getters even without this
	/// instance. Nothing shown sets demoBuild back to false, and hardcoreEndlessMode keeps its last
	/// value until one of the Start methods below runs.
	/// </summary>
	private static bool demoBuild = false;
	private static bool hardcoreEndlessMode = false;

	// Use this for initialization
	void Start () {
		DefaultOptions ();
		DontDestroyOnLoad(this.gameObject);
	}

	private void DefaultOptions() {
		Application.runInBackground = runInBackground;
		if (fullscreen) {
			bool isFull = Screen.fullScreen;
			fullscreen.SetDefaultToggle (isFull);
		}
		if (hitboxMode) {
			// PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install
			// selects option 0 here and leaves arcade stick mode off.
			int playerPrefs = PlayerPrefs.GetInt (hitboxMode.playerPrefsName);
			hitboxMode.SetDefaultSelect (playerPrefs);
		}
		if (arcadeStickMode) {
			int playerPrefs = PlayerPrefs.GetInt (arcadeStickMode.playerPrefsName);
			arcadeStickMode.SetDefaultToggle (playerPrefs == 1);
		}
	}

	public static void SetDemoBuild() {
		demoBuild = true;
	}

	public static bool GetDemoBuild() {
		return demoBuild;
	}

	public static bool GetHardcoreEndlessMode() {
		return hardcoreEndlessMode;
	}

	public void SetFullScreen() {
		Screen.fullScreen = true;
	}

	public void SetWindowed() {
		Screen.fullScreen = false;
	}

	public void SetArcadeStickMode(string playerPrefsName) {
		// The arcade stick choice is stored as 1 or 0, matching the == 1 test that DefaultOptions
		// uses to read it back.
		PlayerPrefs.SetInt(playerPrefsName, 1);
	}
	
	public void UnselectArcadeStickMode(string playerPrefsName) {
		PlayerPrefs.SetInt(playerPrefsName, 0);
	}

	public void ResetAllBindings() {
		CromeController controller = FindObjectOfType<Title> ().GetComponent<CromeController>();
		controller.ResetToDefault ();
	}

	public void PlayGuppySelect() {
		guppySelect.Play ();
	}

	public void PlayGuppyMove() {
		guppyMove.Play ();
	}

	public void PlayGuppyBack() {
		guppyBack.Play ();
	}

	public void StartEndlessMode() {
		Debug.Log ("REGULAR ENDLESS MODE SELECTED");
		hardcoreEndlessMode = false;
	}

	public void StartHardcoreEndlessMode() {
		Debug.Log ("HARDCORE ENDLESS MODE SELECTED");
		hardcoreEndlessMode = true;
	}
}
