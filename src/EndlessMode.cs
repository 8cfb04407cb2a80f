/*
 * Runs endless mode as a timed script of waves. Start reads the hardcore flag from
 * ApplicationSettings, configures the boss manager and launches the coroutine named by
 * startingWave. AllWaves steps through the waves array, starting the easy, medium or hard wave
 * services or a boss, and polls them until they report completion. Between waves it resets every
 * service and may run a random encounter. When it reaches a "loop" entry it hands over to
 * EndlessWaves, which keeps starting random waves forever and adds more of them per round as the
 * wave number rises. Music fades out around bosses and encounters and fades back in after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndlessMode : MonoBehaviour {
	public float waveLoopTime = 0.05f;
	public string startingWave;
	public int easyBossesToSpawn = 2;
	public int medBossesToSpawn = 2;
	public int hardBossesToSpawn = 1;
	public AudioSource music;
	public string[] waves;
	/// <summary>
	/// A 1-based index into waves: AllWaves reads waves[waveNumber - 1]. Hardcore mode sets it to
	/// 13, so the script begins at waves[12].
	/// </summary>
	private int waveNumber = 1;
	/// <summary>
	/// This is the number shown to the player, and only SetupWave advances it. Boss entries never
	/// call SetupWave, so they do not use up a displayed number.
	/// </summary>
	private int displayWaveNumber = 1;
	/// <summary>
	/// Sets how many random waves EndlessWaves starts per round, beginning at 2.
	/// IncrementWaveNumber raises it.
	/// </summary>
	private int waveStrength = 2;
	public BossWarning bossWarning;

	private bool warpDashSuccess = false;
	private bool isRandomWaveDone = false;
	private bool isLooping = false;
	private bool tutorialActive = true;
	private string nextLoopWave = string.Empty;
	private WaveServiceEasy waveServiceEasy;
	private WaveServiceMedium waveServiceMedium;
	private WaveServiceHard waveServiceHard;
	private BossManager bossManager;
	private RandomEncounterManager randomEncounterManager;

	// Use this for initialization
	void Start () {
		Cursor.visible = false;

		waveServiceEasy = GetComponent<WaveServiceEasy> ();
		waveServiceMedium = GetComponent<WaveServiceMedium> ();
		waveServiceHard = GetComponent<WaveServiceHard> ();
		bossManager = GetComponentInChildren<BossManager> ();
		randomEncounterManager = GetComponentInChildren<RandomEncounterManager> ();

		ApplyHardcoreMode ();

		// StartCoroutine with a string looks up an IEnumerator method by name on this component,
		// so startingWave must exactly match one of the coroutine names here.
		StartCoroutine (startingWave);
		// easyBossesToSpawn is read here after ApplyHardcoreMode, so the hardcore zero reaches the
		// boss config.
		bossManager.Config (new BossConfig (easyBossesToSpawn, medBossesToSpawn, hardBossesToSpawn));
	}
	private void ApplyHardcoreMode() {
		if (ApplicationSettings.GetHardcoreEndlessMode ()) {
			waveNumber = 13;
			easyBossesToSpawn = 0;
		}
	}
	public void FadeOutMusic() {
		if(music) {
			StartCoroutine ("MusicFadeOut");
		}
	}

	/// <summary>
	/// Volume goes from 0.1 * 2.5 = 0.25 toward 0 in steps of 0.02, about 126 steps. Each wait is
	/// shorter than a frame, so the fade advances roughly one step per rendered frame.
	/// </summary>
	private IEnumerator MusicFadeOut() {
		float startVolume = 0.1f;
		for(float i = 2.5f; i >= 0; i -= 0.02f) {
			music.volume = startVolume * i;
			yield return new WaitForSeconds (0.0025f);
		}
	}

	public void FadeInMusic() {
		if(music) {
			StartCoroutine ("MusicFadeIn");
		}
	}

	/// <summary>
	/// This mirrors MusicFadeOut. It rises from 0 to just under 0.25 and leaves the volume at that
	/// last step.
	/// </summary>
	private IEnumerator MusicFadeIn() {
		float startVolume = 0.1f;
		for(float i = 0; i < 2.5f; i += 0.02f) {
			music.volume = startVolume * i;
			yield return new WaitForSeconds (0.0025f);
		}
	}

	public void WarpDashSuccessful() {
		warpDashSuccess = true;
	}

	public void SetupWave() {
		bossWarning.StartWaveWarning(displayWaveNumber);
		displayWaveNumber++;
	}

	/// <summary>
	/// Each pass waits half a second, then plays one scripted entry and polls until its services
	/// report done. It then advances waveNumber, resets the services and may run a random
	/// encounter. The while loop ends only after a "loop" entry sets isLooping.
	/// </summary>
	private IEnumerator AllWaves() {
		music.Play ();
		while(!isLooping) {
			yield return new WaitForSeconds(.5f);
			string waveToPlace = string.Empty;
			// A non-empty nextLoopWave overrides the array. SetupWave is called here as well as
			// inside the chosen case, so the displayed number advances twice for that entry.
			if(nextLoopWave.Length > 0) {
			    SetupWave ();
				waveToPlace = nextLoopWave;
			} else {
				waveToPlace = waves [waveNumber - 1];
			}

			// Entry strings must match these cases exactly. An unmatched string spawns nothing,
			// but waveNumber still advances and the random encounter check still runs.
			switch (waveToPlace) {
				case "easy": //WAVE 1 easy
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceEasy.StartRandomNextWave ();
					while (!waveServiceEasy.GetIsDone ()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;

				// Two waves come from the same service here, so completion is counted as layers
				// completed reaching 2 instead of using GetIsDone.
				case "double easy":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceEasy.StartRandomNextWave ();
					yield return new WaitForSeconds (Random.Range (5f, 9f));
					waveServiceEasy.StartRandomNextWave ();
					while (waveServiceEasy.GetLayersCompleted () < 2) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;

				case "boss": //WAVE 2 boss
					FadeOutMusic();
					yield return new WaitForSeconds (1f);
					bossManager.PlayBossTransition ();
					yield return new WaitForSeconds (4f);
					
					List<GameObject> bossObjs = new List<GameObject> ();
					bossObjs.Add(bossManager.GetNextBoss ());
					// Unity treats a destroyed GameObject as false, so this polls until the boss
					// object is gone.
					while (LoopWhileAlive (bossObjs)) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					FadeInMusic();
					break;
				case "medium": //WAVE 3 medium
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceMedium.StartRandomNextWave ();
					while (!waveServiceMedium.GetIsDone ()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "easy medium":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceEasy.StartRandomNextWave ();
					yield return new WaitForSeconds (Random.Range (7f, 9f));
					waveServiceMedium.StartRandomNextWave ();	
					// Both services must report done; if either is still running, the loop keeps
					// polling.
					while (!waveServiceEasy.GetIsDone () || !waveServiceMedium.GetIsDone()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "double medium":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceMedium.StartRandomNextWave ();
					yield return new WaitForSeconds (8f);
					waveServiceMedium.StartRandomNextWave ();
					while (waveServiceMedium.GetLayersCompleted () < 2) {
						yield return new WaitForSeconds (waveLoopTime);
					}	
					break;
				case "hard": //WAVE 4 hard
					SetupWave();
					yield return new WaitForSeconds (3.0f);
					waveServiceHard.StartRandomNextWave ();
					while (!waveServiceHard.GetIsDone ()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "easy hard":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceEasy.StartRandomNextWave ();
					yield return new WaitForSeconds (8f);
					waveServiceHard.StartRandomNextWave ();
					while (!waveServiceEasy.GetIsDone () || !waveServiceHard.GetIsDone()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "easy easy hard":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceEasy.StartRandomNextWave ();
					yield return new WaitForSeconds (Random.Range(5f, 9f));
					waveServiceEasy.StartRandomNextWave ();
					yield return new WaitForSeconds (8f);
					waveServiceHard.StartRandomNextWave ();
					while (waveServiceEasy.GetLayersCompleted() < 2 || !waveServiceHard.GetIsDone ()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "medium hard":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceMedium.StartRandomNextWave ();
					yield return new WaitForSeconds (Random.Range(5f, 9f));
					waveServiceHard.StartRandomNextWave ();
					// Only one medium wave was started, so a single completed medium layer plus
					// the hard wave finishing ends this entry.
					while (waveServiceMedium.GetLayersCompleted() < 1 || !waveServiceHard.GetIsDone ()) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				case "double hard":
					SetupWave ();
					yield return new WaitForSeconds (3.0f);
					waveServiceHard.StartRandomNextWave ();
					yield return new WaitForSeconds (Random.Range(5f, 9f));
					waveServiceHard.StartRandomNextWave ();
					while (waveServiceHard.GetLayersCompleted() < 2) {
						yield return new WaitForSeconds (waveLoopTime);
					}
					break;
				// The rest of this pass still runs, including waveNumber++ and the random
				// encounter check, before the while condition ends AllWaves.
				case "loop": //WAVE 5 loops
					isLooping = true;
					break;
			}

			waveNumber++;

			// All three services are reset whether or not this entry used them.
			waveServiceEasy.ResetWaveStatus ();
			waveServiceMedium.ResetWaveStatus ();
			waveServiceHard.ResetWaveStatus ();

			// A result of -1 means no encounter this time. Any other value is passed to
			// GetEncounter to fetch the encounter object.
			int randomEncounterIndex = randomEncounterManager.PlayRandomEncounter ();
			if (randomEncounterIndex > -1) {
				FadeOutMusic();
				yield return new WaitForSeconds (1f);
				randomEncounterManager.PlayWarning ();
				yield return new WaitForSeconds (.5f);
				List<GameObject> randomEncounters = new List<GameObject> ();
				randomEncounters.Add (randomEncounterManager.GetEncounter (randomEncounterIndex));
				while (LoopWhileAlive (randomEncounters)) {
					yield return new WaitForSeconds (waveLoopTime);
				}
				FadeInMusic ();
			}
		}
		StartCoroutine ("EndlessWaves");
	}

	private IEnumerator EndlessWaves() {
		// This undoes the waveNumber++ that ran after the "loop" entry, so endless rounds continue
		// from the loop entry's own number.
		waveNumber--;
		while (true) {
			SetupWave ();
			yield return new WaitForSeconds (3.0f);
			// Each round starts waveStrength random waves, 5 to 9 seconds apart. With the starting
			// strength of 2, that means two waves.
			for (int i = 0; i < waveStrength; i++) {
				RandomlyStartAnyWave ();
				yield return new WaitForSeconds (Random.Range (5f, 9f));
			}
			// The round ends when the completed layers summed across all three services reach
			// waveStrength, whichever services the random picks used.
			while (GetAllEasyLayersCompleted () + GetAllMediumLayersCompleted () + GetAllHardLayersCompleted () < waveStrength) {
				yield return new WaitForSeconds (waveLoopTime);
			}
			IncrementWaveNumber ();
			waveServiceEasy.ResetWaveStatus ();
			waveServiceMedium.ResetWaveStatus ();
			waveServiceHard.ResetWaveStatus ();
		}
	}

	private void RandomlyStartAnyWave() {
		// The integer Range excludes 10, giving 0 to 9. That makes an easy wave 2 in 10, a medium
		// wave 5 in 10 and a hard wave 3 in 10.
		int whichWave = Random.Range (0, 10);
		switch (whichWave) {
			case 0:
			case 1:
				waveServiceEasy.StartRandomNextWave ();
				break;
			case 2: //more medium waves = more fun
			case 3:
			case 4:
			case 5:
			case 6:
				waveServiceMedium.StartRandomNextWave ();
				break;
			case 7:
			case 8:
			case 9:
				waveServiceHard.StartRandomNextWave ();
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Returns true while any listed object still exists. Destroyed or null entries count as gone,
	/// and an empty input returns false.
	/// </summary>
	private bool LoopWhileAlive(params GameObject[] args) {
		foreach (GameObject gameObj in args) {
			if (gameObj) {
				return true;
			}
		}
		return false;
	}

	private bool LoopWhileAlive(List<GameObject> args) {
		foreach (GameObject gameObj in args) {
			if (gameObj) {
				return true;
			}
		}
		return false;
	}

	private bool LoopWhileAliveArray(GameObject[] args) {
		foreach (GameObject gameObj in args) {
			if (gameObj) {
				return true;
			}
		}
		return false;
	}

	private int GetAllEasyLayersCompleted() {
		return waveServiceEasy.GetLayersCompleted ();
	}
	private int GetAllMediumLayersCompleted() {
		return waveServiceMedium.GetLayersCompleted ();
	}
	private int GetAllHardLayersCompleted() {
		return waveServiceHard.GetLayersCompleted ();
	}
	/// <summary>
	/// Strength grows when the incremented number is a multiple of 5. For example, waveNumber going
	/// from 14 to 15 raises waveStrength from 2 to 3.
	/// </summary>
	public void IncrementWaveNumber() {
		waveNumber++;
		if (waveNumber % 5 == 0) { // every 5 waves strength increases by 1
			waveStrength++;
			Debug.Log ("waveStrength " + waveStrength);
		}
	}
}

/// <summary>
/// Orders GameObjects by name with an ordinal comparison, so "Boss10" sorts before "Boss2" because
/// '1' is less than '2'.
/// </summary>
public class GameObjectComparer : IComparer<GameObject>{
	public int Compare (GameObject x, GameObject y){
		return System.String.Compare(x.name, y.name, System.StringComparison.Ordinal);
	}
}
