/*
 * The visible, hittable body of a Cyclops1. It stays hidden, uncollidable and unanimated for
 * waitTime seconds, then shows itself and tells its parent to start spawning. Hits it receives are
 * forwarded to the parent's Damage. Touching a Player or Ally sends that object a Damage message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops1Child : Enemy
{
    public float waitTime;

    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;

    public Cyclops1Child()
    {
        // Health stays at zero here because damage is passed to the parent.
        health = 0f;
        isDead = false;
        healable = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        sr.enabled = false;
        box.enabled = false;
        animator.enabled = false;
        StartCoroutine("WaitTime");
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(waitTime);
        sr.enabled = true;
        box.enabled = true;
        animator.enabled = true;
        // Relies on the object having a parent. The parent's StartSpawn begins its shooting and
        // movement schedule.
        transform.parent.gameObject.SendMessage("StartSpawn");
    }

    public void Damage(float x)
    {
        transform.parent.gameObject.SendMessage("Damage", x);
    }

    public void SetWaitTime(float x)
    {
        // Must be called before Start runs, since the wait length is read when WaitTime begins.
        waitTime = x;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }
}
