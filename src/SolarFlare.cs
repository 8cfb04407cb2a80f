/*
 * Sets the flare moving along its local down direction at force units per second and removes it
 * after 5 s. It damages only a Player it collides with, and a hit does not destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarFlare : MonoBehaviour
{
    private Rigidbody2D rb;
    public float force = 1f;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Velocity is assigned directly, so the body's mass does not change the speed.
        rb.velocity = -transform.up * force;
        StartCoroutine("SolarFlareDeath");
    }

    private void FixedUpdate()
    {
    }

    private void CosineMovement()
    {
        transform.Translate(0.005f * Mathf.Cos(2 * Time.time), 0.005f * Mathf.Sin(2 * Time.time), 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }

    private IEnumerator SolarFlareDeath()
    {
        yield return new WaitForSeconds(5.0f);
        Destroy(gameObject);
    }
}
