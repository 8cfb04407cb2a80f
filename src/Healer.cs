/*
 * An enemy that moves along its local x axis with a slight cosine wobble, drops one ward when it
 * passes within 0.3 units of the object named Nibiru, and destroys itself after 16 seconds; a
 * lethal hit adds its score to GameVarsObject.Score and destroys it at once.
 */
using UnityEngine;
using System.Collections;

public class Healer : Enemy {
  public float speed = 5f;
  public int score = 100;
  public GameObject ward;

  SpriteRenderer sr;
  GameObject nibiru;
  bool wardDropped = false;
  bool isDead = false;
  float direction;

  public Healer() {
    health = 3;
  }

	// Use this for initialization
	void Start () {
    sr = GetComponent<SpriteRenderer>();
    nibiru = GameObject.Find("Nibiru");
    StartCoroutine("Die");
  }
	
	// Update is called once per frame
	void Update () {
    Vector3 targetVelocity = Vector3.right * 1f * speed * Time.deltaTime;
    // Translate works in local space, so after SetDirection(-1) rotates it 180 degrees, the same
    // call moves it left.
    transform.Translate(new Vector3(targetVelocity.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0));

    if (!wardDropped) {
      // wardDropped limits the drop to the first frame inside the 0.6-unit-wide window around
      // Nibiru's x.
      if (transform.position.x > nibiru.transform.position.x-0.3) {
        if (transform.position.x < nibiru.transform.position.x + 0.3) {
          Instantiate(ward, transform.position, Quaternion.identity);
          wardDropped = true;
        }
      }
    }
  }

  public override void Damage(float damage) {
    health -= damage;
    if (health <= 0 && isDead == false) {
      GameVarsObject.Score += score;
      isDead = true;
      Destroy(gameObject);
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

  public void SetDirection(int dir) {
    if (dir == -1) {
      transform.rotation = Quaternion.Euler(0, 0, 180);
    }
  }
  IEnumerator Die() {
    yield return new WaitForSeconds(16f);
    Destroy(gameObject);
  }
}
