/*
 * Picks and instantiates boss prefabs tier by tier. Config sets how many easy and medium bosses
 * come first, and Start sorts the eight prefabs into tiers 0 to 2 with spawn points. GetNextBoss
 * chooses the tier from the running spawn count, then picks a random unused boss in that tier. The
 * music methods record which source is playing so the fade coroutine can find it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Boss Manager has a configuration for how many bosses of each difficulty should spawn. It picks a random unspawned boss of the current difficulty and spawns it.
public class BossManager : MonoBehaviour
{
	public GameObject buddy; //zero
	public GameObject ogre; //zero
	public GameObject vaktern; //zero
	public GameObject calamaro; //one
	public GameObject gojin; //one
	public GameObject fel; //one
	public GameObject deathComet; //two
	public GameObject theHive; //two

	public AudioSource bossMusic;
	public AudioSource shortShaftTransition;
	public AudioSource customTrack;
	public List<AudioSource> bossMusicList;

	/// <summary>
	/// Keys 0, 1 and 2 are the difficulty tiers that GetDifficulty returns. The map is filled in
	/// Start, so GetNextBoss must not run before Start.
	/// </summary>
	Dictionary<int, List<BossInfo>> bossList = new Dictionary<int, List<BossInfo>>();
	private int easyBossesToSpawn;
	private int medBossesToSpawn;
	private int hardBossesToSpawn;
	/// <summary>
	/// Counts every boss spawned, across tiers and across resets. It drives GetDifficulty and is
	/// never lowered.
	/// </summary>
	private int bossesSpawnedTotal = 0;
	private BossWarning _bossWarning;
	private AudioSource currentBossTrack;

	/// <summary>
	/// Any count left unset stays 0. If all counts are 0, GetDifficulty returns tier 2 from the
	/// very first boss.
	/// </summary>
	public void Config(BossConfig bossConfig)
	{
		easyBossesToSpawn = bossConfig.easyBossesToSpawn;
		medBossesToSpawn = bossConfig.medBossesToSpawn;
		hardBossesToSpawn = bossConfig.hardBossesToSpawn;
	}

    private void Start()
    {
		_bossWarning = this.GetComponentInChildren<BossWarning>();
		var easyBosses = new List<BossInfo>();
		var medBosses = new List<BossInfo>();
		var hardBosses = new List<BossInfo>();
		easyBosses.Add(new BossInfo("buddy", buddy, new Vector3(0, 0, 0)));
		easyBosses.Add(new BossInfo("ogre", ogre, new Vector3(0, 0.75f, 0)));
		easyBosses.Add(new BossInfo("vaktern", vaktern, new Vector3(0, 0, 0)));
		medBosses.Add(new BossInfo("calamaro", calamaro, new Vector3(0, 1.8f, 0)));
		medBosses.Add(new BossInfo("gojin", gojin, new Vector3(0, 0.6f, 0)));
		medBosses.Add(new BossInfo("fel", fel, new Vector3(0, 0.45f, 0)));
		hardBosses.Add(new BossInfo("deathComet", deathComet, new Vector3(0, 0, 0)));
		hardBosses.Add(new BossInfo("theHive", theHive, new Vector3(0, 2.5f, 0)));
		bossList.Add(0, easyBosses);
		bossList.Add(1, medBosses);
		bossList.Add(2, hardBosses);
	}

	public void PlayBossTransition()
	{
		_bossWarning.StartBossWarning();
		shortShaftTransition.Play();
	}
	public void PlayBossMusic()
	{
		bossMusic.loop = true;
		bossMusic.volume = 0.25f;
		bossMusic.Play();
		currentBossTrack = bossMusic;
	}

	public void PlayBossMusic(AudioClip audioClip, float volume = 0.25f)
    {
		customTrack.clip = audioClip;
		customTrack.loop = true;
		customTrack.volume = volume;
		customTrack.Play();
		currentBossTrack = customTrack;
	}

	public void StartFadeOutBossMusic()
    {
		StartCoroutine("FadeOutBossMusic");
	}

	IEnumerator FadeOutBossMusic()
	{
		// Volume goes from 0.1 × 2.5 = 0.25 down to about 0 in roughly 126 steps. The 0.0025 s
		// wait is shorter than a frame, so each step lasts about one frame.
		for (float i = 2.5f; i >= 0; i -= 0.02f)
		{
			currentBossTrack.volume = 0.1f * i;
			yield return new WaitForSeconds(0.0025f);
		}
		currentBossTrack.Stop();
		yield break;
	}

	public GameObject GetNextBoss()
	{
		var difficulty = GetDifficulty();
		var bossListForDifficulty = GetListOfUnspawnedBosses(difficulty);
		// Once every boss of the tier has spawned, its flags are cleared so the tier repeats
		// instead of yielding an empty list.
		if (bossListForDifficulty.Count <= 0)
		{
			ResetBossesSpawned(difficulty);
			bossListForDifficulty = GetListOfUnspawnedBosses(difficulty);
		}
		return GetNextBoss(bossListForDifficulty);
	}

	private int GetDifficulty()
	{
		// Example with easy 2 and medium 1: totals 0 and 1 give tier 0. Total 2 gives 2−2=0<1, so
		// tier 1. Total 3 or more gives tier 2 for good.
		if (bossesSpawnedTotal < easyBossesToSpawn)
		{
			return 0;
		}
		else if ((bossesSpawnedTotal-easyBossesToSpawn) < medBossesToSpawn)
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}

	private List<BossInfo> GetListOfUnspawnedBosses(int difficulty)
	{
		return bossList[difficulty].FindAll(bossInfo => bossInfo.spawned == false);
	}

	private void ResetBossesSpawned(int difficulty)
	{
		bossList[difficulty].ForEach(boss => boss.spawned = false);
	}

	private GameObject GetNextBoss(List<BossInfo> bossesToPickFrom)
	{
		// The int overload excludes the upper bound, so index falls in 0 to Count−1.
		int index = UnityEngine.Random.Range(0, bossesToPickFrom.Count);
		var bossToSpawn = SpawnBoss(bossesToPickFrom[index].GetBossToSpawn(), bossesToPickFrom[index].GetSpawnPoint());
		bossesToPickFrom[index].spawned = true;
		bossesSpawnedTotal++;
		return bossToSpawn;
	}
	private GameObject SpawnBoss(GameObject boss, Vector3 spawnPoint)
	{
		return Instantiate(boss, spawnPoint, Quaternion.identity);
	}
}
