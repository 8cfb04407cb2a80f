/*
 * A short-lived enemy that is pushed upward once at start, deals 10 damage to whatever enters its
 * trigger and ignores damage to itself. It shakes the camera whenever it becomes visible and
 * destroys itself after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidBossFlyer : Enemy
{
    Rigidbody2D rb;
    public float force;
    GameObject camera;

    public SquidBossFlyer()
    {
        health = 0;
        isDead = false;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(Vector2.up * force);
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("Die");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (null != collision.gameObject.transform)
            collision.gameObject.SendMessage("Damage", 10f);
    }

    /// <summary>
    /// The empty override means hits never harm it.
    /// </summary>
    public override void Damage(float damage) { }

    void OnBecameVisible()
    {
        camera.SendMessage("BeginMedShake", 0.003f);
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
