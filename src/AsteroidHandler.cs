using System.Collections;
using UnityEngine;

/// <summary>
/// An asteroid field: asteroids fall from above the screen for a while, then the handler removes
/// itself (what waits on the field, such as a slime capsule, carries on once it is gone).
/// </summary>
public class AsteroidHandler : MonoBehaviour
{
    public GameObject[] asteroids;
    public float duration = 15f;
    public float minSpawnWait = 0.3f;
    public float maxSpawnWait = 0.8f;
    public float spawnHeight = 1.6f;
    public float spawnWidth = 2.2f;

    private void Start()
    {
        StartCoroutine("SpawnAsteroids");
    }

    private IEnumerator SpawnAsteroids()
    {
        float endTime = Time.time + duration;
        while (Time.time < endTime)
        {
            Instantiate(asteroids[Random.Range(0, asteroids.Length)], new Vector3(Random.Range(-spawnWidth, spawnWidth), spawnHeight, 0f), Quaternion.identity);
            yield return new WaitForSeconds(Random.Range(minSpawnWait, maxSpawnWait));
        }
        Destroy(gameObject);
    }
}
