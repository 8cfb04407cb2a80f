using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a set of sound effects for an entity and plays one of them at random.
/// </summary>
public class EntitySoundManager : MonoBehaviour
{
    public List<AudioSource> soundEffects = new List<AudioSource>();

    public void PlayRandomSoundEffect()
    {
        if (soundEffects.Count > 0)
        {
            soundEffects[Random.Range(0, soundEffects.Count)].Play();
        }
    }
}
