/*
 * Plays the background particle systems one at a time, for 15 seconds each, looping through the
 * list until StopGeneratingParticles clears the flag and stops the system currently playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PsychedelicManager : MonoBehaviour
{
    public List<ParticleSystem> particleSystems;
    private int currentParticle = 0;
    private bool isGeneratingParticles = true;

    void Start()
    {
        StartCoroutine("CycleParticleBackgrounds");
    }

    private IEnumerator CycleParticleBackgrounds()
    {
        Renderer lastParticleRenderer = particleSystems[particleSystems.Count - 1].GetComponent<Renderer>();
        int lastParticleRendererSortingOrder = lastParticleRenderer.sortingOrder;
        int firstParticleRendererSortingOrder = particleSystems[0].GetComponent<Renderer>().sortingOrder;

        while (isGeneratingParticles)
        {
            for (int i = 0; i < particleSystems.Count && isGeneratingParticles; i++)
            {
                currentParticle = i;
                particleSystems[i].Play();
                yield return new WaitForSeconds(15f);
                if (i == 0)
                {
                    lastParticleRenderer.sortingOrder = lastParticleRendererSortingOrder;
                }
                particleSystems[i].Stop();
            }

            // After a full pass, the last system, whose stopped particles still linger, is drawn
            // one order below the first so the restarted first system covers it. Its order is
            // restored once the first system's 15 s turn ends.
            lastParticleRenderer.sortingOrder = firstParticleRendererSortingOrder - 1;
        }
    }

    public void StopGeneratingParticles()
    {
        isGeneratingParticles = false;
        particleSystems[currentParticle].Stop();
    }
}
