/*
 * Drives a small eye enemy with 2 health that blinks at random intervals. When spins is set, it
 * orbits a settable center at a fixed 0.18 radius. Callers can read and set its orbit angle. At
 * zero health it disables its collider, drops pickups, adds score and is destroyed after the death
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallEye : Enemy {

    public bool spins = false;
    public float rotateSpeed = 0.5f;
    public float score = 0f;
    float angle;
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    private Vector3 center = new Vector3(0f, 0f, 0f);

    public SmallEye() {
        health = 2f;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        StartCoroutine("Blink");
    }

    private IEnumerator Blink() {
        while (isDead == false) {
            // Each blink waits 0.05 to 6.11 s, then holds isBlinking true for 0.25 s.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 6.11f));
            animator.SetBool("isBlinking", true);
            yield return new WaitForSeconds(0.25f);
            animator.SetBool("isBlinking", false);
        }
    }

    private void Update() {
        if (!isDead && spins == true) {
            Spin();
        }
    }

    private void Spin() {
        angle += rotateSpeed * Time.deltaTime; // accumulate over time
        // Angle 0 places the eye 0.18 above center, and rotateSpeed 0.5 gives one lap in about
        // 12.6 s.
        var offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * 0.18f;
        transform.position = center + offset;
    }

    public void SetCenter(Vector3 newCenter) {
        center = newCenter;
    }

    public void SetOriginAngle(float x) {
        angle = x;
    }

    /// <summary>
    /// Returns the current accumulated angle, which Spin keeps advancing, not the value last passed
    /// to SetOriginAngle.
    /// </summary>
    public float GetOriginAngle() {
        return angle;
    }

    public void UpdateCenter(Vector3 target) {
        center = target;
    }

    public override void Damage(float damage) {
        health -= damage;
        // isDead keeps Die from starting twice, so later hits only flash.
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
        // handle weapon pickup drops
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        yield return new WaitForSeconds(0.333f);
        Destroy(this.gameObject);
    }
}
