/*
 * Runs the tutorial as a chain of coroutines, each started by name once the one before it
 * finishes, beginning at the section given by startingSection. A step moves on after a fixed wait
 * or after polling every waveLoopTime seconds until a condition holds: the warp-dash flag set
 * through WarpDashSuccessful is true, a goal object has been destroyed, or every spawned enemy has
 * been destroyed. A separate endless coroutine keeps spawning background planets. Update lets the
 * player skip to the endless-mode scene at any time, and the last step loads that same scene.
 */
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Tutorial : MonoBehaviour {

	private DebrisSpawner debrisSpawner;
	
	/// <summary>
	/// Only WarpDashSuccessful sets this, and nothing resets it, so a call made before Tutorial2
	/// starts lets that step's wait end on its first check.
	/// </summary>
	private bool warpDashSuccess = false;
	
	private AudioSource music;
	private bool isRandomWaveDone;
	private bool isLooping = false;
	private WaveServiceEasy waveServiceEasy;
	private WaveServiceMedium waveServiceMedium;
	private WaveServiceHard waveServiceHard;
	private CromeController controller;
	

	private int waveNumber = 1;
	public string[] waves;
	/// <summary>
	/// Polling interval in seconds for every wait loop in the tutorial steps; the default of 0.05
	/// checks about twenty times a second.
	/// </summary>
	public float waveLoopTime = 0.05f;
	private bool tutorialActive = true;

	private string nextLoopWave = string.Empty;

	/// <summary>
	/// Section to begin at. A value above zero picks the coroutine named "Tutorial" plus the
	/// number, so 4 starts at Tutorial4, and only 1 to 9 match a step here. Zero or less starts at
	/// Tutorial1.
	/// </summary>
	public int startingSection;

	public GameObject[] planets;

	public GameObject joystick;
	public GameObject warpDashTutorial;
	public GameObject greenZone1;
	public UbhShotCtrl shotController1;
	public GameObject lOne;
	public GameObject leftTrigger;
	public GameObject circleButtonUI;
	public GameObject squareButtonUI;

	public GameObject bloop;

	public GameObject smallEnergyPickup;

	public GameObject levelTitle;
	public GameObject tutorialText;

	void Start ()
	{
		debrisSpawner = GetComponent<DebrisSpawner>();

		waveServiceEasy = GetComponent<WaveServiceEasy>();
		waveServiceMedium = GetComponent<WaveServiceMedium>();
		waveServiceHard = GetComponent<WaveServiceHard>();

		if(startingSection > 0)
		{
			StartCoroutine("Tutorial" + startingSection);
		} else {
			StartCoroutine("Tutorial1");
		}
		controller = FindObjectOfType<CromeController>();

		levelTitle.SendMessage("SetTitleFadeWait", 0f);

		// The first planet appears lower on screen (y between 0 and 1) than later ones, which
		// SpawnNewPlanet places between 2.6 and 2.85.
		var spawnPlanet = Instantiate(planets[UnityEngine.Random.Range(0, planets.Length)], new Vector2(0f, UnityEngine.Random.Range(0f, 1f)), Quaternion.identity);
		spawnPlanet.SendMessage("Init", 2);

		StartCoroutine("SpawnNewPlanet");
	}

	public AudioSource sound;

	/// <summary>
	/// Loops forever, passing Init the values 3, 4, 5 and 2 in turn, with a random 150 to 225
	/// second gap before each spawn, so one full pass takes 600 to 900 seconds. Each spawn may pick
	/// any entry of planets.
	/// </summary>
	private IEnumerator SpawnNewPlanet()
	{
		while(true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(150f, 225f));

			var spawnPlanet = Instantiate(planets[UnityEngine.Random.Range(0, planets.Length)], new Vector2(0f, UnityEngine.Random.Range(2.6f, 2.85f)), Quaternion.identity);
			spawnPlanet.SendMessage("Init", 3);

			yield return new WaitForSeconds(UnityEngine.Random.Range(150f, 225f));

			spawnPlanet = Instantiate(planets[UnityEngine.Random.Range(0, planets.Length)], new Vector2(0f, UnityEngine.Random.Range(2.6f, 2.85f)), Quaternion.identity);
			spawnPlanet.SendMessage("Init", 4);

			yield return new WaitForSeconds(UnityEngine.Random.Range(150f, 225f));

			spawnPlanet = Instantiate(planets[UnityEngine.Random.Range(0, planets.Length)], new Vector2(0f, UnityEngine.Random.Range(2.6f, 2.85f)), Quaternion.identity);
			spawnPlanet.SendMessage("Init", 5);

			yield return new WaitForSeconds(UnityEngine.Random.Range(150f, 225f));

			spawnPlanet = Instantiate(planets[UnityEngine.Random.Range(0, planets.Length)], new Vector2(0f, UnityEngine.Random.Range(2.6f, 2.85f)), Quaternion.identity);
			spawnPlanet.SendMessage("Init", 2);
		}
	}

	void Update ()
	{
		// A start press takes priority over the share button: in a frame where both are held, the
		// scene loads and tutorialActive is left unchanged.
		if(controller.PlayerPressedStart())
		{
			SceneManager.LoadScene("Final Endless Mode");
		} else if (Input.GetButton("Share") && tutorialActive) {
			tutorialActive = false;
		}
	}

	/// <summary>
	/// Called from outside this class; Tutorial2 waits on the flag it sets.
	/// </summary>
	public void WarpDashSuccessful()
	{
		warpDashSuccess = true;
	}

	private IEnumerator Tutorial1()
	{
		yield return new WaitForSeconds (4f);
		tutorialText.SendMessage("SetTitleText", "A controller is highly recommended while playing Super Crome.");
		tutorialText.SendMessage("StartFadeIn");
		yield return new WaitForSeconds (1f);
		sound.Play ();
		yield return new WaitForSeconds (4f);
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Move using the analog stick.");
		GameObject joystickObj = Instantiate(joystick, new Vector2(0f, 0.6f), Quaternion.identity);
		yield return new WaitForSeconds (5f);
		Destroy(joystickObj);
		StartCoroutine("Tutorial2");
	}
	
	private IEnumerator Tutorial2()
	{
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "While moving, press the warp button to dodge bullets and enemies.");
		GameObject warpDashtut = Instantiate(warpDashTutorial, new Vector2(-0.15f, 0.4f), Quaternion.identity);
		Debug.Log(warpDashSuccess);
		// The flag is checked once per waveLoopTime rather than every frame. The six-second wait
		// after the loop keeps the prompt up for a while after the dash succeeds.
		while(!warpDashSuccess)
		{
			yield return new WaitForSeconds(waveLoopTime);
		}
		yield return new WaitForSeconds (6f);
		Destroy(warpDashtut);
		tutorialText.SendMessage("SetTitleText", string.Empty);
		StartCoroutine("Tutorial3");
	}
	
	private IEnumerator Tutorial3()
	{
		// Shots start before the wait, so they are already on screen when the player is placed at
		// the start position below.
		shotController1.StartShotRoutine();
		yield return new WaitForSeconds(4f);
		FindObjectOfType<Player>().transform.position = new Vector2(0f, -1.031f);
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Try to warp through the bullets and reach the goal.");
		GameObject greenZoneObj = Instantiate(greenZone1, new Vector2(-0f, 0.7f), Quaternion.identity);

		// Ends once the goal object has been destroyed, because Unity treats a destroyed object as
		// false.
		while(LoopWhileAlive(greenZoneObj))
		{
			yield return new WaitForSeconds(waveLoopTime);
		}

		shotController1.StopShotRoutine();
		Destroy(greenZoneObj);
		StartCoroutine("Tutorial4");
	}

	private IEnumerator Tutorial4()
	{
		GameObject[] bloops = new GameObject[2];
		bloops[0] = Instantiate(bloop, new Vector2(-0.7f, 0.3f), Quaternion.identity);
		bloops[1] = Instantiate(bloop, new Vector2(0.7f, 0.3f), Quaternion.identity);

		GameObject spawnedButton = Instantiate(squareButtonUI, new Vector2(0.0f, 0.4f), Quaternion.identity);
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Hold down the shoot button and destroy these enemies.");

		// Waits until both enemies are destroyed. The half-second pause afterwards keeps the
		// button prompt visible briefly before the next step.
		while(LoopWhileAliveArray(bloops))
		{
			yield return new WaitForSeconds(waveLoopTime);
		}

		for(int i = 0; i < bloops.Length; i++)
		{
			Destroy(bloops[i]);
		}

		yield return new WaitForSeconds(0.5f);
		Destroy(spawnedButton);
		StartCoroutine("Tutorial5");
	}

	private IEnumerator Tutorial5()
	{
		GameObject spawnedButton = Instantiate(circleButtonUI, new Vector2(0.0f, 0.4f), Quaternion.identity);

		GameObject[] bloops = new GameObject[2];
		bloops[0] = Instantiate(bloop, new Vector2(-0.7f, 0.3f), Quaternion.identity);
		bloops[1] = Instantiate(bloop, new Vector2(0.7f, 0.3f), Quaternion.identity);
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Hold circle to use your chargeshot. Release when the shot is blinking.");

		while(LoopWhileAliveArray(bloops))
		{
			yield return new WaitForSeconds(waveLoopTime);
		}

		for(int i = 0; i < bloops.Length; i++)
		{
			Destroy(bloops[i]);
		}

		yield return new WaitForSeconds(0.5f);
		Destroy(spawnedButton);
		StartCoroutine("Tutorial6");
	}

	private IEnumerator Tutorial6()
	{
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Tap the LEFT SHOULDER BUTTON to change weapons. Your energy gauge can be found in the top left corner.");
		GameObject lOneObj = Instantiate(lOne, new Vector2(-0.3f, 0.35f), Quaternion.identity);
		GameObject spawnedButton = Instantiate(circleButtonUI, new Vector2(0.25f, 0.35f), Quaternion.identity);

		GameObject[] bloops = new GameObject[2];
		bloops[0] = Instantiate(bloop, new Vector2(-0.8f, 0.25f), Quaternion.identity);
		bloops[1] = Instantiate(bloop, new Vector2(0.8f, 0.25f), Quaternion.identity);

		while(LoopWhileAliveArray(bloops))
		{
			yield return new WaitForSeconds(waveLoopTime);
		}

		for(int i = 0; i < bloops.Length; i++)
		{
			Destroy(bloops[i]);
		}

		yield return new WaitForSeconds(0.5f);
		Destroy(lOneObj);
		Destroy(spawnedButton);
		StartCoroutine("Tutorial7");
	}

	private IEnumerator Tutorial7()
	{
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Some enemies drop 'pixels' which will automatically upgrade your ship.");

		// 25 pickups spawned 0.2 seconds apart take about five seconds, and each lands at a random
		// point within 0.5 units of the origin.
		for(int i = 0; i < 25; i++)
		{
			GameObject pxlObj = Instantiate(smallEnergyPickup, new Vector3(0, 0) + (Vector3)UnityEngine.Random.insideUnitCircle * 0.5f, Quaternion.identity);
			pxlObj.GetComponentInChildren<GenericPickup>().SendMessage("SetDrop", "grey");
			yield return new WaitForSeconds(0.2f);
		}

		// A third enemy is added here, so this step ends only once all three are destroyed. No
		// pause comes before Tutorial8 starts.
		GameObject[] bloops = new GameObject[3];
		bloops[0] = Instantiate(bloop, new Vector2(-0.7f, 0.3f), Quaternion.identity);
		bloops[1] = Instantiate(bloop, new Vector2(0.7f, 0.3f), Quaternion.identity);
		bloops[2] = Instantiate(bloop, new Vector2(0f, 0.4f), Quaternion.identity);

		while(LoopWhileAliveArray(bloops))
		{
			yield return new WaitForSeconds(waveLoopTime);
		}

		for(int i = 0; i < bloops.Length; i++)
		{
			Destroy(bloops[i]);
		}

		StartCoroutine("Tutorial8");
	}

	private IEnumerator Tutorial8()
	{
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "You can hold down the LEFT TRIGGER to enter FOCUS MODE. This will slow down your ship to help you dodge incoming bullets.");
		GameObject spawnedButton = Instantiate(leftTrigger, new Vector2(0.0f, 0.35f), Quaternion.identity);
		// Unlike earlier steps, this one only waits six seconds and does not check that the
		// trigger was used.
		yield return new WaitForSeconds (6f);
		Destroy(spawnedButton);
		StartCoroutine("Tutorial9");
	}

	private IEnumerator Tutorial9()
	{
		sound.Play ();
		tutorialText.SendMessage("SetTitleText", "Good luck!");
		yield return new WaitForSeconds (6f);
		SceneManager.LoadScene("Final Endless Mode");
	}

	/// <summary>
	/// Returns true as soon as any argument is still alive, and false once all are destroyed or
	/// null. With no arguments it returns false, so a wait loop that uses it ends at once. The
	/// params form lets a single object be passed directly.
	/// </summary>
	bool LoopWhileAlive(params GameObject[] args)
	{
		foreach (GameObject gameObject in args)
		{
			if (gameObject)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Same check as LoopWhileAlive, but it takes an existing array, since the enemy steps build
	/// one per wave.
	/// </summary>
	bool LoopWhileAliveArray(GameObject[] args)
	{
		foreach (GameObject gameObject in args)
		{
			if (gameObject)
				return true;
		}
		return false;
	}
}
