using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns the background planets: the first at once, partway down the screen, then one every few
/// minutes above it, at depths cycling 3, 4, 5, 2.
/// </summary>
public class PlanetSpawner : MonoBehaviour
{
    public GameObject[] planets;
    public float minSpawnTime = 150f;
    public float maxSpawnTime = 225f;

    private float fallSpeed = 0.51f;
    private int[] depths = { 3, 4, 5, 2 };

    public void InitializeFirstPlanet(float fallSpeed)
    {
        this.fallSpeed = fallSpeed;
        SpawnPlanet(Random.Range(0f, 1f), 2);
    }

    public void StartSpawningPlanets()
    {
        StartCoroutine("SpawnPlanets");
    }

    private IEnumerator SpawnPlanets()
    {
        while (true)
        {
            foreach (int depth in depths)
            {
                yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));
                SpawnPlanet(Random.Range(2.6f, 2.85f), depth);
            }
        }
    }

    private void SpawnPlanet(float height, int depth)
    {
        GameObject planet = Instantiate(planets[Random.Range(0, planets.Length)], new Vector2(0f, height), Quaternion.identity);
        planet.GetComponent<Planet>().fallSpeed = fallSpeed;
        planet.SendMessage("Init", depth);
    }
}
