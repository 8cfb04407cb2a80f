/*
 * Drives an enemy that, once StartSpawn is called, walks side to side between x = -1.25 and 1.25.
 * It bobs and slowly sinks as it walks, and fires a mirrored pair of spread shots every one to
 * four seconds. Damage flashes the sprite, or at zero health starts the death animation and then
 * removes the object. Sinking below y = -1.45 kills it outright. isReady gates movement, and
 * isDead stops movement, shooting and repeated deaths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops3 : Enemy {
    public float speed = 1f;
    public float direction = 1f;
    public SpriteRenderer sr;
    public Animator animator;
    public GameObject spread;
    private bool isReady;
    private bool isDead;
    private GameObject camera;

    public Cyclops3() {
        health = 5f;
    }

    private void Start() {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    private void Update() {
        if (isReady && !isDead) {
            // At speed 1 and a 0.016 s frame the horizontal step is 0.016. The vertical step per
            // frame is 0.001 * cos(10x) minus a constant 0.0009, so the enemy drifts down on
            // average.
            Vector3 walkingForce = Vector3.right * direction * speed * Time.deltaTime;
            transform.Translate(new Vector3(walkingForce.x, (0.001f * Mathf.Cos(10 * transform.position.x)), 0f));
            transform.Translate(new Vector3(0f, -0.0009f, 0f));
            if (transform.position.x <= -1.25f) {
                direction = 1f;
            } else if (transform.position.x >= 1.25f) {
                direction = -1f;
            }
            if (transform.position.y < -1.45f) {
                // Five damage equals the starting health, so falling off the bottom kills it in
                // one call, and isDead then stops Update from repeating it.
                Damage(5f);
            }
        }
    }

    public void StartSpawn() {
        StartCoroutine("Spawn");
    }

    private IEnumerator Spawn() {
        yield return new WaitForSeconds(0f);
        isReady = true;
        StartCoroutine("Shoot");
    }

    private IEnumerator Shoot() {
        while (isDead == false) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f));
            if (isDead) {
                break;
            }
            float mod = UnityEngine.Random.Range(10f, 30f);
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, mod));
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, -mod));

        }
    }

    public void MoveLeft() {
        direction = -1f;
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && isDead == false) {
            isDead = true;
            StartCoroutine("Die");
        } else {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash() {
        for (var i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private IEnumerator Die() {
        camera.SendMessage("BeginShortShake", 0.003f);
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(0.4f);
        Destroy(this.gameObject);
    }
}
