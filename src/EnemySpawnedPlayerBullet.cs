using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A player-style bullet created by an enemy. It damages enemies and shields, and gets a random
/// death animation.
/// </summary>
public class EnemySpawnedPlayerBullet : Laser
{
    public Color bulletColor;

    private static readonly List<string> validTags = new List<string>()
    {
        "Enemy",
        "Shield",
        "Enemy (Immune to Splash Damage)"
    };
    // Start is called before the first frame update
    void Start()
    {
        // Assign components
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();

        // Change colors
        sr.color = bulletColor;

        // Start routine
        StartCoroutine("LaserDie");
    }

    // Overridden from Laser
    // Enemies should not be set to fire on enemies, and it doesn't currently happen yet anyhow
    override public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only solid colliders stop the bullet; triggers pass through.
        if (!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                collision.gameObject.SendMessage("Damage", damage);
            }

            // Marked dead before the death routine starts, so code that checks isDead sees the
            // bullet as spent.
            isDead = true;
            StartCoroutine("Death");
        }
    }

    IEnumerator LaserDie()
    {
        yield return new WaitForSeconds(deathTime);
        // When the timer runs out, the same death effect plays as on impact.
        StartCoroutine("Death");
    }

    // Customize death for player bullets
    IEnumerator Death()
    {
        // Flip laser randomly for special effects each time
        if (Random.Range(0, 2) == 1)
        {
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }

        // Activate random death  animation
        animator.SetBool("isDead" + Random.Range(1, 4).ToString(), true);

        // Flip for variety
        sr.flipY = Random.Range(0, 2) == 0 ? false : true;

        circle.enabled = false;

        // Stop motion
        rb.velocity = Vector3.zero;

        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}
