/*
 * An enemy projectile launched once along its right vector when it spawns. It damages a Player or
 * Ally it touches, and any collision, or ten seconds passing, destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    Rigidbody2D rb;
    Animator animator;
    CircleCollider2D circle;

    public float speed = 5f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        circle = GetComponent<CircleCollider2D>();

        // A single force along the spawn rotation; after this, physics alone carries the bullet.
        rb.AddForce(transform.right * speed);

        StartCoroutine("Die");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only these two tags take damage, but every collision destroys the bullet below.
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }

        Destroy(this.gameObject);
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }

    IEnumerator Death()
    {
        rb.isKinematic = true;
        animator.SetBool("isDead", true);
        circle.enabled = false;
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
