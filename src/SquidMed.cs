/*
 * A larger squid enemy that loops between two phases. Shoot thrusts it upward while dropping eggs
 * until it passes y = 1. Fall flips its sway, pushes it down until y is -0.55 or lower, and fires
 * circle spreads from its orbiting eyes along the way. Spawn creates the SmallEye children before
 * the first Shoot, and Update passes them the squid's position every frame. The isShooting flag
 * links the two phases: ShootCircleSpread keeps looping only while it is false and at least one
 * eye is alive.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class SquidMed : Enemy {

  Rigidbody2D rb;
  SpriteRenderer sr;
  BoxCollider2D box;
  Animator animator;

  public GameObject eggs, smallEye, warningSign, circleSpreadParent,
                    circleSpread, circleSpreadEmpty;
  AudioSource[] sounds;
  GameObject camera;
  ScreenShake screenShake;

  public float score;

  public float thrust = 5f;
  public float fallSpeed = 2.5f;

  /// <summary>
  /// This is also the number of spread children in each circle volley, so a volley keeps one slot
  /// per eye even after eyes die.
  /// </summary>
  private static int NUMBER_OF_EYES = 8;

  /// <summary>
  /// isShooting starts true, so no circle spread can run before the first Shoot has finished.
  /// </summary>
  private bool isShooting = true, fallRight = true;

  private List<SmallEye> eyes = new List<SmallEye>();

  public SquidMed () {
    health = 25;
    isDead = false;
  }

  void Start () {
    rb = GetComponent<Rigidbody2D> ();
    sr = GetComponent<SpriteRenderer> ();
    box = GetComponent<BoxCollider2D> ();
    animator = GetComponent<Animator> ();
    sounds = GetComponents<AudioSource> ();

    camera = GameObject.FindGameObjectWithTag ("MainCamera");
    screenShake = camera.GetComponent<ScreenShake>();

    StartCoroutine ("Spawn");

    Instantiate (warningSign, new Vector3 (transform.position.x, -1.1f, 0f), Quaternion.identity);
  }

  void Update () {
    if (!isDead && !GameIsPaused()) {
      if (fallRight) {
        // The sway depends on height rather than time, so it reverses as the squid rises or sinks.
        // fallRight flips its sign on each Fall.
        transform.Translate (-0.001f * Mathf.Sin(6.65f * transform.position.y), 0f, 0f);
      } else {
        transform.Translate (0.001f * Mathf.Sin(6.65f * transform.position.y), 0f, 0f);
      }
      UpdateEyes ();
    }
  }

  public void UpdateEyes () {
    for (int a = 0; a < eyes.Count; a++) {
      if (eyes [a]) {
        eyes [a].UpdateCenter (transform.position);
      }
    }
  }

  IEnumerator Spawn () {
    for (int a = 0; a < NUMBER_OF_EYES; a++) {
      eyes.Add (Instantiate(smallEye, transform.position, Quaternion.identity).GetComponent<SmallEye>());
      eyes [a].transform.parent = transform;
      // The eyes get origin angles of 0, 0.8, 1.6 and so on, up to 5.6 for the eighth eye.
      eyes [a].SetOriginAngle (a * 0.8f);
      eyes [a].SetCenter (transform.position);
    }
    yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
    StartCoroutine ("Shoot");
  }

  IEnumerator Shoot () {
    rb.velocity = Vector2.zero;
    animator.SetBool ("isShooting", true);
    isShooting = true;

    while (!isDead && isShooting) {

      // Eggs are dropped only above y = -1, but the thrust and the sound still happen below it.
      if (transform.position.y > -1f) {
        GameObject newEggs = Instantiate (eggs, transform.position - new Vector3 (0f, 0.025f, 0f), Quaternion.identity);
        // Each egg batch gets a random sideways value between -0.399 and 0.399 through Init.
        newEggs.SendMessage ("Init", UnityEngine.Random.Range (-0.399f, 0.399f));
      }
      sounds [1].Play ();
      rb.AddForce (transform.up * thrust);

      yield return new WaitForSeconds (0.1f);

      if (transform.position.y > 1f) {
        isShooting = false;
        break;
      }
    }

    if (!isDead) {
      animator.SetBool ("isShooting", false);
      StartCoroutine ("Fall");
    }
  }

  /// <summary>
  /// Uses Unity's bool conversion, so destroyed eyes count as empty. An empty list also returns
  /// true.
  /// </summary>
  bool IsEyesArrayEmpty () {
    bool isEmpty = true;
    this.eyes.ForEach (delegate(SmallEye eye) {
      if (eye) {
        isEmpty = false;
      }
    });
    return isEmpty;
  }

  IEnumerator ShootCircleSpread () {
    while (!isDead && !IsEyesArrayEmpty() && !isShooting) {
      GameObject spreadParent = Instantiate (circleSpreadParent, transform.position, Quaternion.identity);
      spreadParent.SendMessage ("Init", 0.175f);
      // The loop runs by slot index rather than over live eyes, so a destroyed eye is replaced by
      // a circleSpreadEmpty at the squid's center.
      for (int a = 0; a < NUMBER_OF_EYES; a++) {
        if (eyes[a] != null) {
          GameObject spread = Instantiate (circleSpread, eyes[a].transform.position, Quaternion.identity);
          spread.transform.parent = spreadParent.transform;
          spread.SendMessage ("SetOriginAngle", eyes[a].GetOriginAngle());
        } else {
          GameObject spread = Instantiate (circleSpreadEmpty, transform.position, Quaternion.identity);
          spread.transform.parent = spreadParent.transform;
        }
      }
      yield return new WaitForSeconds (UnityEngine.Random.Range (0.75f, 1.99f));
    }
  }

  IEnumerator Fall () {
    fallRight = !fallRight;
    StartCoroutine ("ShootCircleSpread");
    rb.velocity = Vector2.zero;
    rb.AddForce (-transform.up * fallSpeed);

    // Checks the height four times a second. Shoot starts again only once the squid has sunk to
    // -0.55 or lower.
    while (transform.position.y > -0.55f) {
      yield return new WaitForSeconds (0.25f);
    }

    StartCoroutine ("Shoot");
  }

  void OnCollisionEnter2D (Collision2D collision) {
    if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
      collision.gameObject.SendMessage ("Damage");
      rb.velocity = new Vector2 (0, 0);
      rb.isKinematic = true;
      StartCoroutine ("ResetRB");
    }
  }

  IEnumerator ResetRB () {
    yield return new WaitForSeconds (0.1f);
    rb.isKinematic = false;
    // Sinking resumes only while the squid is above the -0.55 floor that Fall waits for.
    if (transform.position.y > -0.55f) {
      rb.AddForce (-transform.up * fallSpeed);
    }
  }

  public override void Damage (float damage) {
    health -= damage;

    if (health <= 0 && !isDead) {
      box.enabled = false;
      StartCoroutine ("Death");
      animator.SetBool ("isDead", true);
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

  void DestroyEyes () {
    this.eyes.ForEach (delegate(SmallEye eye) {
        if (eye) {
          // Each remaining eye takes five damage, and SmallEye decides what that does.
          eye.Damage (5);
        }
    });
  }

  IEnumerator Death () {
    DestroyEyes ();

    screenShake.TriggerShake (0.3f, 0.018f);

    HandleWeaponPickups (dropRate, 2);
    HandleScore (score);

    yield return new WaitForSeconds (0.417f);

    Destroy (gameObject);
  }
}
