/*
 * Sets up a background prefab. On Start it gives every scrolling layer in the fast list one random
 * speed and every layer in the slow list that speed minus difference. When BackgroundManager hands
 * it the spawners, it starts debris and planet spawning according to its flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public List<Lightspeed> fastBackgrounds = new List<Lightspeed>();
    public List<Lightspeed> slowBackgrounds = new List<Lightspeed>();

    public float minSpeed = 5.0f;
    public float maxSpeed = 9.0f;
    public float difference = 2.0f;
    public float planetFallSpeed = 0.51f;
    public bool spawnDebris = true;
    public bool spawnPlanets = true;

    private float fasterSpeed;
    private float slowerSpeed;
    private PlanetSpawner planetSpawner;
    private DebrisSpawner debrisSpawner;

    void Start()
    {
        fasterSpeed = Random.Range(minSpeed, maxSpeed);
        // Example: with defaults, a fast speed of 7 gives a slow speed of 5. The slow range runs
        // from 3 to 7.
        slowerSpeed = fasterSpeed - difference;

        fastBackgrounds.ForEach((Lightspeed background) =>
        {
            // Lightspeed applies speed only in its own Start, through AddForce. A value set here
            // takes effect only if it lands before that Start runs.
            background.speed = fasterSpeed;
        });
        slowBackgrounds.ForEach((Lightspeed background) =>
        {
            background.speed = slowerSpeed;
        });
    }

    /// <summary>
    /// Called by BackgroundManager right after instantiation, so it can run before this object's
    /// Start.
    /// </summary>
    public void InitializePlanets(PlanetSpawner planetSpawner, DebrisSpawner debrisSpawner)
    {
        this.planetSpawner = planetSpawner;
        this.debrisSpawner = debrisSpawner;
        if (spawnDebris)
        {
            this.debrisSpawner.StartSpawningDebris();
        }

        if (spawnPlanets)
        {
            // The first planet is set up with this background's fall speed before the recurring
            // spawns begin.
            planetSpawner.InitializeFirstPlanet(planetFallSpeed);
            planetSpawner.StartSpawningPlanets();
        }

    }

}
