/*
 * Tracks a destructible block's health. Damage subtracts and flashes the sprite, and reaching zero
 * makes the collider a trigger while Update hides the sprite; Heal adds health up to the starting
 * value and turns both back on.
 */
using UnityEngine;
using System.Collections;

public class Block : MonoBehaviour
{

  float maxHealth;
  public float health = 5f;

  // Use this for initialization
  SpriteRenderer spriteRenderer;
  BoxCollider2D box;

  void Start()
  {
    // The inspector value of health at start becomes the cap that Heal clamps to.
    maxHealth = health;
    spriteRenderer = GetComponent<SpriteRenderer>();
    box = GetComponent<BoxCollider2D>();
  }

  // Update is called once per frame
  void Update()
  {
    if (health <= 0)
    {
      spriteRenderer.enabled = false;
    }
  }

  public void Damage(float damage)
  {
    health -= damage;

    if (health <= 0)
    {
      box.isTrigger = true;
    }

    if (gameObject.activeSelf)
    {
      StartCoroutine("Flash");
    }
  }
  IEnumerator Flash()
  {
    for (int i = 0; i < 2; i++)
    {
      spriteRenderer.enabled = false;
      yield return new WaitForSeconds(.025f);
      spriteRenderer.enabled = true;
      yield return new WaitForSeconds(.025f);
    }
  }

  public void Heal(float x)
  {
    health += x;
    if (health > maxHealth)
    {
      health = maxHealth;
    }
    spriteRenderer.enabled = true;
    box.isTrigger = false;
  }
}
