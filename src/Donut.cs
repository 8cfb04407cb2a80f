/*
 * An enemy that grows into view, spins, and fires four-way bursts. Start disables the collider and
 * runs Spawn, which enlarges the object, then enables the collider and starts Shoot. FixedUpdate
 * turns the body on each physics step. Damage flashes it or, on the first lethal hit, plays the
 * death animation and removes it after 0.75 seconds.
 */
using UnityEngine;
using System.Collections;

public class Donut : Enemy {
  public float thrust = 5f;
  public float rotationSpeed = 10f;
  public GameObject spread;
  private bool isShooting = true;

  Rigidbody2D rb;
  SpriteRenderer sr;
  CircleCollider2D circle;
  Animator animator;

  public Donut() {
    health = 25;
    isDead = false;
  }

  // Use this for initialization
  void Start () {
    rb = GetComponent<Rigidbody2D>();
    sr = GetComponent<SpriteRenderer>();
    circle = GetComponent<CircleCollider2D>();
    animator = GetComponent<Animator>();

    // The donut cannot be hit until Spawn has finished growing it.
    circle.enabled = false;

    StartCoroutine("Spawn");
  }
	
	// Update is called once per frame
	void Update () {
	}
  void FixedUpdate() {
    Spin();
  }
  void Spin() {
    // rotationSpeed is in degrees per second; with the default 10 and a 0.02 s step, each call
    // adds 0.2 degrees.
    rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
  }

  IEnumerator Spawn() {
    // Each 0.1 s step adds 0.02 to both axes, so from a scale of 0 about 50 steps (five seconds)
    // are needed; the last step can pass 1, so the scale is then set to exactly 1.
    while (this.transform.localScale.x < 1f) {
      this.transform.localScale = new Vector3(this.transform.localScale.x + 0.02f, this.transform.localScale.y + 0.02f, 0);
      yield return new WaitForSeconds(0.1f);
    }
    this.transform.localScale = new Vector3(1f, 1f, 0);
    circle.enabled = true;
    StartCoroutine("Shoot");
  }

  IEnumerator Shoot() {
    while (isShooting) {
      // The four shots are 90 degrees apart and offset by the current spin, so the pattern turns
      // with the body.
      Instantiate(spread, this.transform.position, Quaternion.Euler(0, 0, 90 + rb.rotation));
      Instantiate(spread, this.transform.position, Quaternion.Euler(0, 0, 180 + rb.rotation));
      Instantiate(spread, this.transform.position, Quaternion.Euler(0, 0, 270 + rb.rotation));
      Instantiate(spread, this.transform.position, Quaternion.Euler(0, 0, 0 + rb.rotation));
      yield return new WaitForSeconds(0.5f);
    }
  }
  public void StopShooting() {
    isShooting = false;
  }
  public void StartShooting() {
    isShooting = true;
    StartCoroutine("Shoot");
  }
  public bool GetIsShooting() {
    return isShooting;
  }
  public override void Damage(float damage) {
    health -= damage;
    if (health <= 0 && isDead == false) {
      animator.SetBool("isDead", true);
      circle.enabled = false;
      StartCoroutine("Death");
      isDead = true;
    }
    else {
      StartCoroutine("Flash");
    }
  }
  IEnumerator Flash() {
    for (int i = 0; i < 2; i++) {
      sr.enabled = false;
      yield return new WaitForSeconds(.025f);
      sr.enabled = true;
      yield return new WaitForSeconds(.025f);
    }
  }
  IEnumerator Death() {
    rb.gravityScale = 0.06f;
    yield return new WaitForSeconds(0.75f);
    Destroy(gameObject);
  }
}
