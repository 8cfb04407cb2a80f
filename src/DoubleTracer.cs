/*
 * Projectile that damages a Player- or Ally-tagged object it hits and then vanishes; it also
 * removes itself deathTime seconds after spawning.
 */
using System.Collections;
using UnityEngine;

public class DoubleTracer : MonoBehaviour {

    private bool isDead = false;
    private CircleCollider2D circle;
    public float deathTime;
    public ParticleSystem particles;
    public SpriteRenderer spriteRenderer;

    private void Start() {
        circle = GetComponent<CircleCollider2D>();
        StartCoroutine(DestroyDoubleTracer(deathTime));
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            // Damage is sent without an argument.
            collision.gameObject.SendMessage("Damage");
        }

        // Any collision ends the projectile, not just hits on targets.
        circle.enabled = false;

        isDead = true;
        StartCoroutine(DestroyDoubleTracer());
    }

    IEnumerator DestroyDoubleTracer(float waitTime = 0) {
        yield return new WaitForSeconds(waitTime);
        circle.enabled = false;
        spriteRenderer.enabled = false;
        if (particles != null) {
            if (particles.isPlaying) {
                particles.Stop();
            }
            // Waits for the trail particles to finish before destroying, so they do not vanish
            // mid-flight.
            yield return new WaitUntil(() => !particles.IsAlive());
        }
        Destroy(gameObject);
    }
}
