/*
 * A short-lived projectile enemy. Start launches it along (x, -1) scaled by force, and Spawn turns
 * it toward the object named Player after two seconds. It dies when it touches the player or an
 * ally, or when DeathCountdown runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderEgg : Enemy {

  SpriteRenderer sr;
  Rigidbody2D rb;
  BoxCollider2D box;
  Animator animator;
  GameObject player;

  public float force = 5f;
  public float deathTime = 10f;
  float x = 0.2f;

  public SpiderEgg () {
    health = 1;
    isDead = false;
  }

  /// <summary>
  /// This changes the launch only if it runs before Start, and a SendMessage sent right after
  /// Instantiate does, since Start runs later.
  /// </summary>
  public void Init (float x) {
    this.x = x;
  }

  void Start () {
    sr = GetComponent<SpriteRenderer> ();
    rb = GetComponent<Rigidbody2D> ();
    box = GetComponent<BoxCollider2D> ();
    animator = GetComponent<Animator> ();

    player = GameObject.Find ("Player");

    rb.AddForce (new Vector3 (x, -1f, 0f) * force);

    StartCoroutine ("Spawn");
    StartCoroutine ("DeathCountdown");
  }

  IEnumerator Spawn () {
    yield return new WaitForSeconds (2f);

    animator.SetBool ("isReady", true);

    // Every 0.1 s this adds a pull of force/3 toward the player, about 1.67 with the defaults. The
    // loop ends when the egg dies or the player object is gone.
    while (!isDead && player) {
      rb.AddForce ((player.transform.position - transform.position).normalized * force / 3f);

      yield return new WaitForSeconds (0.1f);
    }
  }

  void OnCollisionEnter2D (Collision2D collision) {
    if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
      collision.gameObject.SendMessage ("Damage");
      // With one health point, the egg's own hit kills it.
      Damage (1);
    }
  }

  public override void Damage (float damage) {
    health -= damage;

    if (health <= 0 && !isDead) {
      isDead = true;
      box.enabled = false;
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

    yield return new WaitForSeconds (0.417f);

    Destroy(gameObject);
  }

  /// <summary>
  /// Ends the egg after deathTime seconds, whether or not it was hit.
  /// </summary>
  IEnumerator DeathCountdown () {
    yield return new WaitForSeconds (deathTime);

    StartCoroutine ("Die");
  }
}
