/*
 * A stationary enemy that fades in with its collider off and then bobs up and down until it is
 * killed. Die plays the death animation, handles drops and score, and destroys the object 0.333 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarBurst : Enemy {

  public float score;

  SpriteRenderer sr;
  CircleCollider2D circle;
  Animator animator;

  float speed = 0.001f;
  float range = 6;

  public StarBurst () {
    health = 35;
    isDead = false;
  }

  void Start () {
    sr = GetComponent<SpriteRenderer> ();
    circle = GetComponent<CircleCollider2D> ();
    animator = GetComponent<Animator> ();

    // The collider stays off until FadeIn finishes about 1.1 s later, so there are no collisions
    // while it fades in.
    circle.enabled = false;
    sr.material.color = new Color (1f, 1f, 1f, 0f);
    StartCoroutine ("FadeIn");
  }

  void Update () {
    if (!isDead && !GameIsPaused()) {
      SineFloat ();
    }
  }

  void SineFloat () {
    // The vertical step per frame is 0.001·sin(1.5·Time.time), since range/4 = 1.5. The bob
    // repeats about every 4.2 s.
    transform.Translate (new Vector3 (0f, speed * Mathf.Sin(range * (Time.time / 4f)), 0f));
  }

  IEnumerator FadeIn () {
    for (int i = 0; i <= 10; i++) {
        sr.material.color = new Color (1f, 1f, 1f, 0.1f * i);
        yield return new WaitForSeconds (0.1f);
    }

    circle.enabled = true;
  }

  public override void Damage (float damage) {
    health -= damage;

    // The isDead check stops repeated lethal hits from starting Die twice. Later hits go to the
    // Flash branch.
    if (health <= 0 && !isDead) {
      isDead = true;
      circle.enabled = false;
      StartCoroutine ("Die");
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

  IEnumerator Die () {
    animator.SetBool ("isDead", true);

    HandleWeaponPickups (dropRate, 1);
    HandleScore (score);

    yield return new WaitForSeconds (0.333f);

    Destroy (gameObject);
  }
}
