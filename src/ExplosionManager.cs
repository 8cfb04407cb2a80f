/*
 * Spawns bursts of explosion sprites around a point: each SpawnExplosion overload packs its
 * arguments into an ExplosionInfo and starts a coroutine that, per explosion, shakes the camera,
 * places a large explosion at a random spot within range, waits 0.1 to 0.5 seconds and places a
 * small one. The large sprite comes from a fixed index or at random, and both sprites take the
 * requested tint. With testExplosion set, a seven-explosion burst repeats at the origin every
 * three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one burst request; explosionToSpawn -1, set by the positional constructors, means a random
/// large explosion, while the parameterless constructor leaves it at 0, the first list entry, and
/// colour defaults to white.
/// </summary>
public class ExplosionInfo
{
    Vector3 position;
    int numberOfExplosions;
    float range;
    Color color = Color.white;
    int explosionToSpawn;

    public ExplosionInfo() { }

    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        explosionToSpawn = -1;
    }

    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range, Color color)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        this.color = color;
        explosionToSpawn = -1;
    }
    public ExplosionInfo(Vector3 position, int numberOfExplosions, float range, Color color, int explosionToSpawn)
    {
        this.position = position;
        this.numberOfExplosions = numberOfExplosions;
        this.range = range;
        this.color = color;
        this.explosionToSpawn = explosionToSpawn;
    }

    public Vector3 GetPosition()
    {
        return position;
    }

    public Vector3 GetPositionWithinRange()
    {
        // insideUnitCircle scaled by range puts each explosion within range units of the centre in
        // x and y; with 0.2 that is a 0.2-unit disc, and z is unchanged.
        return position + (Vector3) Random.insideUnitCircle * range;
    }

    public int GetNumberOfExplosions()
    {
        return numberOfExplosions;
    }

    public Color GetColor()
    {
        return color;
    }

    public int GetExplosionToSpawn()
    {
        return explosionToSpawn;
    }
}

public class ExplosionManager: MonoBehaviour
{
    public List<OneOffSprite> explosions;
    public List<OneOffSprite> smallExplosions;

    public bool testExplosion;
    public int testExplosionNumber;

    Color color;

    GameObject camera;
    ScreenShake screenShake;

    private void Start()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();

        if (testExplosion)
        {
            StartCoroutine("TestExplosions");
        }
    }

    IEnumerator TestExplosions()
    {
        yield return new WaitForSeconds(3f);
        SpawnExplosion(Vector3.zero, 7, 0.2f, Color.white, testExplosionNumber);
        // Restarts itself after every burst, so the test loop has no end of its own.
        StartCoroutine("TestExplosions");
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range);
        // The string form of StartCoroutine hands the info over as the coroutine's single
        // argument.
        StartCoroutine("SpawnExplosions", explosionInfo);
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range, Color color)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range, color);
        StartCoroutine("SpawnExplosions", explosionInfo);
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range, Color color, int explosionToSpawn)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range, color, explosionToSpawn);
        StartCoroutine("SpawnExplosions", explosionInfo);
    }
    IEnumerator SpawnExplosions(ExplosionInfo explosionInfo)
    {
        for (int i = 0; i < explosionInfo.GetNumberOfExplosions(); i++)
        {
            // -1 picks a random index from 0 to Count - 1, as the int overload excludes the upper
            // bound.
            int explosionIndex = (explosionInfo.GetExplosionToSpawn()) != -1 ? explosionInfo.GetExplosionToSpawn() : Random.Range(0, explosions.Count);
            // One shake per large explosion, so a burst of 7 shakes seven times.
            screenShake.TriggerShake(0.2f, 0.012f);
            OneOffSprite explosionOne = Instantiate(explosions[explosionIndex], explosionInfo.GetPositionWithinRange(), Quaternion.identity);
            explosionOne.SetColor(explosionInfo.GetColor());
            yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            OneOffSprite explosionTwo = Instantiate(smallExplosions[Random.Range(0, smallExplosions.Count)], explosionInfo.GetPositionWithinRange(), Quaternion.identity);
            explosionTwo.SetColor(explosionInfo.GetColor());
        }
    }
}
