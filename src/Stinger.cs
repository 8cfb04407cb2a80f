/*
 * Projectile that travels until it reaches height destroyAtY or hits something. Reaching the
 * height lets its particles finish and its death shot complete before it is destroyed. A collision
 * damages a Player or Ally target, hides the projectile at once and removes it after the particles
 * end.
 */
using System.Collections;
using UnityEngine;

public class Stinger : MonoBehaviour {

    private bool isDead = false;
    private SpriteRenderer spriteRenderer;
    private ParticleSystem particles;
    private CircleCollider2D circle;

    public UbhShotCtrl fireOnDeath;
    public float deathTime = 10;
    public float destroyAtY = -1.25f;

    private void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        circle = GetComponent<CircleCollider2D>();
        StartCoroutine(DestroyStingerAtY(destroyAtY));
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage("Damage");
        }

        isDead = true;
        StartCoroutine(DestroyStinger());
    }

    IEnumerator StopParticles() {
        if (particles != null) {
            if (particles.isPlaying) {
                particles.Stop();
            }
            yield return new WaitUntil(() => !particles.IsAlive());
        }
    }

    IEnumerator FireBulletsOnDeath() {
        if (fireOnDeath != null) {
            fireOnDeath.StartShotRoutine();
            // Holds until the shot controller reports it has stopped firing.
            yield return new WaitUntil(() => !fireOnDeath.shooting);
        }
        yield return null;
    }

    IEnumerator DestroyStingerAtY(float y) {
        // Compares the position with the same point moved to height y, so this is the vertical gap
        // when z is 0, and being within 0.2 units counts as arrived; isDead also ends the wait.
        yield return new WaitUntil(() => isDead || BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, new Vector3(transform.position.x, y, 0)) <= .2f);
        yield return new WaitForAll(new IEnumerator[] { StopParticles(), FireBulletsOnDeath() });
        Destroy(gameObject);
    }

    IEnumerator DestroyStinger(float waitTime = 0) {
        // Hidden and non-colliding immediately, so it cannot hit again while its particles finish.
        spriteRenderer.enabled = false;
        circle.enabled = false;
        yield return new WaitForAll(new IEnumerator[] { StopParticles() });
        Destroy(gameObject);
    }
}
