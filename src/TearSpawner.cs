/*
 * Spawns one tearDrop at its own position .583 s after starting and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TearSpawner : MonoBehaviour
{
    public GameObject tearDrop;

    private void Start()
    {
        StartCoroutine("SpawnTear");
    }

    private IEnumerator SpawnTear()
    {
        yield return new WaitForSeconds(.583f);
        Instantiate(tearDrop, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
