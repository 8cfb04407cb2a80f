/*
 * Spawns each boss phase at the world origin as a child of this object: the first on Start, the
 * second on request.
 */
using UnityEngine;

public class BullFrogManager : MonoBehaviour {
    public GameObject bullfrogPhase1;
    public GameObject bullfrogPhase2;

    void Start() {
        var phase1 = Instantiate(bullfrogPhase1, new Vector3(0, 0, 0), Quaternion.identity);
        phase1.gameObject.transform.parent = gameObject.transform;
    }

    public void SpawnNextPhase() {
        BullFrogPhase2 bullfrogExists = FindObjectOfType<BullFrogPhase2>();

        // Repeated calls create at most one second-phase instance.
        if (bullfrogExists == null) {
            var phase2 = Instantiate(bullfrogPhase2, new Vector3(0, 0, 0), Quaternion.identity);
            phase2.gameObject.transform.parent = gameObject.transform;
        }
    }
}
