/*
 * Picks one of the listed background prefabs at random on Start and spawns it. It then hands the
 * spawned background the planet and debris spawners found on this same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    private DebrisSpawner debrisSpawner;
    private PlanetSpawner planetSpawner;
    private ScrollingBackground currentBackground;
    public List<GameObject> scrollingBackgrounds = new List<GameObject>();


    // Start is called before the first frame update
    void Start()
    {
        debrisSpawner = GetComponent<DebrisSpawner>();
        planetSpawner = GetComponent<PlanetSpawner>();
        // The integer Random.Range excludes its upper bound, so every index from 0 to Count-1 can
        // be chosen. An empty list cannot be indexed.
        currentBackground = Instantiate(scrollingBackgrounds[Random.Range(0, scrollingBackgrounds.Count)]).GetComponent<ScrollingBackground>();
        currentBackground.InitializePlanets(planetSpawner, debrisSpawner);
    }
}
