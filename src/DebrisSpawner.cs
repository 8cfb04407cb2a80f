/*
 * Once started, spawns a random debris prefab near the top of the play area every frequency
 * seconds, without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebrisSpawner : MonoBehaviour
{
    public GameObject[] debris;
    public float frequency = 3.0f;

    public void StartSpawningDebris()
    {
        // Each call starts another independent loop, so calling this twice doubles the spawn rate.
        StartCoroutine("SpawnDebris");
    }

    IEnumerator SpawnDebris()
    {
        while (true)
        {
            // The wait comes before the spawn, so the first debris appears only after one full
            // interval. frequency is read again on every pass, so SetFrequency changes the next
            // wait.
            yield return new WaitForSeconds(frequency);
            Instantiate(debris[Random.Range(0, debris.Length)], new Vector3(Random.Range(-2.3f, 2.3f), Random.Range(1.5f, 2.1f), 0.0f), Quaternion.identity);
        }
    }

    public void SetFrequency(float x)
    {
        frequency = x;
    }

}
