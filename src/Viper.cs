/*
 * Viper is a one-hit-point enemy that flies straight down from its spawn point and destroys itself
 * 2.5 seconds after passing below y = -2 or dying. Its Damage override plays a death animation,
 * shakes the camera, rolls at most one drop and adds its score.
 */
using System.Collections;
using UnityEngine;

public class Viper : Enemy {
    SpriteRenderer sr;
    BoxCollider2D box;
    Animator animator;
    GameObject camera;
    ScreenShake screenShake;
    public float score = 25f;

    public Viper() {
        health = 1f;
        isDead = false;
    }

    private void Awake() {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        
        StartCoroutine("FlyDown");
    }

    IEnumerator FlyDown() {
        Vector3 direction = new Vector3(transform.position.x, -3f, 0f);
        // The loop stops once y drops below -2 or the viper dies; the target at y = -3 lies beyond
        // that line, and the step i grows by 0.0001 every 0.01 seconds.
        for (float i = 0f; transform.position.y > -2f && !isDead; i += 0.0001f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(2.5f);

        Destroy(gameObject);
    }

    public override void Damage(float damage) {
        health -= damage;

        // isDead keeps further hits from starting a second death; those hits fall to the flash
        // branch even with health at or below zero.
        if (health <= 0f && !isDead) {
            isDead = true;
            box.enabled = false;

            animator.SetBool("isDead", true);

            StartCoroutine("Death");
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);      
        }
    }

    IEnumerator Death() {
        screenShake.TriggerShake(0.3f, 0.018f);
        HandleWeaponPickups(dropRate, 1);
        
        HandleScore(score);
        
        yield return new WaitForSeconds(0.333f);
        
        sr.enabled = false;
        
        Destroy(gameObject);
    }
}
