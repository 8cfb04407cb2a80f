/*
 * Controls a skull enemy that orbits the death comet. Start hides it at zero scale with its
 * collider off; Spawn then grows it in and marks it ready, while FluctuateDistance keeps varying
 * its orbit radius. FixedUpdate moves it around a centre that follows the transform given to
 * SetOriginAngle. Shooting only works while the skull is alive and ready. Lethal damage hides the
 * skull without destroying it, so Respawn can bring it back at full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skull : Enemy
{
    private float angle;
    private Vector3 center;

    /// <summary>
    /// Holds the health recorded in Start, which Respawn restores.
    /// </summary>
    private float maxHealth;

    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    new ParticleSystem particleSystem;

    GameObject camera;
    ScreenShake screenShake;

    Transform deathComet;

    public UbhShotCtrl ubhShotCtrl;

    bool isReady = false;
    public bool isAttacking = false;

    public float distance = 1f;
    public float rotateSpeed = 0.5f;

    public int fluctuationRange = 5;

    public Skull()
    {
        health = 5;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        maxHealth = health;
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        circle.enabled = false;
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        StartCoroutine("Spawn");
        StartCoroutine("FluctuateDistance");
    }

    public void StartShoot()
    {
        if (!isDead)
        {
            StartCoroutine("Shoot");
        }
    }

    IEnumerator Shoot()
    {
        if (!isDead && isReady)
        {
            isAttacking = true;
            animator.SetBool("isShooting", true);

            UbhRandomShot ubhRandomShot = ubhShotCtrl.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>();
            // The random shot's centre angle is picked between 120 and 240 degrees for each
            // volley.
            ubhRandomShot.m_randomCenterAngle = Random.Range(120f, 240f);
            ubhShotCtrl.StartShotRoutine();

            // Polls every 0.1 s until the controller finishes, keeping isAttacking true for the
            // whole volley.
            while (ubhShotCtrl.shooting)
            {
                yield return new WaitForSeconds(0.1f);
            }
            animator.SetBool("isShooting", false);
            isAttacking = false;
        }
    }

    IEnumerator Spawn()
    {
        // Scale steps by 0.1 up to about 1.1; collision and shooting stay off until the loop ends.
        for (float i = 0; i <= 1.1f; i += 0.1f)
        {
            gameObject.transform.localScale = new Vector3(i, i, i);
            yield return new WaitForSeconds(0.1f);
        }

        circle.enabled = true;
        isReady = true;
    }

    IEnumerator FluctuateDistance()
    {
        while (true)
        {
            // With fluctuationRange 5, the radius grows by 0.05 over 0.5 s and then shrinks back,
            // repeating for the object's lifetime.
            for (int i = 0; i < fluctuationRange; i++)
            {
                distance += 0.01f;
                yield return new WaitForSeconds(0.1f);
            }
            for (int i = 0; i < fluctuationRange; i++)
            {
                distance -= 0.01f;
                yield return new WaitForSeconds(0.1f);
            }
        }
        
    }

    private void FixedUpdate()
    {
        Spin();

        // Spin has already used the previous centre, so the skull trails the comet by one physics
        // step.
        if (deathComet)
        {
            SetCenter(deathComet.position);
        }
    }

    void Spin()
    {
        angle += rotateSpeed * Time.deltaTime;
        // Angle 0 puts the skull directly above the centre, and growing angles move it clockwise;
        // for example, angle π/2 puts it distance units to the right.
        Vector3 offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * distance;
        transform.position = center + offset;
    }

    public void SetOriginAngle(float angle, Vector3 center, Transform deathComet)
    {
        this.angle = angle;
        this.center = center;
        this.deathComet = deathComet;
    }

    public void SetCenter(Vector3 center)
    {
        this.center = center;
    }

    public void Respawn()
    {
        if (isDead)
        {
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            health = maxHealth;
            isDead = false;
            isReady = false;
            sr.enabled = true;
            particleSystem.Play();
            animator.SetBool("isDead", false);
            StartCoroutine("Spawn");
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;

        // Only the first drop to zero or below starts Death; any later hit just flashes.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine("Death");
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
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    /// <summary>
    /// The sprite is hidden after the 0.208 s animation, but the object is kept so Respawn can
    /// reuse it.
    /// </summary>
    IEnumerator Death()
    {
        screenShake.TriggerShake(0.3f, 3 * .006f);
        yield return new WaitForSeconds(0.208f);
        sr.enabled = false;
        particleSystem.Stop();
    }
}
