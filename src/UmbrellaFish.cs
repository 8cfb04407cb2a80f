/*
 * A support enemy that rises in repeated Bezier swoops to a random height, then stops and heals
 * nearby enemies every half second until it is killed. Start hides the sprite and collider and
 * places a warning marker at y = -1.1. Spawn drives the rise while FadeIn and EnableCollider
 * reveal the enemy. Reaching stoppingPoint sets isReady, which starts Heal and the bob in Update.
 * On death, Die stops the particles and fades out the child HealingCircle before the object is
 * removed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class UmbrellaFish : Enemy {

  ParticleSystem[] particles;
  SpriteRenderer sr;
  CircleCollider2D circle;
  Animator animator;
  GameObject camera;
  Rigidbody2D rb;
  HealingCircle healingCircle;
  AudioSource[] sounds;

  /// <summary>
  /// Only enemies that carry one of these tags and have healable set receive healing.
  /// </summary>
  private static readonly List<string> healableTags = new List<string>() {"Enemy", "Enemy (Immune to Splash Damage)"};

  public float healRadius = 0.6f;
  public float score;

  public GameObject healing, warning;

  private float stoppingPoint = 1f;
  private bool isReady;

  public UmbrellaFish () {
    health = 10;
    isDead = false;
    healable = false;
  }

  void Start () {
    particles = GetComponentsInChildren<ParticleSystem> ();
    sr = GetComponent<SpriteRenderer> ();
    circle = GetComponent<CircleCollider2D> ();
    animator = GetComponent<Animator>();
    camera = GameObject.FindGameObjectWithTag ("MainCamera");
    rb = GetComponent<Rigidbody2D> ();
    healingCircle = GetComponentInChildren<HealingCircle> ();
    sounds = GetComponents<AudioSource> ();

    sr.material.color = new Color(1f, 1f, 1f, 0f);
    circle.enabled = false;

    Instantiate (warning, new Vector3 (transform.position.x, -1.1f, 0f), Quaternion.identity);

    StartCoroutine ("Spawn");
  }

  IEnumerator Spawn () {
    sounds [0].loop = true;
    sounds [0].Play ();

    StartCoroutine ("FadeIn");
    StartCoroutine ("EnableCollider");

    stoppingPoint = UnityEngine.Random.Range (0.001f, 0.999f);
    while (!isReady && !isDead) {
      // Each swoop is rebuilt from the current position, so the curves chain upward one unit at a
      // time until the random stopping height is reached.
      Vector3 [] bezierPoints = GetSineBezierCurve (gameObject.transform.position);
      // t grows by 0.005 per 0.01 s wait, so a full curve takes 201 steps and at least about 2 s.
      for (float i = 0; i <= 1 && !isDead && !isReady; ) {
        transform.position = HandleBezierCurveMovement (bezierPoints, i);
        yield return new WaitForSeconds (0.01f);
        // Setting isReady ends both loops at their next condition check.
        if (transform.position.y >= stoppingPoint) {
          isReady = true;
          StartCoroutine ("Heal");

          sounds [0].Stop ();

          sounds [1].Play ();
          sounds [1].loop = true;
        }
        i += 0.005f;
      }
    }
  }

  IEnumerator FadeIn () {
    for (int i = 0; i <= 10; i++) {
        sr.material.color = new Color (1f, 1f, 1f, 0.1f * i);
        yield return new WaitForSeconds (0.3f);
    }
  }

  IEnumerator EnableCollider () {
    yield return new WaitForSeconds (2f);
    circle.enabled = true;
  }

  IEnumerator Heal () {
    healingCircle.StartFadeIn ();

    particles [0].enableEmission = true;

    animator.SetBool ("isHealing", true);

    while (!isDead) {
      HealEnemiesInRange ();
      yield return new WaitForSeconds (0.5f);
    }
  }

  void HealEnemiesInRange () {
    Collider2D[] colliders = Physics2D.OverlapCircleAll (transform.position, healRadius);
    foreach (var target in colliders) {
      List<Enemy> combined = new List<Enemy>();
      // GetComponentsInChildren and GetComponentsInParent both include the collider's own object,
      // so an Enemy there is listed twice. Its second pass takes the Renew branch on the healing
      // just attached.
      combined.AddRange (target.gameObject.GetComponentsInChildren<Enemy> ());
      combined.AddRange (target.gameObject.GetComponentsInParent<Enemy> ());
      foreach (var enemyEntity in combined.ToArray()) {
        if (healableTags.Contains(enemyEntity.tag) && enemyEntity.healable) {
          EnemyHealing healing = enemyEntity.gameObject.GetComponentInChildren<EnemyHealing>();
          if (healing == null) {
            // The new healing effect is placed just above the enemy and parented to it, so later
            // scans find it as a child and renew it.
            healing = Instantiate(this.healing, enemyEntity.gameObject.transform.position + new Vector3 (0, 0.05f, 0), Quaternion.identity).GetComponent<EnemyHealing>();
            healing.transform.parent = enemyEntity.transform;
          } else {
            healing.Renew ();
          }
        }
      }
    }
  }

  Vector3 [] GetSineBezierCurve (Vector3 startingPosition) {
    Vector3 [] points = new Vector3[4];

    points [0] = startingPosition;
    points [1] = startingPosition + new Vector3 (-0.5f, 0, 0);
    points [2] = startingPosition + new Vector3 (0.5f, 1, 0);
    points [3] = startingPosition + new Vector3 (0, 1, 0);

    return points;
  }

  Vector3 HandleBezierCurveMovement (Vector3 [] bezierPoints, float t) {
    Vector3 a = bezierPoints [0];
    Vector3 b = bezierPoints [1];
    Vector3 c = bezierPoints [2];
    Vector3 d = bezierPoints [3];

    // This evaluates a cubic Bezier curve by repeated lerps. At t = 0.5 on this file's curve, x =
    // (0 - 1.5 + 1.5 + 0)/8 = 0 and y = (0 + 0 + 3 + 1)/8 = 0.5.
    Vector3 ab = Vector3.Lerp (a, b, t);
    Vector3 bc = Vector3.Lerp (b, c, t);
    Vector3 cd = Vector3.Lerp (c, d, t);

    Vector3 abc = Vector3.Lerp (ab, bc, t);
    Vector3 bcd = Vector3.Lerp (bc, cd, t);

    return Vector3.Lerp (abc, bcd, t);
  }

  void Update () {
    // The bob runs only after isReady is set, and death does not stop it.
    if (isReady && !GameIsPaused ()) {
      SineFloat ();
    }
  }

  void SineFloat () {
    float speed = 0.001f;
    float range = 8;

    transform.Translate (new Vector3 (0f, speed * Mathf.Sin(range * (Time.time / 4f)), 0f));
  }

  public override void Damage (float damage) {
    health -= damage;

    if (health <= 0 && !isDead) {
      isDead = true;
      circle.enabled = false;
      StartCoroutine ("Die");

      sounds [0].Stop ();
      sounds [1].Stop ();

      camera.SendMessage ("BeginShortShake", 0.003f);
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

    particles [0].Stop ();

    // The circle is faded out only if Heal had started it.
    if (healingCircle.started) {
      healingCircle.StartFadeOut ();  
    }

    yield return new WaitForSeconds (0.333f);

    circle.enabled = false;
    sr.enabled = false;

    // The three extra seconds keep the object alive while the healing circle's 1.1 s fade-out and
    // the stopping particles finish.
    yield return new WaitForSeconds (3f);
    
    Destroy (gameObject);
  }
}
