/*
 * Visual and audio swarm around the hive. Each call to IncreaseParticleAmmount raises the emission
 * rate of both particle systems and ramps up the buzzing. Stop silences everything and destroys
 * the object once its particles have died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiveSwarm : MonoBehaviour {
    public ParticleSystem mainHiveParticles;
    public ParticleSystem darkerHiveParticles;
    public AudioSource buzzing;

    ParticleSystem.EmissionModule mainEmissionModule;
    ParticleSystem.EmissionModule darkerEmissionModule;

    public float numberOfParticles = 5;

    public void IncreaseParticleAmmount(float n) {
        // The rate is cumulative: TheHive's calls of 20, 50 and 30 take it from 5 to 25, then 75,
        // then 105.
        numberOfParticles += n;
        StartCoroutine(IncreaseBuzing());
        mainEmissionModule.rateOverTime = numberOfParticles;
        darkerEmissionModule.rateOverTime = numberOfParticles;
    }

    public IEnumerator Stop() {
        buzzing.Stop();
        mainHiveParticles.Stop();
        darkerHiveParticles.Stop();
        yield return new WaitUntil(() => mainHiveParticles.IsAlive() == false && darkerHiveParticles.IsAlive() == false);
        Destroy(gameObject);
    }

    private void Start() {
        // EmissionModule is a struct view of its particle system, so writing rateOverTime through
        // these cached copies changes the systems themselves.
        mainEmissionModule = mainHiveParticles.emission;
        darkerEmissionModule = darkerHiveParticles.emission;
    }

    IEnumerator IncreaseBuzing() {
        for (int i = 0; i < 5; i++) {
            // Adds 0, 0.02, 0.04, 0.06 and 0.08, which is +0.2 volume per call spread over about a
            // second.
            buzzing.volume += (.02f * i);
            yield return new WaitForSeconds(.2f);
        }
    }
}
