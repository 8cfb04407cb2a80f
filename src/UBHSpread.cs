/*
 * Damages a Player or Ally it collides with and destroys itself on any collision. When
 * dieAfterSetTime is set, after deathTime it stops its particles and hides its sprite and
 * collider, and it is destroyed 1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UBHSpread : MonoBehaviour
{
    public float deathTime = 10f;     //Specifically for Bishop's Mega laser
    public bool dieAfterSetTime = false;

    private Vector3 randomPosition;
    private bool isDead = false;

    private SpriteRenderer sr;
    private CircleCollider2D circle;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();

        // Without dieAfterSetTime, the object lasts until it collides with something.
        if (dieAfterSetTime)
            StartCoroutine("Die");
    }

    private void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        isDead = true;
        Destroy(gameObject);
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        isDead = true;

        // Needs a ParticleSystem on itself or a child; the 1 s wait lets emitted particles fade.
        GetComponentInChildren<ParticleSystem>().Stop();
        sr.enabled = false;
        circle.enabled = false;
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
