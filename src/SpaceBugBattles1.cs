/*
 * Runs a scripted battle in phases. A space bug spawner keeps running until the scene ends, while
 * Update watches for named enemy clones to disappear. Phase one is three rows of cyclopes; phase
 * two is twelve squid; phase three is one donut, and phase four is two donuts. Clearing the last
 * phase sets sceneEnd, which stops the bug spawner, and sends lethal damage to every object tagged
 * Enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpaceBugBattles1 : MonoBehaviour {
	public GameObject spaceBug1; //no slow
	public GameObject spaceBug2; //slow

	public GameObject cyclops1;
	public GameObject cyclops2;
	public GameObject squid;
	public GameObject donut;

	public Vector3[] spawnPoints;

	private bool phase1 = true;
	private bool phase2 = false;
	private bool phase3 = false;
	private bool phase4 = false;
	private bool sceneEnd = false;
	private int cyclopsRowsSpawned = 0;
	private int squidSpawned = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine ("SpawnSpaceBug");
		StartCoroutine ("SpawnAllCyclopes");
	}
	
	// Update is called once per frame
	void Update () {
		// Phases advance in order once the current enemy types have all spawned and no clone of
		// them is left in the scene.
		// The check runs every frame, so each phase change starts its spawns exactly once.
		if (phase1) {
			// Instantiate names copies after their prefab with "(Clone)" appended, so these
			// lookups depend on the prefab names. GameObject.Find only sees active objects.
			if (cyclopsRowsSpawned == 3 && !(GameObject.Find ("Cyclops1(Clone)"))) {
				if (!(GameObject.Find ("Cyclops2(Clone)"))) {
					phase1 = false;
					phase2 = true;
					StartCoroutine ("SpawnAllSquid");
				}
			}
		} else if (phase2) {
			// squidSpawned reaches 12 as the last squid is spawned, so the phase can end before
			// the final 2.4-second wait finishes.
			if (squidSpawned == 12 && !(GameObject.Find ("Squid(Clone)"))) {
				phase2 = false;
				phase3 = true;
				SpawnDonuts (1);
			}
		} else if (phase3) {
			if (!(GameObject.Find ("Donut(Clone)"))) {
				phase3 = false;
				phase4 = true;
				SpawnDonuts (2);
			}
		} else if (phase4) {
			if (!(GameObject.Find ("Donut(Clone)"))) {
				phase4 = false;
				sceneEnd = true;
				killAll();
				return;
			}
		}
	}

	private IEnumerator SpawnSpaceBug() {
		while(!sceneEnd) {
			// sceneEnd is checked both here and inside the burst, so a burst in progress stops
			// spawning as soon as the scene ends.
			yield return new WaitForSeconds (Random.Range (3f, 4f));
			// Range is called with int arguments, so bugCount is 2, 3 or 4.
			float bugCount = Random.Range (2, 5);
			for (int i = 0; i < bugCount; i++) {
				if (sceneEnd) {
					break;
				}
				Vector2 spawnLocation = new Vector2 (Random.Range (-1.5f, 1.5f), Random.Range (2f, 6f));
				Instantiate (spaceBug1, spawnLocation, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// The counter increases right after each row spawns, before the wait, so cyclopsRowsSpawned
	/// hits 3 once the third row is out. The choice between cyclops1 and cyclops2 is about an even
	/// chance.
	/// </summary>
	private IEnumerator SpawnAllCyclopes() {
		for (int i = 0; i < 3; i++) {
			if (Random.Range (0f, 100f) > 50) {
				SpawnCyclopes (cyclops1, 0.5f * i);
			} else {
				SpawnCyclopes (cyclops2, 0.5f * i);
			}
			cyclopsRowsSpawned++;
			yield return new WaitForSeconds (4f);
		}
	}

	/// <summary>
	/// Row i is raised by modifier, giving offsets of 0, 0.5 and 1.0 for the three rows. Every
	/// child of the enemy at spawn point i gets a wait of 0.75 * i, so with three points the waits
	/// are 0, 0.75 and 1.5 seconds.
	/// </summary>
	private void SpawnCyclopes(GameObject enemyToSpawn, float modifier) {
		for (int i = 0; i < spawnPoints.Length; i++) {
			Vector3 spawnLocation = spawnPoints [i];
			spawnLocation.y += modifier;
			GameObject spawnedEnemy = Instantiate (enemyToSpawn, spawnLocation, Quaternion.identity);
			foreach(Transform child in spawnedEnemy.transform) {
				child.gameObject.SendMessage ("SetWaitTime", 0.75f * i);
			}
		}
	}

	private IEnumerator SpawnAllSquid() {
		for (int i = 0; i < 12; i++) {
			SpawnSquid(Random.Range (-1.15f, 1.15f), Random.Range (1.35f, 1.45f));
			squidSpawned++;
            // The delay shrinks by 0.01 per squid, from 2.5 seconds for the first to 2.39 seconds
            // for the twelfth.
            yield return new WaitForSeconds (2.5f - 0.01f * i);
		}
	}

	private void SpawnSquid(float x, float y) {
		Vector2 spawnLocation = new Vector2 (x, y);
		Instantiate (squid, spawnLocation, Quaternion.identity);
	}

	private void SpawnDonuts(int count) {
		for (int i = 0; i < count; i++) {
			Vector2 spawnLocation = new Vector2 (Random.Range (-1.2f, 1.2f), Random.Range (-0.1f, 1.0f));
			Instantiate (donut, spawnLocation, Quaternion.identity);
		}
	}

	private void killAll() {
		// Sends Damage with 100 to each object tagged Enemy still in the scene, including any
		// space bugs that remain.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i < enemies.Length; i++) {
			enemies [i].SendMessage ("Damage", 100);
		}
	}
}
