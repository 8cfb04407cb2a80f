/*
 * Plays a level from timed schedules set in the inspector. Each frame it checks the time since the
 * level loaded against two lists of spawn times, one for suns and one for enemies. Each schedule
 * is kept as parallel lists that share an index. When an entry comes due, it spawns the named
 * object and removes that index from every list in its schedule.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarField : MonoBehaviour {
	/// <summary>
	/// This list is parallel to startsToSpawn, matched by index, so both lists must be the same
	/// length.
	/// </summary>
	public List<float> starSpawnTimes;
	public List<string> startsToSpawn;
	public GameObject smallSun;
	public GameObject bigSun;

	/// <summary>
	/// These three enemy lists are read at the same index, so they must be the same length and in
	/// the same order.
	/// </summary>
	public List<float> enemySpawnTimes;
	public List<string> enemiesToSpawn;
	public List<Vector2> enemySpawnLocations;
	public GameObject caterpillerLeft;
	public GameObject caterpillerRight;
	public GameObject cyclops1;
	public GameObject cyclops2;
	public GameObject cydrill;
	public GameObject cydrills;

	private float currentTime;

	// Use this for initialization
	void Start () {
		currentTime = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
		// Spawn times are compared to the time since the scene loaded, so a reload or a load
		// after a menu keeps the schedule.
		currentTime = Time.timeSinceLevelLoad;
		SpawnSuns();
		SpawnEnemies ();
	}

	private void SpawnSuns() {
		// At most one sun and one enemy spawn per frame. Several entries due at once come out on
		// successive frames.
		int starIndexToSpawn = CheckTime (starSpawnTimes);
		if (starIndexToSpawn > -1) {
			// Removing the time first does not shift startsToSpawn, so the name is still read at
			// the same index before it is removed too.
			starSpawnTimes.RemoveAt(starIndexToSpawn);
			SpawnSun (startsToSpawn [starIndexToSpawn]);
			startsToSpawn.RemoveAt(starIndexToSpawn);
		}
	}

	/// <summary>
	/// Returns the first due entry in list order, not the earliest time. For example, with times
	/// [5, 2] at time 6, index 0 spawns first. It returns -1 when nothing is due or the list is
	/// empty.
	/// </summary>
	private int CheckTime(List<float> spawnTimes) {
		for (int i = 0; i < spawnTimes.Count; i++) {
			if (spawnTimes [i] <= currentTime) {
				return i;
			}
		}
		return -1;
	}

	private void SpawnSun(string name) {
		// Any name other than "small" spawns a big sun, which sits slightly higher on screen.
		if ("small" == name) {
			Instantiate (smallSun, new Vector2 (Random.Range (-1.6f, 1.6f), Random.Range (1.45f, 1.6f)), Quaternion.identity);
		} else {
			Instantiate (bigSun, new Vector2 (Random.Range (-1.6f, 1.6f), Random.Range (1.6f, 1.7f)), Quaternion.identity);
		}
	}

	private void SpawnEnemies() {
		int enemyIndexToSpawn = CheckTime (enemySpawnTimes);
		if (enemyIndexToSpawn > -1) {
			switch (enemiesToSpawn [enemyIndexToSpawn]) {
				case "cyclops1": 
				case "cyclops2": 
					SpawnCyclops (enemiesToSpawn[enemyIndexToSpawn], enemySpawnLocations [enemyIndexToSpawn]);
					break;
				case "caterpillerLeft":
			    case "caterpillerRight":
					SpawnCaterpiller (enemiesToSpawn[enemyIndexToSpawn], enemySpawnLocations [enemyIndexToSpawn]);
					break;
				case "cydrill":
				case "cydrills":
					SpawnCydrill (enemiesToSpawn[enemyIndexToSpawn], enemySpawnLocations [enemyIndexToSpawn]);
					break;
			}
			// The entry is removed even when its name matches no case, so an unknown name is
			// dropped without spawning anything.
			EnemyListCleanUp (enemyIndexToSpawn);
		}
	}

	private void SpawnCyclops(string name, Vector2 location) {
		if (name == "cyclops1") {
			GameObject spawnedEnemy = Instantiate (cyclops1, location, Quaternion.identity);
			foreach(Transform child in spawnedEnemy.transform) {
				// Children get a wait of 0, so scheduled cyclopes act at once, unlike the
				// staggered rows in SpaceBugBattles1.
				child.gameObject.SendMessage ("SetWaitTime", 0f);
			}
		} else {
			GameObject spawnedEnemy = Instantiate (cyclops2, location, Quaternion.identity);
			foreach(Transform child in spawnedEnemy.transform) {
				child.gameObject.SendMessage ("SetWaitTime", 0f);
			}
		}
	}

	private void SpawnCaterpiller(string name, Vector2 location) {
		if (name == "caterpillerRight") {
			Instantiate (caterpillerRight, location, Quaternion.identity);
		} else {
			Instantiate (caterpillerLeft, location, Quaternion.identity);
		}
	}

	private void SpawnCydrill(string name, Vector2 location) {
		if (name == "cydrill") {
			Instantiate (cydrill, location, Quaternion.identity);
		} else {
			Instantiate (cydrills, location, Quaternion.identity);
		}
	}
	
	private void EnemyListCleanUp(int index) {
		enemySpawnTimes.RemoveAt(index);
		enemiesToSpawn.RemoveAt(index);
		enemySpawnLocations.RemoveAt(index);
	}
}
