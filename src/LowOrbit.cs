/*
 * Runs the opening of a level: an optional step-by-step tutorial, then the level title. Start
 * picks which coroutine to run from skipTutorial. The tutorial advances only when another object
 * calls WarpDashSuccessful or when the spawned targets have been destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LowOrbit : MonoBehaviour {
	public bool skipTutorial;
	public float waveLoopTime = 0.05f;
	public GameObject warpDashTutorial;
	public GameObject l1r1UI;
	public GameObject circleButtonUI;
	public GameObject squareButtonUI;
	public GameObject yellowEye;
	public GameObject levelTitle;
	public GameObject cyclopsRight;
	public GameObject cyclopsLeft;

	private DebrisSpawner debrisSpawner;
	private bool warpDashSuccess = false;
	private AudioSource[] sounds;
	
	// Use this for initialization
	void Start () {
		sounds = GetComponents<AudioSource> ();
		debrisSpawner = GetComponent<DebrisSpawner> ();

		if (skipTutorial) {
			StartCoroutine ("WaveOne");
		} else {
			StartCoroutine ("Tutorial");
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The tutorial has three stages. First, a warp dash prompt stays up until WarpDashSuccessful
	/// sets the flag. Next, one eye is spawned with the square button prompt, which is removed once
	/// the eye is destroyed. Last, three eyes are spawned with the shoulder and circle prompts,
	/// which are removed once all three are gone.
	/// </summary>
	private IEnumerator Tutorial() {
		yield return new WaitForSeconds (4.0f);
		GameObject warpDashPrompt = Instantiate (warpDashTutorial, new Vector2 (0, 0.6f), Quaternion.identity);
		while(!warpDashSuccess) {
			yield return new WaitForSeconds (waveLoopTime);
		}
		Destroy (warpDashPrompt);
		yield return new WaitForSeconds (0.5f);
			
		GameObject spawnedEye = Instantiate(yellowEye, new Vector2 (0, 0f), Quaternion.identity);
		yield return new WaitForSeconds (0.5f);
		GameObject spawnedButton = Instantiate(squareButtonUI, new Vector2 (0, 0.6f), Quaternion.identity);
		// The single eye goes through the params overload, which wraps it in a one-element array.
		// It returns false once the eye is destroyed.
		while(LoopWhileAlive(spawnedEye)) {
			yield return new WaitForSeconds (waveLoopTime);
		}
		Destroy (spawnedButton);

		yield return new WaitForSeconds (1f);

		GameObject l1r1Button = Instantiate (l1r1UI, new Vector2 (-1.8f, 0.8f), Quaternion.identity);
		spawnedButton = Instantiate(circleButtonUI, new Vector2 (0, 0.6f), Quaternion.identity);
		GameObject[] spawnedEyes = new GameObject[3];
		spawnedEyes[0] = Instantiate(yellowEye, new Vector2 (-0.6f, 0.3f), Quaternion.identity);
		yield return new WaitForSeconds (0.1f);
		spawnedEyes[1] = Instantiate(yellowEye, new Vector2 (0, 0f), Quaternion.identity);
		yield return new WaitForSeconds (0.1f);
		spawnedEyes[2] = Instantiate(yellowEye, new Vector2 (0.6f, 0.3f), Quaternion.identity);
		// Returns true while any of the three eyes still exists, so all of them must be destroyed
		// before the prompts are removed.
		while(LoopWhileAliveArray(spawnedEyes)) {
			yield return new WaitForSeconds (waveLoopTime);
		}
		Destroy (l1r1Button);
		Destroy (spawnedButton);

		StartCoroutine ("WaveOne");
	}

	/// <summary>
	/// This is the only place in this class that sets warpDashSuccess, so the tutorial's first
	/// stage waits on an outside caller.
	/// </summary>
	public void WarpDashSuccessful() {
		warpDashSuccess = true;
	}

	private IEnumerator WaveOne() {
		yield return new WaitForSeconds (0.5f);
		// SendMessage calls a method named StartTitleText on any component of levelTitle.
		levelTitle.SendMessage("StartTitleText");
	}

	private bool LoopWhileAlive(params GameObject[] args) {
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
}
