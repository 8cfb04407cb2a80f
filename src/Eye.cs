/*
 * Drives an eye enemy that either bobs in place or orbits a settable center, fading in before its
 * collider turns on. While alive it blinks and glances in random directions. Angry eyes also fire
 * a spread every 1.5 to 2.5 seconds once faded in, with a randomized bob speed and range. Outside
 * callers move the orbit center and replay fades. At zero health it plays a hit sound, shakes the
 * camera, drops pickups, adds score and is destroyed after the death animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eye : Enemy {

    public bool spins = false;
    public bool isAngry = false;
    public GameObject spread;
    public float rotateSpeed = 0.5f;
    public float offsetModifier = 0.5f;
    public float score = 0f;
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    AudioSource hit;
    float angle;
    private Vector3 center = new Vector3(0f, 0f, 0f);
    float speed = 0.001f;
    float range = 6f;
    string direction = "forward";
    GameObject camera;

    public Eye() {
        health = 5f;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        hit = GetComponent<AudioSource>();
        // The collider stays off until FadeIn finishes, so a fully transparent eye cannot be hit.
        circle.enabled = false;
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        StartCoroutine("FadeIn");
        StartCoroutine("BlinkAndLook");
    }

    private void Update() {
        if (!isDead && !GameIsPaused()) {
            if (spins == false) {
                SineFloat();
            } else if (spins == true) {
                Spin();
            } 
        } 
    }
    private void SineFloat() {
        // This is a per-frame step, not a position. With speed 0.001 and range 6 the step swings
        // between +0.001 and -0.001 over a period of 8π/6 ≈ 4.2 s, so the eye bobs up and down.
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4)), 0f));
    }

    private void Spin() {
        angle += rotateSpeed * Time.deltaTime; // accumulate over time
        // Angle 0 puts the eye offsetModifier above center, and a growing angle moves it
        // clockwise. At rotateSpeed 0.5 one lap takes 2π / 0.5 ≈ 12.6 s.
        var offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * offsetModifier; // do the sin/cos/offsetModifier here
        transform.position = center + offset;
    }

    public void SetCenter(Vector3 newCenter) {
        center = newCenter;
    }

    public void SetOriginAngle(float x) {
        angle = x;
    }

    public void PublicFadeIn(Vector3 target) {
        // center is set before the fade, so the orbit already uses the new point while the eye
        // becomes visible.
        center = target;
        StartCoroutine("FadeIn");
    }

    public void PublicFadeOut() {
        StartCoroutine("FadeOut");
    }

    public void UpdateCenter(Vector3 target) {
        center = target;
    }

    private IEnumerator FadeIn() { // call this to fade in
        if (spins == true) { // fadein before beginning spin
            yield return new WaitForSeconds(1f);
        }
        // Eleven steps raise alpha from 0 to 1 in 0.1 steps, about 1.1 s in all, after a 1 s delay
        // for spinning eyes.
        for(int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
        if (isAngry == true) {
            // A replayed fade-in restarts the attack loop rather than adding a second one.
            StopCoroutine("AttackPlayer");
            StartCoroutine("AttackPlayer");
            // Each angry eye gets its own bob speed and range, so eyes in a group do not bob in
            // step.
            speed = UnityEngine.Random.Range(0.0005f, 0.0015f);
            range = UnityEngine.Random.Range(5.1f, 6.9f);
        }
    }

    private IEnumerator AttackPlayer() {
        while (isDead == false) {
            Instantiate(spread, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.5f));
        }
    }

    private IEnumerator FadeOut() { // call this to fade out
        // The collider is disabled before the first step, so a fading eye can no longer be hit.
        circle.enabled = false;
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator BlinkAndLook() {
        if (spins == true) {
            yield return new WaitForSeconds(3f);
        } else {
            yield return new WaitForSeconds(1.5f);
        }
        while(isDead != true) {
            // Range with int bounds excludes the top, so 0, 1 or 2 blinks precede each look.
            int blinks = UnityEngine.Random.Range(0, 3);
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
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void HandleLook(string direction, bool isActive) {
        animator.SetBool(direction, isActive);
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && isDead == false) {
            isDead = true;
            circle.enabled = false;
            // Die runs only on the hit that first takes health to zero or below; later hits land
            // in the else branch and only flash.
            StartCoroutine("Die");
            hit.Play();
            camera.SendMessage("BeginShortShake", 0.003f);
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
        // handle weapon pickup drops
        HandleWeaponPickups(dropRate, 10);
        HandleScore(score);
        yield return new WaitForSeconds(0.417f);
        Destroy(this.gameObject);
    }
}
