/*
 * Turns toward the Player when it starts, tilted 32 degrees off the direct heading. After 7 s it
 * spawns redCoverExplosion at its position and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwirlingVortex : MonoBehaviour
{
    public GameObject redCoverExplosion;
    private SpriteRenderer sr;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        Vector3 target = GameObject.FindObjectOfType<Player>().gameObject.transform.position;
        float offsetZRot = -32.0f;
        transform.LookAt2D(target);

        // The sign flips when the Player is on the left, mirroring the tilt: -32 degrees for a
        // target on the right, +32 for one on the left.
        if (target.x < transform.position.x)
        {
            offsetZRot = -offsetZRot;
        }

        // Keeps the LookAt2D heading in degrees and adds the offset to it.
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, transform.eulerAngles.z + offsetZRot);

        StartCoroutine("Die");
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(7);
        Instantiate(redCoverExplosion, transform.position, Quaternion.identity);
        sr.enabled = false;
        Destroy(gameObject);
    }
}
