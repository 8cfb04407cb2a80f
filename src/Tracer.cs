/*
 * A projectile that pauses for one second, then receives a single push toward the player's
 * position at that moment, or toward (0, -1.5) when there is no player. If enabled, it also leaves
 * tinted after-spread decals every 0.05 seconds. Any collision destroys it, sending Damage to a
 * Player or Ally it hits. Otherwise, after deathTime seconds it stops its particles, hides, and is
 * destroyed 2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tracer : MonoBehaviour
{
    public GameObject afterSpread;
    public Color afterSpreadColor;
    public float speed = 1f;
    public float deathTime = 10f;
    public bool useAfterSpread = true;

    private Rigidbody2D rb;
    private GameObject player;
    private bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
        StartCoroutine("Fire");
        StartCoroutine("Die");
    }

    IEnumerator Fire()
    {
        yield return new WaitForSeconds(1f);
        if (useAfterSpread && afterSpread)
        {
            StartCoroutine("SpawnAfterSpread");
        }
        if (player)
        {
            // A single AddForce with a normalized direction, so speed alone sets the push
            // strength. The tracer does not steer afterward.
            rb.AddForce((player.transform.position - transform.position).normalized * speed);
        }
        else // if no player, then the tracer ends up going where the player normally is.
        {
            rb.AddForce((new Vector3(0f, -1.5f, 0f) - transform.position).normalized * speed);
        }
    }

    // spawns the decals that appear behind the tracer
    IEnumerator SpawnAfterSpread()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(0.05f);
            GameObject afterSpreadObj = Instantiate(afterSpread, transform.position - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), 0), Quaternion.identity);
            // Each decal needs an AfterSpread component, which receives the tint.
            afterSpreadObj.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }
    }

    // if blocked by a rock
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        // Setting isDead ends the decal loop.
        isDead = true;
        Destroy(gameObject);
    }

    // kills itself after 10 seconds
    IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        isDead = true;
        // Stopping the ParticleSystem halts emission but lets existing particles play out during
        // the 2-second wait before destruction.
        GetComponentInChildren<ParticleSystem>().Stop();
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
