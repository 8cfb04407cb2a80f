/*
 * A stationary enemy that heals objects near it and expires after eight seconds; a lethal hit adds
 * its score and destroys it immediately.
 */
using UnityEngine;
using System.Collections;

public class HealingWard : Enemy {
  public float range = 0.35f;
  public LayerMask mask;
  public int score = 50;

  SpriteRenderer sr;
  bool isDead = false;

  public HealingWard() {
    health = 5;
  }

  // Use this for initialization
  void Start () {
    sr = GetComponent<SpriteRenderer>();
    StartCoroutine("Heal");
    StartCoroutine("Death");
  }

  IEnumerator Heal() {
    // The loop stops once health reaches zero, though a lethal Damage already destroys the object.
    while (health > 0) {
      yield return new WaitForSeconds(0.5f);
      // Every 0.5 seconds, each collider on the mask layers within range gets a Heal message
      // carrying 5; for a Block this adds 5 health, up to its maximum.
      Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, range, mask);
      for (int i = 0; i < hitColliders.Length; i++) {
        if (hitColliders[i] != null) {
          hitColliders[i].gameObject.SendMessage("Heal", 5f);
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
  IEnumerator Death() {
    yield return new WaitForSeconds(8f);
    Destroy(gameObject);
  }
}
