/*
 * Spawns one copy of the deathComet prefab at a fixed position on start.
 */
using UnityEngine;

public class DeathCometManager : MonoBehaviour
{
    public GameObject deathComet;

    private void Start()
    {
        Instantiate(deathComet, new Vector3(1.889f, 1.946f, 0f), Quaternion.identity);
    }
}
