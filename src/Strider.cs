/*
 * An enemy that moves straight down from where it spawns, flashes when hit and shakes the screen
 * when it dies. If it is not killed first, it removes itself 2.5 s after reaching y = -2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Strider : Enemy {

  SpriteRenderer sr;
  BoxCollider2D box;
  Animator animator;
  GameObject camera;
  ScreenShake screenShake;

  public float score = 25;

  public Strider () {
    health = 12;
    isDead = false;
  }

  /// <summary>
  /// Setup and FlyDown both run in Awake, so the descent starts when the object is instantiated and
  /// active.
  /// </summary>
  void Awake () {
    sr = GetComponent<SpriteRenderer> ();
    box = GetComponent<BoxCollider2D> ();
    animator = GetComponent<Animator> ();
    camera = GameObject.FindGameObjectWithTag ("MainCamera");
    screenShake = camera.GetComponent<ScreenShake>();

    StartCoroutine ("FlyDown");
  }

  IEnumerator FlyDown () {
    // The target point (x, -3) is below the -2 exit height, so the loop ends before the target is
    // reached.
    Vector3 direction = new Vector3 (transform.position.x, -3f, 0f);

    for (float i = 0; transform.position.y > -2 && !isDead;) {
      transform.position = BezierCurveManager.HandleStraightLineMove (transform.position, direction, i);
      yield return new WaitForSeconds (0.01f);
      // The step value passed to HandleStraightLineMove grows by 0.0001 every 0.01 s.
      i += 0.0001f;
    }

    yield return new WaitForSeconds (2.5f);

    Destroy (gameObject);
  }

  public override void Damage (float damage) {
    health -= damage;

    if (health <= 0 && !isDead) {
      isDead = true;
      box.enabled = false;
      animator.SetBool ("isDead", true);
      StartCoroutine ("Death");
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
    screenShake.TriggerShake (0.3f, 0.018f);

    HandleWeaponPickups (dropRate, 1);
    HandleScore (score);

    yield return new WaitForSeconds (0.333f);

    sr.enabled = false;
    Destroy (gameObject);
  }
}
