/*
 * An enemy with 100 starting health. Damage flashes the sprite on a hit and, the first time health
 * falls to zero, switches the animator to its death state, disables the collider and starts Death.
 * Death lets the body drift under light gravity for one second before destroying it.
 */
using UnityEngine;
using System.Collections;

public class Brain : Enemy
{
  public GameObject pinkBullet;
  private bool isDead = false;
  public float thrust = 5f;

  SpriteRenderer sr;
  Animator animator;
  BoxCollider2D box;
  Rigidbody2D rb;

  public Brain()
  {
    health = 100;
  }

  // Use this for initialization
  void Start()
  {
    sr = GetComponent<SpriteRenderer>();
    animator = GetComponent<Animator>();
    box = GetComponent<BoxCollider2D>();
    rb = GetComponent<Rigidbody2D>();
  }

  // Update is called once per frame
  void Update()
  {

  }
  public override void Damage(float damage)
  {
    health -= damage;
    // The isDead flag keeps a second lethal hit from restarting Death.
    if (health <= 0 && isDead == false)
    {
      animator.SetBool("isDead", true);
      box.enabled = false;
      StartCoroutine("Death");
      isDead = true;
    }
    else
    {
      StartCoroutine("Flash");
    }
  }
  IEnumerator Flash()
  {
    for (int i = 0; i < 2; i++)
    {
      sr.enabled = false;
      yield return new WaitForSeconds(.025f);
      sr.enabled = true;
      yield return new WaitForSeconds(.025f);
    }
  }
  IEnumerator Death()
  {
    rb.gravityScale = 0.01f;
    yield return new WaitForSeconds(1f);
    Destroy(gameObject);
  }
}
