/*
 * Drives an enemy that traces a figure-eight around the point where it started and fades in before
 * its collider is enabled. After three seconds it keeps releasing spores in six labelled
 * directions. Init mirrors the path when given a direction other than 1. Damage flashes the
 * sprite. At zero health it plays its death sound, shakes the camera, drops pickups, adds score
 * and is destroyed after the death animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flayer : Enemy {

    public float otherSpeed = 1f, xScale = 1f, yScale = 1f;
    public float direction = 1f;
    public float score = 0f;
    public GameObject spore;
    CircleCollider2D circle;
    SpriteRenderer sr;
    Vector3 startPos;
    Animator animator;
    AudioSource deathSFX;
    GameObject camera;
    ScreenShake screenShake;
    float speed = 0.002f;
    float range = 12f;

    private Flayer() {
        health = 20f;
        isDead = false;
        dropRate = 10f;
    }

    private void Start() {
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        // startPos is the fixed anchor that FigureEight offsets from each frame.
        startPos = this.transform.position;
        deathSFX = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        StartCoroutine("FadeIn");
        StartCoroutine("SpawnSpores");
    }

    public void Init(float direction) {
        this.direction = direction;
    }

    private IEnumerator FadeIn() {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
    }

    private IEnumerator SpawnSpores() {
        yield return new WaitForSeconds(3f);
        while (isDead == false) {
            // Each pass releases six spores, the first five followed by 0.15 s waits. The last has
            // no wait, so it appears in the same frame as the next pass's first spore. isDead is
            // tested only between batches of five passes.
            for (int i = 0; i < 5; i++) {
                GameObject spawnSporeR = Instantiate(spore, transform.position + new Vector3(0.075f, 0.05f, 0f), Quaternion.identity);
                // Each spore is told its label by message, so the spore prefab needs a method
                // named Init taking a string.
                spawnSporeR.SendMessage("Init", "r");
                yield return new WaitForSeconds(0.15f);

                GameObject spawnSporeUL = Instantiate(spore, transform.position + new Vector3(-0.07f, 0.055f, 0f), Quaternion.identity);
                spawnSporeUL.SendMessage("Init", "ul");
                yield return new WaitForSeconds(0.15f);

                GameObject spawnSporeUR = Instantiate(spore, transform.position + new Vector3(0.07f, 0.055f, 0f), Quaternion.identity);
                spawnSporeUR.SendMessage("Init", "ur");
                yield return new WaitForSeconds(0.15f);

                GameObject spawnSporeL = Instantiate(spore, transform.position + new Vector3(-0.075f, 0.05f, 0f), Quaternion.identity);
                spawnSporeL.SendMessage("Init", "l");
                yield return new WaitForSeconds(0.15f);

                GameObject spawnSporeUUL = Instantiate(spore, transform.position + new Vector3(-0.025f, 0.06f, 0f), Quaternion.identity);
                spawnSporeUUL.SendMessage("Init", "uul");
                yield return new WaitForSeconds(0.15f);

                GameObject spawnSporeUUR = Instantiate(spore, transform.position + new Vector3(0.025f, 0.06f, 0f), Quaternion.identity);
                spawnSporeUUR.SendMessage("Init", "uur");
            }
        }
    }

    private void Update() {
        if (isDead == false) {
            FigureEight();
        }
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4)), 0f));
    }

    private void FigureEight() {
        // This is an exact comparison, so any direction other than 1, not only -1, takes the
        // mirrored branch.
        if (direction == 1) {
            // The horizontal motion uses half the frequency of the vertical, giving the 1:2 ratio
            // of a figure-eight. At otherSpeed 1 and time π, x = sin(π/2)·xScale = xScale and y =
            // -sin(π)·yScale = 0, the rightmost point. Time since level load means every Flayer
            // with the same settings shares the same phase.
            transform.position = startPos + (Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad / 2 * otherSpeed) * xScale - Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * otherSpeed) * yScale);
        } else {
            // Negating both scales mirrors the path through startPos.
            transform.position = startPos + (Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad / 2 * otherSpeed) * -xScale - Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * otherSpeed) * -yScale);
        }
    }

    public override void Damage(float damage) {
        health -= damage;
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
        deathSFX.Play();
        screenShake.TriggerShake(0.3f, 0.018f);
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        yield return new WaitForSeconds(0.333f);
        Destroy(this.gameObject);
    }
}
