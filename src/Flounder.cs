/*
 * The Flounder enemy sinks to a random height and, while alive and unpaused, also traces a small
 * loop each frame. Damage flashes the sprite until health reaches zero. Then the collider turns
 * off and the death animation plays. Score and a possible weapon pickup are awarded, and the
 * object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class Flounder : Enemy {
    public float score;
    public float fallSpeed = -0.5f;

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private AudioSource hit;
    private GameObject camera;
    
    private float circleX;
    private float circleY;

    public Flounder() {
        health = 10;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        // Per-instance loop size; these small offsets are scaled by cos and sin of 2·time and
        // applied every frame, so the Flounder moves around an ellipse.
        circleX = Random.Range(-0.002f, -0.0027f);
        circleY = Random.Range(-0.005f, -0.0057f);

        StartCoroutine("DriftDown");
    }

    private void Update() {
        if (!isDead && !GameIsPaused()) CircleMovement();
    }

    private void CircleMovement() {
        transform.Translate(new Vector3(circleX * Mathf.Cos(2.0f * Time.time),
            circleY * Mathf.Sin(2.0f * Time.time), 0f));
    }

    private IEnumerator DriftDown() {
        var randomY = UnityEngine.Random.Range(0.3f, 0.8f);
        // fallSpeed is negative, so each 0.015 s step moves the fish down until it reaches
        // randomY; if it spawns at or below that height the loop never runs.
        while (gameObject.transform.position.y > randomY) {
            transform.Translate(new Vector3(0f, fallSpeed, 0f));
            yield return new WaitForSeconds(0.015f);
        }
    }

    public override void Damage(float damage) {
        health -= damage;
        // The isDead check makes the death sequence run once; any hit that does not kill,
        // including hits landing after death, just flashes.
        if (health <= 0f && !isDead) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            hit.Play();
            camera.SendMessage("BeginShortShake", 0.003f);
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        for (var i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die() {
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        // The 0.417 s delay leaves time for the death animation before the object is removed.
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
