/*
 * A projectile that damages objects tagged Player, Ally or optionalTag on its first contact. On
 * any contact, or after deathTime when useDeathTime is set, it hides itself, waits for its child
 * particles to die out, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThinBullet : MonoBehaviour {
    public float deathTime = 10;

    public bool useDeathTime;

    // Enable this to allow something other than the Player or Ally
    // tags to interact with this.
    public string optionalTag;

    private bool isDead;

    private SpriteRenderer spriteRenderer;

    private ParticleSystem particles;

    private BoxCollider2D box;

    private static readonly List<string> validTags
        = new() { "Player", "Ally" };

    private void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        particles = GetComponentInChildren<ParticleSystem>();
        box = GetComponent<BoxCollider2D>();
        if (useDeathTime) {
            StartCoroutine(DestroyThinBullet(deathTime));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        // Only the first contact counts; later ones come before the collider is off.
        if (isDead) {
            return;
        }
        if (validTags.Contains(collision.gameObject.tag) || (
            optionalTag.Length > 0
            && collision.gameObject.tag == optionalTag
        )) {
            collision.gameObject.SendMessage("Damage");
        }
        // Set on every first contact, whatever was hit, so the bullet also ends on objects it does
        // not damage.
        isDead = true;
        StartCoroutine(DestroyThinBullet());
    }

    private IEnumerator StopParticles() {
        if (particles != null) {
            if (particles.isPlaying) {
                particles.Stop();
            }
            yield return new WaitUntil(() => !particles.IsAlive());
        }
    }

    /// <summary>
    /// Sprite and collider go off at once, so the bullet looks gone and stops colliding while its
    /// particles finish. With no particle child, StopParticles ends immediately.
    /// </summary>
    private IEnumerator DestroyThinBullet(float waitTime = 0) {
        yield return new WaitForSeconds(waitTime);
        spriteRenderer.enabled = false;
        box.enabled = false;
        yield return new WaitForAll(
            new[] {
                StopParticles()
            }
        );
        Destroy(gameObject);
    }
}
