/*
 * Small enemy that drifts down with a sideways sine wobble and is removed below y -3. Touching the
 * player damages the player and kills the bug. Shots reduce health: a hit that leaves it alive
 * makes it flash, and a lethal hit plays the death animation. After a short delay, death adds the
 * score and destroys the bug.
 */
using System.Collections; 
using System.Collections.Generic;
using UnityEngine;

public class SpaceBug : Enemy
{
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    private bool isDead; 
    public float thrust = 5.0f;
    public int score = 50;
    public SpaceBug()
    {
        health = 3.0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        // A single downward push at spawn. After that the rigidbody carries the motion.
        rb.AddForce(-transform.up * thrust);

        float randomScale = Random.Range(0.8f, 1.0f);
        transform.localScale = new Vector3(randomScale, randomScale, 1.0f);
    }

    private void FixedUpdate()
    {
        // The sideways step depends on height, so the bug weaves as it falls. It runs each physics
        // step.
        transform.Translate(0.003f * Mathf.Sin(9 * transform.position.y), 0.0f, 0.0f);
        if (transform.position.y < -3.0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player")
        {
            // Sends Damage with no argument to the player object.
            collision.gameObject.SendMessage("Damage");
            animator.SetBool("isDead", true);
            // Disabling the collider stops further collisions and hits while the death animation
            // plays.
            box.enabled = false;
            // Death adds score, so a bug that rams the player still scores.
            StartCoroutine("Death");
            isDead = true;
            return;
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        // Once health is 0 or below, later hits skip both branches' effects except Flash.
        if (health <= 0 && !isDead)
        {
            animator.SetBool("isDead", true);
            box.enabled = false;
            StartCoroutine("Death");
            isDead = true;
        } else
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
        // The score is added only after this delay, just before destruction.
        yield return new WaitForSeconds(0.33f); //wait for animation to finish
        GameVarsObject.Score += score;
        Destroy(gameObject);
    }
}
