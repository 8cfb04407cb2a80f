/*
 * A short-lived projectile pushed along its right vector that damages tagged enemies it touches,
 * then plays a hit animation and removes itself. Start schedules DroneBeamDie as a lifetime limit.
 * The first contact with a non-trigger collider cancels that timer and runs Death instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DroneBeam : MonoBehaviour
{
    SpriteRenderer sr;
    Rigidbody2D rb;
    Animator animator;
    CircleCollider2D circle;

    AudioSource[] sounds;

    public float speed = 2.5f;
    public float damage = 2f;

    private static readonly List<string> validTags = new List<string>()
    {
        "Enemy",
        "Shield",
        "Enemy (Immune to Splash Damage)"
    };

    public float deathTime = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        circle = GetComponent<CircleCollider2D>();

        sounds = GetComponents<AudioSource>(); // 0: Quick hit, 1: Beam

        StartCoroutine("DroneBeamDie");
    }

    public void Init(Vector3 direction)
    {
        // The Rigidbody2D is fetched here as well, so Init works even when it is called before
        // Start has run.
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * speed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger colliders are ignored. Any solid collider, tagged or not, ends the beam.
        if (!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                collision.gameObject.SendMessage("Damage", 1f);
            }

            // Stopping the lifetime timer keeps it from destroying the object partway through the
            // 0.333 s hit animation.
            StopCoroutine("DroneBeamDie");
            StartCoroutine("Death");
        }
    }

    IEnumerator DroneBeamDie()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(this.gameObject);
    }

    IEnumerator Death()
    {
        sounds[0].Play();
        animator.SetBool("isDead", true);
        circle.enabled = false;

        // Stop motion
        rb.velocity = Vector3.zero;

        yield return new WaitForSeconds(0.333f);
        Destroy(gameObject);
    }
}
