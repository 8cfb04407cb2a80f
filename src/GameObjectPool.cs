using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns prefabs under itself and keeps track of them, so a boss can command the whole group.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private List<GameObject> pool = new List<GameObject>();

    /// <summary>
    /// Spawns count objects, each a random prefab of the list at a random spawn point, and returns
    /// them.
    /// </summary>
    public List<GameObject> SpawnPrefabs(int count, List<GameObject> prefabs, List<Vector3> spawnPoints)
    {
        List<GameObject> spawned = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject prefab = prefabs[Random.Range(0, prefabs.Count)];
            Vector3 spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
            spawned.Add(Instantiate(prefab, spawnPoint, Quaternion.identity, transform));
        }
        pool.AddRange(spawned);
        return spawned;
    }

    /// <summary>
    /// Every pooled object that still exists.
    /// </summary>
    public List<GameObject> GetAllObjectsInPool()
    {
        pool.RemoveAll(pooled => pooled == null);
        return new List<GameObject>(pool);
    }
}
