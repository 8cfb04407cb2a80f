/*
 * A small floating enemy that sways sideways and switches between sinking and bursts of upward
 * thrust while firing spread projectiles. It also stops briefly on contact with the player or
 * allies. Spawn starts the first fall and, after two to three seconds, the Shoot loop, which
 * repeats until death. Fall runs again after each volley and after each collision pause. Damage
 * lowers health and starts Death once, which shakes the camera, handles drops and score, and
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Squid : Enemy {

  Rigidbody2D rb;
  SpriteRenderer sr;
  BoxCollider2D box;
  Animator animator;

  public GameObject spread;
  AudioSource[] sounds;
  GameObject camera;

  public float score;

  public float thrust = 5f;
  public float fallSpeed = 2.5f;

  public bool testing;

  public Squid () {
    health = 7;
    isDead = false;
  }

  void Start () {
    rb = GetComponent<Rigidbody2D> ();
    sr = GetComponent<SpriteRenderer> ();
    box = GetComponent<BoxCollider2D> ();
    animator = GetComponent<Animator> ();
    sounds = GetComponents<AudioSource> ();

    camera = GameObject.FindGameObjectWithTag ("MainCamera");

    StartCoroutine ("Spawn");
  }

  void Update () {
    // Sways side to side, only if it isn't dead
    if (!isDead && !GameIsPaused ()) {
        // The offset per frame is 0.003·sin(1.5·Time.time), so the sway direction flips about
        // every 2.1 s.
        transform.Translate (0.003f * Mathf.Sin(1.5f * Time.time), 0f, 0f);
    }
  }

  IEnumerator Spawn () {
    Fall ();
    yield return new WaitForSeconds (UnityEngine.Random.Range (2f, 3f));
    StartCoroutine ("Shoot");
  }

  IEnumerator Shoot () {
    while (!isDead) {
        yield return new WaitForSeconds (UnityEngine.Random.Range (4f, 5f));

        // Clearing velocity first means each volley's thrust starts from rest instead of adding to
        // the fall.
        rb.velocity = Vector2.zero;

        animator.SetBool ("isShooting", true);

        // Random.Range with ints excludes the upper bound, so this fires 5 to 7 shots, fewer if the
        // squid is killed during the volley.
        int shots = UnityEngine.Random.Range (5, 8);
        for (int i = 0; i < shots && !isDead; i++) {
            // Each shot is rotated by a random angle between -12 and 12 degrees around z.
            float mod = UnityEngine.Random.Range (-12f, 12f);
            Instantiate (spread, transform.position, Quaternion.Euler (0f, 0f, mod));
            sounds [1].Play ();
            rb.AddForce (transform.up * thrust);

            yield return new WaitForSeconds (0.2f);

            // Once the squid rises above 1.2, the volley ends early and it goes straight to Fall.
            if (transform.position.y > 1.2f) {
                break;
            }
        }

        animator.SetBool ("isShooting", false);
        Fall ();
    }
  }

  void Fall () {
    rb.velocity = Vector2.zero;
    rb.AddForce (-transform.up * fallSpeed);
  }

  void OnCollisionEnter2D (Collision2D collision) {
    if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
        collision.gameObject.SendMessage ("Damage");
        rb.velocity = new Vector2 (0, 0);
        // The body is made kinematic so it holds still for 0.1 s after the hit. ResetRB then
        // restores physics and starts a new fall.
        rb.isKinematic = true;
        StartCoroutine ("ResetRB");
    }
  }

  IEnumerator ResetRB () {
    yield return new WaitForSeconds (0.1f);
    rb.isKinematic = false;
    Fall ();
  }

  public override void Damage (float damage) {
    health -= damage;

    if (health <= 0 && !isDead) {
        box.enabled = false;
        StartCoroutine ("Death");
        isDead = true;
        sounds [0].Play ();
    } else {
        StartCoroutine ("Flash");
    }
  }

  IEnumerator Flash () {
    for (int i = 0; i < 2; i++) {
      sr.material.SetFloat ("_FlashAmount", 1f);       
      yield return new WaitForSeconds (0.035f);  
      sr.material.SetFloat ("_FlashAmount", 0f);
      yield return new WaitForSeconds (0.035f);
    }
  }

  IEnumerator Death () {
    camera.SendMessage ("BeginShortShake", 0.003f);

    animator.SetBool ("isDead", true);

    HandleWeaponPickups (dropRate, 1);
    HandleScore (score);

    yield return new WaitForSeconds (0.33f);

    Destroy (gameObject);
  }
}
