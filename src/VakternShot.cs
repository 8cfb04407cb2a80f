/*
 * A boss projectile that grows from nothing, starts falling under gravity, and after deathTime
 * shrinks and vanishes. Grow drives this whole lifecycle. The collider stays off until the shot
 * reaches full size. Gravity is either the value from SetGravityScale or a random +0.4 or -0.4.
 * Touching anything destroys the shot with a small explosion and damages a Player or Ally it hits.
 * Being shot down instead fires numBulletsToSpawn bullets aimed roughly at the player, then
 * destroys the shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VakternShot : Enemy
{
    Player player;
    Rigidbody2D rb;
    CircleCollider2D circle;
    SpriteRenderer sr;

    public GameObject bullet;

    public float rotationSpeed;

    public float deathTime;

    public float appliedGravity;

    public AudioSource fallSound;

    public int numBulletsToSpawn = 3;

    public VakternShot()
    {
        // Base is Enemy
        isDead = false;
        health = 3f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Find player
        player = FindObjectOfType<Player>();

        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();

        circle.enabled = false;

        StartCoroutine(Grow());
    }

    public void SetGravityScale(float x)
    {
        appliedGravity = x;
    }

    IEnumerator Grow()
    {
        transform.localScale = Vector3.zero;

        // Scale rises by 0.05 every 0.1 s, from 0 to about 1 in roughly 2 s, before the collider
        // turns on.
        for (float i = 0f; i <= 1.05f; i += 0.05f)
        {
            transform.localScale = new Vector3(1f * i, 1f * i, 1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        circle.enabled = true;

        // Zero means no gravity was set, or 0 was passed, so the shot gets a random 0.4 downward
        // or upward.
        if (appliedGravity == 0f)
        {
            rb.gravityScale = Random.Range(0, 2) == 1 ? -0.4f : 0.4f;
        }
        else
        {
            rb.gravityScale = appliedGravity;
        }

        fallSound.Play();

        yield return new WaitForSeconds(deathTime);

        // The mirror of the growth: about 2 s of 0.05 steps back down to near 0.
        for (float i = 1f; i >= 0f; i -= 0.05f)
        {
            transform.localScale = new Vector3(1f * i, 1f * i, 1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        Destroy(gameObject);
    }

    IEnumerator ShootAtPlayer()
    {
        for (int i = 0; i < numBulletsToSpawn; i++)
        {
            float mod = GetPlayersAngle();
            // Each bullet gets the negated player angle plus up to 5 degrees of spread either way.
            // An angle of 30 gives a z rotation between -35 and -25.
            mod = Random.Range(-mod - 5f, -mod + 5f);

            Vector3 spawnPoint = transform.position - new Vector3(0f, 0.05f, 0f);

            GameObject newBullet = Instantiate(bullet, transform.position, Quaternion.Euler(0f, 0f, mod));

            yield return new WaitForSeconds(0.1f);
        }

        // Destroying the object also ends the Grow coroutine, since coroutines stop with their
        // GameObject.
        Destroy(gameObject);
    }

    float GetPlayersAngle()
    {
        if (player)
        {
            Vector2 diff = transform.position - player.transform.position;
            // Vector2.Angle only returns 0 to 180, so the sign comes from whether the shot is
            // below or above the player.
            var direction = transform.position.y < player.transform.position.y ? -1f : 1f;
            return Vector2.Angle(-Vector2.right, diff) * direction;
        }

        // With no player found, bullets spread around 0 degrees.
        return 0f;
    }

    void FixedUpdate()
    {
        if (!isDead)
        {
            Rotate();
        }
    }

    void Rotate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so rotationSpeed is in
        // degrees per second.
        rb.MoveRotation(rb.rotation + (rotationSpeed * Time.deltaTime));
    }

    void SpawnExplosion()
    {
        var explosionManager = FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 1, 0f, sr.material.GetColor("_FlashColor"));
    }

    override public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }

        SpawnExplosion();

        Destroy(gameObject);
    }

    override public void Damage(float damage)
    {
        health = health - damage;

        // While ShootAtPlayer runs the shot is dead but still visible, and further hits only flash
        // it.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;

            SpawnExplosion();

            StartCoroutine(ShootAtPlayer());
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
