/*
 * Drives a diving enemy that moves down its own local axis, leaving a jittered trail of
 * afterSpread objects, until it reaches the player's height. It then turns sideways toward the
 * player and removes itself 2.5 seconds later. It plays its entry sound once when first visible
 * and damages Player or Ally objects it collides with. At zero health it stops, plays its death
 * sound and shakes the camera before being destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cydrill : Enemy {
    public float speed = 5f;
    public GameObject afterSpread;
    public Color afterSpreadColor;
    SpriteRenderer sr;
    bool isPastPlayer = false;
    bool isReady = false;
    BoxCollider2D box;
    Animator animator;
    Rigidbody2D rb;
    GameObject player;
    GameObject camera;
    AudioSource[] sounds;

    public Cydrill() {
        health = 5f;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        sounds = GetComponents<AudioSource>();
        // Velocity is set once here and changes again only when the enemy passes the player or
        // dies.
        rb.velocity = -transform.up * speed;

        StartCoroutine("SpawnAfterSpread");
    }

    private void Update() {
        // isReady makes the entry sound, with a small random pitch, play only on the first frame
        // the sprite is visible.
        if (!isReady && sr.isVisible) {
            sounds[1].pitch = UnityEngine.Random.Range(0.98f, 1.02f);
            sounds[1].Play();
            isReady = true;
        }
        if (null != player && !isPastPlayer) {
            CheckIfPastPlayer();
        }
    }

    private void CheckIfPastPlayer() {
        if (null != player && transform.position.y <= player.transform.position.y) {
            if (null != player && player.transform.position.x > transform.position.x) {
                // transform.right is read before rb.rotation is changed, so the sideways direction
                // comes from the original orientation.
                rb.velocity = transform.right * speed;
                rb.rotation = 90f;
            }
            else if (null != player) {
                rb.velocity = -transform.right * speed;
                rb.rotation = -90f;
            }
            // Setting isPastPlayer stops Update from calling this again, so the turn and the
            // countdown happen once.
            isPastPlayer = true;
            StartCoroutine("Countdown");
        }
    }

    private IEnumerator SpawnAfterSpread() {
        while (isDead == false) {
            // The 0.01 s wait is shorter than most frames, so in practice about one trail object
            // appears per frame, offset up to 0.015 on each axis.
            yield return new WaitForSeconds(0.01f);
            GameObject spawnAfterSpread = Instantiate(afterSpread, transform.position - new Vector3(UnityEngine.Random.Range(-0.015f, 0.015f), UnityEngine.Random.Range(-0.015f, 0.015f), 0f), Quaternion.identity);
            spawnAfterSpread.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage("Damage");
        }
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && isDead == false) {
            isDead = true;
            box.enabled = false;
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

    private IEnumerator Countdown() {
        yield return new WaitForSeconds(2.5f);
        Destroy(this.gameObject);
    }

    private IEnumerator Die() {
        rb.velocity = Vector2.zero;
        animator.SetBool("isDead", true);
        sounds[0].Play();
        camera.SendMessage("BeginShortShake", 0.003f);
        yield return new WaitForSeconds(0.417f);
        Destroy(this.gameObject);
    }
}
