using System.Collections;
using UnityEngine;

/// <summary>
/// An asteroid field: asteroids fall from above the screen for a while, then the handler removes
/// itself. A slime ball let out of a capsule waits for that to fight, and the field's object (the
/// encounter endless mode waits on) lasts until the ball is gone too.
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
        SlimeBall slimeBall = FindObjectOfType<SlimeBall>();
        if (slimeBall)
        {
            // The field's object goes with the ball, as its child.
            transform.SetParent(slimeBall.transform, true);
            Destroy(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
