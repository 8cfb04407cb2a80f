/*
 * A bat enemy that fades in, bobs up and down while it is alive and the game is unpaused, and
 * flashes when hit. When its health runs out it plays a death animation, rolls a weapon pickup,
 * adds score and removes itself. Start hides the sprite and launches the fade. The collider is
 * only enabled once the fade finishes, so the bat cannot be hit while still invisible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bat : Enemy
{
    public GameObject spread;
    public float score;

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;

    public Bat()
    {
        // Twenty health. Damage subtracts from this, and the bat dies at zero or below.
        health = 20f;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine("FadeIn");
    }

    // strange doesn't work without being coroutine
    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.25f);
        // Eleven steps with i from 0 to 10 set alpha to 0.0, 0.1 … 1.0, so after the 0.25-second
        // delay the fade takes about 1.1 seconds.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f*i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
    }

    void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            SineMovement();
        }
    }

    void SineMovement()
    {
        // The vertical offset per frame is 0.0025·sin(2t), giving a drift with a period of about π
        // seconds. It is applied per frame and not scaled by deltaTime.
        transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2 * Time.time), 0f));
    }

    public override void Damage(float damage)
    {
        health -= damage;
        // The isDead check keeps a later lethal hit from starting Die a second time.
        if (health <= 0f && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        } else
        {
            StartCoroutine("Flash");
        }
    }

    // flashes 2x for damage indicator
    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die()
    {
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        // Gives the death animation 0.417 seconds before the object is destroyed.
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
