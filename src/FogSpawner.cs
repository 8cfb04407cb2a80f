/*
 * Stops the particle emitter on request and destroys its object 25 seconds later, so particles
 * already emitted can play out.
 */
using System.Collections;
using UnityEngine;

public class FogSpawner : MonoBehaviour
{
    public void StopSpawningFog()
    {
        ParticleSystem particles = GetComponent<ParticleSystem>();
        particles.Stop();
        StartCoroutine("Destroy");
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(25f);
        Destroy(gameObject);
    }
}
