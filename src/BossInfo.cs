/*
 * Data record for one boss: its name, prefab, spawn position, an optional music source and a
 * spawned flag. Everything except spawned is read through getters only, so after construction only
 * that flag can change.
 */
using UnityEngine;

public class BossInfo {
    private string name;
    public bool spawned { get; set; }
    private GameObject bossToSpawn;
    private Vector3 spawnPoint;
    private AudioSource songToPlay;

    public BossInfo() {
    }

    /// <summary>
    /// Both named constructors start with spawned false; this one leaves songToPlay null.
    /// </summary>
    public BossInfo(string name, GameObject bossToSpawn, Vector3 spawnPoint) {
        this.name = name;
        this.bossToSpawn = bossToSpawn;
        this.spawnPoint = spawnPoint;
        this.spawned = false;
    }

    public BossInfo(string name, GameObject bossToSpawn, Vector3 spawnPoint, AudioSource songToPlay) {
        this.name = name;
        this.bossToSpawn = bossToSpawn;
        this.spawnPoint = spawnPoint;
        this.songToPlay = songToPlay;
        this.spawned = false;
    }

    public string GetName() {
        return name;
    }

    public GameObject GetBossToSpawn() {
        return bossToSpawn;
    }

    public Vector3 GetSpawnPoint() {
        return spawnPoint;
    }

    public AudioSource GetSongToPlay() {
        return songToPlay;
    }
}
