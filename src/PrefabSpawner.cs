/*
 * Spawns copies of one prefab on a timer after an initial delay. It either spawns at its own
 * position a fixed number of times, or once at each listed spawn point in order. Start chooses the
 * mode once, based on whether the spawn point list has entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
    [Tooltip("The number of seconds the game will wait before it starts spawning objects.")]
    public float timeToWaitBeforeSpawning;

    [Tooltip("Spawn Points must be empty (0) for this variable to work.")]
    public int numberOfObjectsToSpawn;

    [Tooltip("This is the time that the game will wait between each spawn.")]
    public float timeBetweenSpawns;

    [Tooltip("This is the object that will spawned.")]
    public GameObject objectToSpawn;

    [Tooltip("If Spawn Points is populated, Number Of Objects To Spawn will be ignored.")]
    public List<Vector3> spawnPoints;

    void Start()
    {
        // The mode is decided only here at start.
        if (spawnPoints.Count > 0)
        {
            StartCoroutine(SpawnObjectsWithSpawnPoints());
        }
        else
        {
            StartCoroutine(SpawnObjects());
        }
    }

    System.Collections.IEnumerator SpawnObjects()
    {
        yield return new WaitForSeconds(timeToWaitBeforeSpawning);
        int spawned = 0;
        // A count of zero or less spawns nothing. The wait follows each spawn, so with a count of
        // 3, a 1-second initial delay and 2 seconds between spawns, objects appear at 1, 3 and 5
        // seconds.
        while (spawned < numberOfObjectsToSpawn)
        {
            Instantiate(objectToSpawn, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(timeBetweenSpawns);
            spawned++;
        }
    }

    System.Collections.IEnumerator SpawnObjectsWithSpawnPoints()
    {
        yield return new WaitForSeconds(timeToWaitBeforeSpawning);
        int spawned = 0;
        // The list count is read on every pass, and points are used in list order.
        while (spawned < spawnPoints.Count)
        {
            Instantiate(objectToSpawn, spawnPoints[spawned], Quaternion.identity);
            yield return new WaitForSeconds(timeBetweenSpawns);
            spawned++;
        }
    }
}
