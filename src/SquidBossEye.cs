/*
 * Drives a boss eye whose look and visibility are set from outside. Callers fade it in or out and
 * toggle its closed and rolling animation states. Meanwhile it blinks once and glances in a random
 * direction in a repeating loop. Its collider starts disabled. Damage flashes the sprite, and at
 * zero health it plays the death animation and is destroyed without drops or score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidBossEye : Enemy {

    public bool spins = false;

    public float rotateSpeed = 0.5f;
    public float radius = 0.4f;
    public float score = 0f;

    float speed = 0.001f;
    float range = 6f;

    float angle;
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    private Vector3 center = new Vector3(0f, 0f, 0f);

    public SquidBossEye() {
        health = 5f;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        // Disabled here, the collider keeps this eye from being hit from the moment it starts.
        circle.enabled = false;
        StartCoroutine("BlinkAndLook");
    }


    private void Update() {

    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4)), 0f));
    }

    private void Spin() {
        angle += rotateSpeed * Time.deltaTime; // accumulate over time
        var offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * 0.5f;
        transform.position = center + offset;
    }

    public void SetCenter(Vector3 newCenter) {
        center = newCenter;
    }

    public void SetOriginAngle(float x) {
        angle = x;
    }

    public void PublicFadeIn() {
        StartCoroutine("FadeIn");
    }

    public void PublicFadeOut() {
        StartCoroutine("FadeOut");
    }

    /// <summary>
    /// Sets the isClosed bool, which stays as given until the next call, unlike the one-shot
    /// isBlinking trigger used by the loop.
    /// </summary>
    public void Blink(bool x) {
        animator.SetBool("isClosed", x);
    }

    public void Roll(bool x) {
        animator.SetBool("isRolling", x);
    }

    private IEnumerator FadeIn() {
        // FadeIn can run before Start when PublicFadeIn is called right after the eye is created,
        // so the renderer is fetched here if Start has not cached it yet.
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
        }
        // Eleven steps take alpha from 0 to 1 over about 1.1 s, and FadeOut walks the same steps
        // in reverse.
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOut() { // call this to fade out
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator BlinkAndLook() {
        // There is no initial delay, so the first blink is triggered during Start itself, with one
        // blink per cycle.
        while (isDead != true) {
            int blinks = 1;
            for (int i = 0; i < blinks; i++) {
                animator.SetTrigger("isBlinking");
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 1f));
            }
            // Upper bound 5 is excluded, so n is 1 to 4: right, left, up or down.
            int n = UnityEngine.Random.Range(1, 5);
            switch (n) {
                case 1:
                    HandleLook("lookRight", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookRight", false);
                    break;
                case 2:
                    HandleLook("lookLeft", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookLeft", false);
                    break;
                case 3:
                    HandleLook("lookUp", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookUp", false);
                    break;
                case 4:
                    HandleLook("lookDown", true);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
                    HandleLook("lookDown", false);
                    break;
            }
            // Each cycle is the blink wait of 0.25 to 1 s, a look of 0.5 to 2.5 s and this 0.5 s
            // pause, so 1.25 to 4 s in all.
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void HandleLook(string direction, bool isActive) {
        animator.SetBool(direction, isActive);
    }

    public override void Damage(float damage) {
        health -= damage;
        // Only the hit that first drops health to zero disables the collider and starts Die; later
        // hits only flash.
        if (health <= 0 && isDead == false) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        } else {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private IEnumerator Die() {
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
