/*
 * An enemy spore that spawns a pollen puff where it starts, drifts sideways on a cosine while not
 * dead or paused, and leaves random trail prefabs at random intervals. Init gives it one push in a
 * named direction. Any Damage, any collision or 5 s of life destroys it, and a Player or Ally it
 * hits receives Damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spore : Enemy
{
    public GameObject pollenPuff;

    public GameObject spread;
    public GameObject[] trails;

    private Rigidbody2D rb;
    public float force = 5f;
    private float cosineSpeed = 0.002f;
    private float cosineRange = 2f;

    public Spore()
    {
        isDead = false;
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Instantiate(pollenPuff, transform.position, Quaternion.identity);
        StartCoroutine("PollenTrail");
        StartCoroutine("SporeDeath");
    }

    private void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            CosineMovement();
        }
    }

    private void CosineMovement()
    {
        // It moves 0.002·cos(t/2) each frame, so the drift swings left and right with a period of
        // about 12.6 s of Time.time.
        transform.Translate(cosineSpeed * Mathf.Cos(cosineRange * (Time.time / 4)), 0, 0);
    }

    public void Init(string direction)
    {
        // rb is fetched here as well because Init can run right after Instantiate, before Start
        // has set it.
        rb = GetComponent<Rigidbody2D>();

        switch (direction)
        {
            case "r":
                rb.AddForce((transform.right + transform.up) * force);
                break;

            case "ur":
                // Smaller fractions of right aim closer to straight up: with force 5, "ur" adds
                // (2.5, 5) along the local right and up axes, and an unmatched code adds no force.
                rb.AddForce((transform.right / 2 + transform.up) * force);
                break;

            case "l":
                rb.AddForce((-transform.right + transform.up) * force);
                break;

            case "ul":
                rb.AddForce((-transform.right / 2 + transform.up) * force);
                break;

            case "uur":
                rb.AddForce((transform.right / 4 + transform.up) * force);
                break;

            case "uul":
                rb.AddForce((-transform.right / 4 + transform.up) * force);
                break;

            default:
                break;
        }
    }

    private IEnumerator SporeDeath()
    {
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }

    private IEnumerator PollenTrail()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(.15f, .35f));
            // The int form of Random.Range excludes its upper bound, so every trails index can be
            // chosen.
            GameObject trail = Instantiate(trails[Random.Range(0, trails.Length)], transform.position + new Vector3(.005f, -.005f, 0), Quaternion.identity);
            trail.layer = 0;    // Put it on the default layer so that it's visible while the enemy isn't
        }
    }

    public override void Damage(float damage)
    {
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }

        Destroy(gameObject);
    }
}
