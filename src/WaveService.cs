using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts waves of one difficulty: each call spawns a random wave prefab (a layer of enemies). A
/// layer is completed once all its enemies are gone; the service counts completed layers, and is
/// done once the latest layer is, until its status is reset.
/// </summary>
public class WaveService : MonoBehaviour
{
    public List<GameObject> waves = new List<GameObject>();

    private List<GameObject> activeLayers = new List<GameObject>();
    private GameObject latestLayer;
    private int layersCompleted;
    private bool isDone;

    public void StartRandomNextWave()
    {
        latestLayer = Instantiate(waves[Random.Range(0, waves.Count)]);
        activeLayers.Add(latestLayer);
        isDone = false;
    }

    private void Update()
    {
        foreach (GameObject layer in activeLayers.ToArray())
        {
            // A destroyed layer tests false, and a layer whose enemies are all gone is an empty
            // parent.
            if (!layer || layer.transform.childCount == 0)
            {
                activeLayers.Remove(layer);
                layersCompleted++;
                if (layer == latestLayer)
                {
                    isDone = true;
                }
                if (layer)
                {
                    Destroy(layer);
                }
            }
        }
    }

    public bool GetIsDone()
    {
        return isDone;
    }

    public int GetLayersCompleted()
    {
        return layersCompleted;
    }

    public void ResetWaveStatus()
    {
        layersCompleted = 0;
        isDone = false;
    }
}
