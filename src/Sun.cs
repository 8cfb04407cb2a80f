/*
 * Spinning enemy with random starting rotation and health. Once first seen on screen, it fires sun
 * beams in random directions until it dies. It destroys itself once it leaves view again. Each
 * non-lethal hit flashes it and shrinks it a little; a lethal hit starts the death animation and
 * stops the firing loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sun : Enemy
{
    public GameObject sunBeam;
    public float rotationSpeed = 5.0f;

    private Rigidbody2D rb;
    private Animator animator;
    private SpriteRenderer sr;

    private bool isReady;
    public Sun()
    {
        health = 25.0f;
        isDead = false;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        rb.rotation = Random.Range(0.0f, 360.0f);
        // Example: a base of 25 gives a starting health between 12.5 and 25.
        health = Random.Range(health / 2, health);
    }

    // Update is called once per frame
    void Update()
    {
        // isReady makes sure the fire loop starts once. It also arms the later check, so the sun
        // is not destroyed before it has ever been on screen.
        if (sr.isVisible && !isReady)
        {
            StartCoroutine("Shoot");
            isReady = true;
        } else if (!sr.isVisible && isReady)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        Spin();
    }

    void Spin()
    {
        // Runs from FixedUpdate, so deltaTime here is the fixed step. rotationSpeed is degrees per
        // second.
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    IEnumerator ShootUp()
    {
        while (!isDead)
        {
            int count = (int)health / 2;
            for (int i = 0; i < count; i++)
            {
                Instantiate(sunBeam, transform.position, Quaternion.Euler(0f, 0f, Random.Range(-10.0f, 10.0f) + 92.5f + rb.rotation));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator ShootLeft()
    {
        while (!isDead)
        {
            int count = (int)health / 2;
            for (int i = 0; i < count; i++)
            {
                Instantiate(sunBeam, transform.position, Quaternion.Euler(0f, 0f, Random.Range(-10.0f, 10.0f) + 232.5f + rb.rotation));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator ShootRight()
    {
        while (!isDead)
        {
            int count = (int)health / 2;
            for (int i = 0; i < count; i++)
            {
                Instantiate(sunBeam, transform.position, Quaternion.Euler(0f, 0f, Random.Range(-10.0f, 10.0f) + 312.5f + rb.rotation));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator Shoot()
    {
        while (!isDead)
        {
            // The angle is a world angle from -120 to 120 and ignores the sun's own spin. The next
            // shot follows after a random 0.01 to 4 seconds.
            Instantiate(sunBeam, transform.position, Quaternion.Euler(0f, 0f, Random.Range(-120.0f, 120.0f)));
            yield return new WaitForSeconds(Random.Range(0.01f, 4.0f));
        }

    }

    public override void Damage(float damage)
    {
        health -= damage;
        // Three cases. A lethal first hit only marks death. A hit while alive flashes and shrinks.
        // A hit after death only flashes.
        if (health <= 0 && !isDead)
        {
            animator.SetBool("isDead", true);
            isDead = true;
        } else if (health > 0 && !isDead)
        {
            StartCoroutine("Flash");
            Shrink();
        } else
        {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            // Sets a flash parameter on the sprite's material twice in quick succession. The
            // shader must expose _FlashAmount.
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }

    void Shrink()
    {
        // Each hit removes 0.015 from x and y scale until x is no longer above 0.5. From scale 1,
        // that takes about 34 hits.
        if (transform.localScale.x > 0.5f)
        {
            transform.localScale = transform.localScale - new Vector3(0.015f, 0.015f, 0f);
        }
    }
}
