using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Between waves, sometimes brings one of its encounters: a warning, then the encounter itself.
/// </summary>
public class RandomEncounterManager : MonoBehaviour
{
    public List<GameObject> encounters = new List<GameObject>();
    [Range(0f, 100f)]
    public float encounterChance = 20f;
    public AudioSource warningSound;

    private BossWarning bossWarning;

    private void Start()
    {
        bossWarning = FindObjectOfType<BossWarning>();
    }

    /// <summary>
    /// The index of the encounter to play this time, or -1 for none. encounterChance is a
    /// percentage.
    /// </summary>
    public int PlayRandomEncounter()
    {
        if (encounters.Count == 0 || Random.Range(1f, 100f) > encounterChance)
        {
            return -1;
        }
        return Random.Range(0, encounters.Count);
    }

    public void PlayWarning()
    {
        if (warningSound)
        {
            warningSound.Play();
        }
        if (bossWarning)
        {
            bossWarning.StartBossWarning();
        }
    }

    public GameObject GetEncounter(int index)
    {
        return Instantiate(encounters[index]);
    }
}
