/*
 * Runs one of the boss's two hands: it fades in, orbits in place and waits for the boss to start
 * one of three attacks through its public Start methods. The spawner must call Init before Start,
 * because Init supplies the boss object and the SpriteRenderer that Start, the fades and Flash
 * use. Update picks the per-frame motion from isCircling and isDead: an orbit by default, a
 * vertical bob during the squeeze sweep and a slow fall after death. Damage lowers the hand's
 * health and forwards the same amount to the boss. Die plays a shorter explosion sequence before
 * destroying the hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OgreHand : Enemy
{
    public GameObject[] explosions;
    public float score;

    public Color lightOrange;
    public Color orange;
    public Color red;

    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;


    public UbhShotCtrl shotControllerOne;
    public UbhShotCtrl shotControllerTwo;
    public UbhShotCtrl shotControllerThree;

    GameObject ogre;
    GameObject camera;

    /// <summary>
    /// Set per prefab. The right hand (false) has its sprite flipped, orbits half a turn out of
    /// phase and moves to the mirrored side during attacks.
    /// </summary>
    public bool isLeftHand = true;
    /// <summary>
    /// Selects CircleMovement in Update. Move clears it for the sweep and sets it again when the
    /// hand returns.
    /// </summary>
    bool isCircling = true;

    /// <summary>
    /// Move sets this before each leg, so the value chosen in Start does not decide the sweep.
    /// </summary>
    float direction = -1;

    public OgreHand()
    {
        health = 150f;
        isDead = false;
    }

    void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        circle.enabled = false;

        if (!isLeftHand)
        {
            // Uses the sr that Init assigned; it would still be null here if Init had not run
            // first.
            sr.flipX = true;
            direction = 1f;
        }

        StartCoroutine("FadeIn");
    }

    public void Init(GameObject ogre)
    {
        this.ogre = ogre;
        sr = GetComponent<SpriteRenderer>();
        sr.material.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// The 0.25 s lead-in matters because Shoot and PatternShot start FadeIn only 1 s after
    /// FadeOut. FadeOut needs 1.1 s, so it finishes before the alpha starts rising at 1.25 s.
    /// </summary>
    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        // The collider returns only once the hand is fully visible. FadeOut turns it off first, so
        // the hand cannot be hit while it relocates.
        circle.enabled = true;
    }

    IEnumerator FadeOut()
    {
        circle.enabled = false;

        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartHandAttack()
    {
        StartCoroutine("Move");
    }

    /// <summary>
    /// Makes one outward-and-back sweep, stepping 0.01 units every 0.05 s (0.2 units per second)
    /// out to x = ±1.5 and back to ±0.45. Starting near ±0.45, each leg takes about 105 steps,
    /// roughly 10.5 s in total, which fits the boss's 15 s window. Each branch ends with break, so
    /// the outer loop runs at most once.
    /// </summary>
    IEnumerator Move()
    {
        isCircling = false;

        int buffer = 0;

        bool isShooting = false;

        while (!isDead)
        {
            yield return new WaitForSeconds(0.05f);

            // Controller one fires once, at the start of the sweep.
            if (!isShooting && !isDead)
            {
                isShooting = true;
                shotControllerOne.StartShotRoutine();
            }

            animator.SetBool("isSqueezing", true);

            if (isLeftHand)
            {
                direction = -1f;

                while (transform.position.x > -1.5f)
                {
                    transform.Translate(new Vector3(0.01f * direction, 0f, 0f));
                    yield return new WaitForSeconds(0.05f);
                }

                direction = 1f;

                while (transform.position.x < -0.45f)
                {
                    transform.Translate(new Vector3(0.01f * direction, 0f, 0f));
                    yield return new WaitForSeconds(0.05f);
                }

                animator.SetBool("isSqueezing", false);
                isShooting = false;
                isCircling = true;

                break;
            }
            else
            {
                direction = 1f;

                while (transform.position.x < 1.5f)
                {
                    transform.Translate(new Vector3(0.01f * direction, 0f, 0f));
                    yield return new WaitForSeconds(0.05f);
                }

                direction = -1f;

                while (transform.position.x > 0.45f)
                {
                    transform.Translate(new Vector3(0.01f * direction, 0f, 0f));
                    yield return new WaitForSeconds(0.05f);
                }

                animator.SetBool("isSqueezing", false);
                isShooting = false;
                isCircling = true;

                break;
            }
        }

        isShooting = false;
    }

    public void StartShooting()
    {
        StartCoroutine("Shoot");
    }

    /// <summary>
    /// Moves to the far side (the left hand to x = 2, the right to x = -2, with y within 0.2),
    /// fires controller two 20 times 0.25 s apart, then returns. oldPos is a Vector2, so restoring
    /// it sets z to 0.
    /// </summary>
    IEnumerator Shoot()
    {
        StartCoroutine("FadeOut");
        yield return new WaitForSeconds(1f);

        Vector2 oldPos = transform.position;

        if (isLeftHand)
        {
            transform.position = new Vector3(2f, Random.Range(-0.2f, 0.2f), 0f);
        }
        else
        {
            transform.position = new Vector3(-2f, Random.Range(-0.2f, 0.2f), 0f);
        }

        StartCoroutine("FadeIn");

        yield return new WaitForSeconds(1f);

        animator.SetBool("isShooting", true);

        for (int i = 0; i < 20; i++)
        {
            if (isDead)
            {
                break;
            }

            shotControllerTwo.StartShotRoutine();
            yield return new WaitForSeconds(0.25f);
            animator.SetTrigger("ContinueShooting");
        }

        // After death the hand stays where it is and does not fade back.
        if (!isDead)
        {
            animator.SetBool("isShooting", false);
            yield return new WaitForSeconds(1f);

            StartCoroutine("FadeOut");
            yield return new WaitForSeconds(1f);

            transform.position = oldPos;

            StartCoroutine("FadeIn");
        }
    }

    public void StartPatternShot()
    {
        StartCoroutine("PatternShot");
    }

    /// <summary>
    /// Moves to a fixed spot at x = ±1.2, y = 0.3 in the palm pose and fires controller three three
    /// times, 8 s apart. The whole routine takes about 28 s, the window the boss waits.
    /// </summary>
    IEnumerator PatternShot()
    {
        StartCoroutine("FadeOut");
        yield return new WaitForSeconds(1f);

        Vector2 oldPos = transform.position;

        if (isLeftHand)
        {
            transform.position = new Vector3(-1.2f, 0.3f, 0f);
        }
        else
        {
            transform.position = new Vector3(1.2f, 0.3f, 0f);
        }

        animator.SetBool("ogrePalm", true);

        StartCoroutine("FadeIn");
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 3; i++)
        {
            if (isDead)
            {
                break;
            }

            shotControllerThree.StartShotRoutine();
            yield return new WaitForSeconds(8f);
        }

        // Unlike in Shoot, the return fade runs even if the hand died during the loop.
        StartCoroutine("FadeOut");
        yield return new WaitForSeconds(1f);

        animator.SetBool("ogrePalm", false);

        transform.position = oldPos;

        StartCoroutine("FadeIn");
        yield return new WaitForSeconds(1f);
    }



    // Update is called once per frame
    void Update()
    {
        if (!GameIsPaused())
        {
            if (!isDead)
            {
                if (!isCircling)
                {
                    SineMovement();
                }
                else
                {
                    CircleMovement();
                }
            }
            else
            {
                // Stopping the controllers and their coroutines every frame after death also halts
                // any routine that is still running inside them.
                shotControllerOne.StopShotRoutine();
                shotControllerOne.StopAllCoroutines();
                shotControllerTwo.StopShotRoutine();
                shotControllerTwo.StopAllCoroutines();
                shotControllerThree.StopShotRoutine();
                shotControllerThree.StopAllCoroutines();

                // Moves down 0.001 units per frame, so the fall speed follows the frame rate.
                SlowFall();
            }
        }
    }

    /// <summary>
    /// Each frame steps y by 0.0025 * sin(2t); summed over frames, this bobs the hand up and down
    /// around its position.
    /// </summary>
    void SineMovement()
    {
        transform.Translate(new Vector3(
            0f,
            0.0025f * Mathf.Sin(2 * Time.time),
            0f
        ));
    }

    /// <summary>
    /// Each frame adds (cos 2t, sin 2t) * 0.0025, a step whose direction rotates with time, so the
    /// hand traces a small circle. The right hand negates both components, which puts it half a
    /// turn out of phase.
    /// </summary>
    void CircleMovement()
    {
        if (isLeftHand)
        {
            transform.Translate(new Vector3(
                0.0025f * Mathf.Cos(2 * Time.time),
                0.0025f * Mathf.Sin(2 * Time.time),
                0f
            ));
        }
        else
        {
            transform.Translate(new Vector3(
               -0.0025f * Mathf.Cos(2 * Time.time),
               -0.0025f * Mathf.Sin(2 * Time.time),
                0f
            ));
        }
    }

    void SlowFall()
    {
        transform.Translate(new Vector3(
            0f,
            -0.001f,
            0f
        ));
    }

    public override void Damage(float damage)
    {
        health -= damage;

        // SendMessage runs HandDamage immediately, and the full damage reaches the boss even when
        // it exceeds this hand's remaining health. If that kills the boss, it calls KillHand on
        // this hand first, so isDead is already true below; Die starts only once and this call
        // just flashes.
        ogre.SendMessage("HandDamage", damage);


        if (health <= 0 && !isDead)
        {
            isDead = true;

            circle.enabled = false;

            StartCoroutine("Die");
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

    /// <summary>
    /// Called by the boss on its defeat. It skips the health check, so a living hand still grants
    /// its pickups and score; a hand already dying is left to its own Die.
    /// </summary>
    public void KillHand()
    {
        Debug.Log("kill this hand");
        if (!isDead)
        {
            isDead = true;
            StartCoroutine("Die");
        }
    }

    /// <summary>
    /// Forces the sprite opaque, then plays 10 bursts of 1 or 2 explosions within 0.21 units. On
    /// the KillHand path the collider stays on until FadeOut runs.
    /// </summary>
    IEnumerator Die()
    {
        animator.SetBool("isDead", true);

        shotControllerOne.StopShotRoutine();
        shotControllerTwo.StopShotRoutine();
        shotControllerThree.StopShotRoutine();

        sr.material.color = new Color(1, 1, 1, 1);

        HandleWeaponPickups(dropRate, 2);

        HandleScore(score);

        for (int i = 0; i < 10; i++)
        {
            int max = Random.Range(1, 3);

            for (int j = 0; j < max; j++)
            {
                int explosion = Random.Range(0, explosions.Length);
                Instantiate(
                    explosions[explosion],
                    transform.position + new Vector3(
                        Random.Range(-0.21f, 0.21f),
                        Random.Range(-0.21f, 0.21f),
                        0f),
                    Quaternion.identity
                );

                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }

            // FadeOut starts at the sixth burst and turns the collider off.
            if (i == 5)
            {
                StartCoroutine("FadeOut");
            }

            camera.SendMessage("BeginShortestShake", 0.005f);

            yield return new WaitForSeconds(0.1f);
        }



        Destroy(gameObject);
    }
}
