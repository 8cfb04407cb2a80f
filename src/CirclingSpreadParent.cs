using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves toward the player and keeps every child CirclingSpread orbiting its position.
/// </summary>
public class CirclingSpreadParent : MonoBehaviour
{
    private CirclingSpread[] spreads;   //Does not include the parent (self)
    private GameObject player;
    private Rigidbody2D rb;
    public float speed = 5f;
    public float deathTime = 10f;
    private float distance = .1f;

    /// <summary>
    /// Must run before Start to take effect, since Start hands distance to the children.
    /// </summary>
    public void Init(float dis)
    {
        distance = dis;
    }

    private void Start()
    {
        player = GameObject.Find("Player");
        // Children found at start are cached; when a child is destroyed its entry remains in the
        // array.
        spreads = GetComponentsInChildren<CirclingSpread>();
        rb = GetComponent<Rigidbody2D>();

        if (player)
        {
            // One impulse toward where the player was at spawn; without a Player object the group
            // does not move.
            rb.AddForce((player.transform.position - transform.position).normalized * speed);
        }

        int i = 0;
        foreach (CirclingSpread spread in spreads)
        {
            spread.SetDistance(distance);
            // Spread evenly around the orbit by i, so the bullets do not all start at angle 0.
            spread.SetOriginAngle(i * 2f * Mathf.PI / spreads.Length);

            ++i;
        }

        StartCoroutine("Die");
    }

    private void Update()
    {
        //Send updated parent's transform info
        foreach (CirclingSpread spread in spreads)
        {
            spread.UpdateTarget(transform.position);
        }
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        // Destroying the parent also removes any children still orbiting.
        Destroy(gameObject);
    }
}
