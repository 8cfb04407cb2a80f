/*
 * A breakable shield tied to the parent VakternEye. At zero health it plays its broken animation,
 * turns off its collider and schedules RestoreShield after restoreTime seconds. RestoreShield
 * refills health to maxHealth and re-enables the collider. Both breaking and restoring are skipped
 * once the eye is dead, so the shield stays in whatever state it was in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VakternShield : Enemy
{
    Animator animator;
    SpriteRenderer sr;
    CircleCollider2D circle;
    VakternEye eye;

    public float maxHealth = 15f; // Shield restores
    public float restoreTime = 5f;

    public VakternShield()
    {
        // Base is Enemy
        health = 15f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaces the constructor's 15 with the inspector value of maxHealth.
        health = maxHealth;

        // UnityEngine stuff
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();

        eye = GetComponentInParent<VakternEye>();
    }

    public void RestoreShield()
    {
        if (!eye.isDead)
        {
            animator.SetBool("isDead", false);
            health = maxHealth;
            circle.enabled = true;

            isDead = false;
        }
    }

    IEnumerator RestoreShieldRoutine()
    {
        yield return new WaitForSeconds(restoreTime);
        RestoreShield();
    }

    override public void Damage(float damage)
    {
        health = health - damage;

        // Once broken, the shield only flashes on further hits, and its health keeps falling until
        // RestoreShield resets it.
        if (health <= 0 && !isDead && !eye.isDead)
        {
            isDead = true;
            circle.enabled = false;

            animator.SetBool("isDead", true);

            StartCoroutine(RestoreShieldRoutine());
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
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }
}
