/*
 * A floating enemy that bobs in place and, after a countdown, bursts into a bullet pattern unless
 * it is killed first. Start caches components and launches the Explode timer. Damage lowers health
 * and either flashes the sprite or, at zero health, hides it and destroys it after a short delay.
 * Both paths share the isDead flag, so a bomb killed before the countdown ends never fires its
 * shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletBomb : Enemy
{
    ParticleSystem particles;

    public UbhShotCtrl shotController;

    public GameObject redCoverExplosion;

    public float countdown = 4f;

    SpriteRenderer sr;
    CircleCollider2D circle;

    GameObject camera;

    BulletBomb()
    {
        // Base is Enemy
        health = 5f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Get components
        particles = GetComponentInChildren<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();

        // Grab the camera
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("Explode");
    }

    IEnumerator Explode()
    {
        // isDead is checked only after the full countdown. With the default 4 seconds, a kill at
        // 3.9 seconds still stops the burst.
        yield return new WaitForSeconds(countdown);
        if (!isDead)
        {
            Instantiate(redCoverExplosion, transform.position, Quaternion.identity);

            // The sprite is hidden but the object stays alive so the shot controller can keep
            // running.
            sr.enabled = false;
            shotController.StartShotRoutine();
        }
    }

    // Called by an animation
    public void DestroyBulletBomb()
    {
        Destroy(this.gameObject);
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
        // Adds 0.0025 * sin(2t) every frame, so the vertical step swings between about +0.0025 and
        // -0.0025 units per frame.
        transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2 * Time.time), 0f));
    }

    override public void Damage(float damage)
    {
        health = health - damage;

        // The !isDead test keeps later hits from starting Die again or shaking the camera a second
        // time.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            camera.SendMessage("BeginShortShake", 0.003f);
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

    IEnumerator Die()
    {
        Instantiate(redCoverExplosion, transform.position, Quaternion.identity);

        sr.enabled = false;
        circle.enabled = false;

        yield return new WaitForSeconds(0.100f);
        Destroy(this.gameObject);
    }
}
