/*
 * A short-lived enemy that flies in a straight line along its local down axis at speed. Enough
 * damage kills it with score, pickups and a screen shake. Otherwise, after deathTime, it stops its
 * particles and is removed.
 */
using System.Collections;
using UnityEngine;

public class WorkerBee : Enemy {
    private SpriteRenderer sr;

    private Rigidbody2D rb;

    private CircleCollider2D circle;

    private Animator animator;

    private ParticleSystem particleSystem;

    private GameObject camera;

    private ScreenShake screenShake;

    public SpriteRenderer wings;

    public float speed = 5;

    public float deathTime;

    public float score;

    public WorkerBee() {
        health = 3;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        // These coroutines are started by name, so renaming DieAfterSetTime, Death or Flash breaks
        // the calls without a compile error.
        StartCoroutine("DieAfterSetTime");
        rb.velocity = -transform.up * speed;
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && !isDead) {
            isDead = true;
            StartCoroutine("Death");
        } else {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; ++i) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }
    }

    private IEnumerator Death() {
        circle.enabled = false;
        wings.enabled = false;
        particleSystem.Stop();
        animator.SetBool("isDead", true);
        rb.velocity = Vector2.zero;
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        screenShake.TriggerShake(0.3f, 0.018f);
        yield return new WaitForSeconds(.333f);
        sr.enabled = false;
        // Passing false checks only this object's own particle system, not its children.
        yield return new WaitUntil(() => !particleSystem.IsAlive(false));
        Destroy(gameObject);
    }

    /// <summary>
    /// If the bee has not been killed by deathTime, it stops its particles and is destroyed one
    /// second later, with no score or pickups. If it is already dead, Death handles the removal.
    /// </summary>
    private IEnumerator DieAfterSetTime() {
        yield return new WaitForSeconds(deathTime);
        if (!isDead) {
            particleSystem.Stop();
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
