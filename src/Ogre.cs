/*
 * Runs a boss that fades in, drifts along a figure eight around its spawn point and spawns two
 * OgreHand objects that it drives through attack phases. Start caches components, creates the
 * hands and launches the FadeIn, Blink and Shoot coroutines. Shoot then loops through three of the
 * boss's own bullet patterns, each followed by a hand attack that it waits out for a fixed time.
 * Damage arrives either directly through Damage or from a hand through HandDamage, and both lower
 * the same health. When health reaches zero, isDead is set once, and Die stops firing, kills any
 * living hands and plays the explosion sequence before destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ogre : Boss
{
    public UbhShotCtrl shotControllerOne;
    public UbhShotCtrl shotControllerTwo;
    public UbhShotCtrl shotControllerThree;
    public GameObject ogreHandLeft;
    public GameObject ogreHandRight;
    public GameObject[] explosions;
    public float score;

    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    Vector3 startPos;

    /// <summary>
    /// Die reads index 5, so the object needs at least six AudioSource components; indices 0 to 3
    /// are picked at random for yells and explosions.
    /// </summary>
    AudioSource[] sounds;

    GameObject camera;

    bool isBlinking;

    float maxHealth;

    /// <summary>
    /// HandsAreAlive and the hand helpers rely on these reading as null once a hand object is
    /// destroyed, which Unity's overloaded equality provides.
    /// </summary>
    OgreHand leftHand;
    OgreHand rightHand;

    /// <summary>
    /// These drive FigureEight: the speed scales its time argument, and the two scales set the
    /// horizontal and vertical reach around startPos. Die raises the speed to 25.
    /// </summary>
    public float figureEightSpeed = 1f;
    public float xScale = 1f;
    public float yScale = 1f;

    public Ogre()
    {
        health = 250f;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        maxHealth = health;

        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic();

        // The boss starts fully transparent with its collider off, so it cannot be hit until
        // FadeIn finishes.
        sr.material.color = new Color(1, 1, 1, 0);
        circle.enabled = false;

        // FigureEight offsets from this point every frame, so it must be captured before Update
        // first runs.
        startPos = transform.position;

        StartCoroutine("FadeIn");
        StartCoroutine("Blink");
        StartCoroutine("Shoot");

        // The hands spawn at fixed world positions, not relative to the boss. Init is called right
        // away so each hand has its SpriteRenderer and boss reference before its own Start runs.
        leftHand = Instantiate(ogreHandLeft, new Vector3(-0.45f, 0.5f, 0f),
            Quaternion.identity).GetComponent<OgreHand>();

        rightHand = Instantiate(ogreHandRight, new Vector3(0.45f, 0.55f, 0f),
            Quaternion.identity).GetComponent<OgreHand>();

        leftHand.Init(gameObject);
        rightHand.Init(gameObject);
    }

    /// <summary>
    /// Alpha rises in 11 steps of 0.1, one every 0.1 s, so the boss is opaque after about 1.1 s and
    /// only then becomes hittable.
    /// </summary>
    IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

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

    /// <summary>
    /// After a 5 s lead-in, each pass fires controllers one, two and three in turn. After each one,
    /// the hands get a window of 15, 10 and 28 s. A window ends early once both hands are gone, and
    /// with no hands the hand attacks are skipped, so the boss only repeats its own three patterns.
    /// </summary>
    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(5f);

        while (!isDead)
        {
            StartCoroutine(StartShotControllerShotRoutine(shotControllerOne, 0.5f, 5f));

            // This wait covers the 0.5 s wind-up and 5 s hold of the shot routine before the hands
            // act.
            yield return new WaitForSeconds(7f);

            if (HandsAreAlive() && !isDead)
            {
                StartHandSqueezeShot();

                for (int i = 0; i < 15; i++)
                {
                    if (!HandsAreAlive())
                    {
                        break;
                    }

                    yield return new WaitForSeconds(1f);
                }
            }

            StartCoroutine(StartShotControllerShotRoutine(shotControllerTwo, 0.5f, 7f));

            yield return new WaitForSeconds(8f);

            if (HandsAreAlive() && !isDead)
            {
                StartHandGunShot();

                for (int i = 0; i < 10; i++)
                {
                    if (!HandsAreAlive())
                    {
                        break;
                    }

                    yield return new WaitForSeconds(1f);
                }
            }

            StartCoroutine(StartShotControllerShotRoutine(shotControllerThree, 0.5f, 5f));

            yield return new WaitForSeconds(8.5f);

            if (HandsAreAlive() && !isDead)
            {
                StartPatternShot();

                // The 28 s window matches the hand's PatternShot: 1 s fade out, 1 s fade in, three
                // shots 8 s apart, then 1 s fade out and 1 s fade in.
                for (int i = 0; i < 7 * 4; i++)
                {
                    if (!HandsAreAlive())
                    {
                        break;
                    }

                    yield return new WaitForSeconds(1f);
                }
            }
        }
    }

    /// <summary>
    /// Wraps one shot-controller burst in the yell animation: a wind-up wait, one of sounds 0 to 3
    /// at a slightly lowered pitch, then the controller starts and the yell ends after endWaitTime.
    /// isDead is checked only before the wind-up, which is why Update keeps stopping the
    /// controllers after death.
    /// </summary>
    IEnumerator StartShotControllerShotRoutine(UbhShotCtrl shotController, float startWaitTime, float endWaitTime)
    {
        if (!isDead)
        {
            animator.SetBool("isYelling", true);

            yield return new WaitForSeconds(startWaitTime);

            int randomSound = Random.Range(0, 4);
            sounds[randomSound].pitch = Random.Range(0.7f, 0.75f);
            sounds[randomSound].Play();

            shotController.StartShotRoutine();

            yield return new WaitForSeconds(endWaitTime);

            // This is skipped after death because Die turns isYelling on and it must stay on.
            if (!isDead)
            {
                animator.SetBool("isYelling", false);
            }
        }
    }

    /// <summary>
    /// Sets isBlinking after a random 0.5 to 3 s pause, then waits 0.583 s before the next pause;
    /// nothing here clears the flag.
    /// </summary>
    IEnumerator Blink()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 3f));

            animator.SetBool("isBlinking", true);

            yield return new WaitForSeconds(0.583f);
        }
    }

    /// <summary>
    /// Returns true while at least one hand still exists.
    /// </summary>
    bool HandsAreAlive()
    {
        if (leftHand != null || rightHand != null)
        {
            return true;
        }

        return false;
    }

    void StartHandSqueezeShot()
    {
        if (!isDead)
        {
            if (leftHand != null)
            {
                leftHand.StartHandAttack();
            }

            if (rightHand != null)
            {
                rightHand.StartHandAttack();
            }
        }
    }

    void StartHandGunShot()
    {
        if (!isDead)
        {
            if (leftHand != null)
            {
                leftHand.StartShooting();
            }

            if (rightHand != null)
            {
                rightHand.StartShooting();
            }
        }
    }

    void StartPatternShot()
    {
        if (!isDead)
        {
            if (leftHand != null)
            {
                leftHand.StartPatternShot();
            }

            if (rightHand != null)
            {
                rightHand.StartPatternShot();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameIsPaused())
        {
            FigureEight();

            // The controllers are stopped every frame rather than once, so a burst started after
            // death by a pending StartShotControllerShotRoutine is halted too.
            if (isDead)
            {
                shotControllerOne.StopShotRoutine();
                shotControllerTwo.StopShotRoutine();
                shotControllerThree.StopShotRoutine();
            }
        }
    }

    /// <summary>
    /// This is a Lissajous path in which x runs at half the frequency of y, which traces a figure
    /// eight. With speed 1 and both scales at 1, the offset is about (0.707, -1) at t = π/2 and (1,
    /// 0) at t = π.
    /// </summary>
    void FigureEight()
    {
        transform.position = startPos +
            ((Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad / 2f * figureEightSpeed)) * xScale
                - (Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * figureEightSpeed)) * yScale);
    }

    /// <summary>
    /// Receives damage forwarded by a hand's Damage through SendMessage. It matches Damage, except
    /// that the boss sprite never flashes.
    /// </summary>
    public void HandDamage(float damage)
    {
        health -= damage;
        UpdateHealthBar(health);

        // The isDead test makes the death path run only once, even when more hits arrive while
        // health is already at or below zero.
        if (health <= 0 && !isDead)
        {
            isDead = true;

            FadeOutHealthBar();
            circle.enabled = false;

            StartCoroutine("Die");
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        UpdateHealthBar(health);

        if (health <= 0 && !isDead)
        {
            isDead = true;

            FadeOutHealthBar();
            circle.enabled = false;

            StartCoroutine("Die");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    /// <summary>
    /// Gives two pulses of the material's _FlashAmount, each 0.035 s on and 0.035 s off, about 0.14
    /// s in total.
    /// </summary>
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
    /// KillHand ignores a hand that is already dying, so a hand killed earlier is not killed twice.
    /// </summary>
    void DestroyHands()
    {
        if (leftHand != null)
        {
            leftHand.KillHand();
        }

        if (rightHand != null)
        {
            rightHand.KillHand();
        }
    }

    /// <summary>
    /// Forces the sprite opaque and sets the figure-eight speed to 25, so the boss shakes rapidly
    /// around startPos while it explodes.
    /// </summary>
    IEnumerator Die()
    {
        FadeOutBossMusic();

        animator.SetBool("isYelling", true);
        shotControllerOne.StopShotRoutine();
        shotControllerTwo.StopShotRoutine();
        shotControllerThree.StopShotRoutine();

        sr.material.color = new Color(1, 1, 1, 1);

        figureEightSpeed = 25;

        DestroyHands();

        HandleWeaponPickups(dropRate, 5);

        HandleScore(score);

        sounds[Random.Range(0, 4)].Play();
        sounds[5].pitch = 0.8f;
        sounds[5].Play();

        // Runs 15 bursts of 2 or 3 explosions (the integer Random.Range excludes its upper bound),
        // each placed within 0.3 units and spaced 0.1 to 0.2 s apart, plus 0.1 s per burst. The
        // whole sequence lasts roughly 4.5 to 10.5 s.
        for (int i = 0; i < 15; i++)
        {
            int max = Random.Range(2, 4);

            for (int j = 0; j < max; j++)
            {
                int explosion = Random.Range(0, explosions.Length);
                Instantiate(
                    explosions[explosion],
                    transform.position + new Vector3(
                        Random.Range(-0.3f, 0.3f),
                        Random.Range(-0.3f, 0.3f),
                        0f),
                    Quaternion.identity
                );

                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }

            if (i <= 10)
            {
                sounds[Random.Range(0, 4)].Play();
            }

            // At the eleventh burst the 1.1 s FadeOut begins and overlaps the last four bursts.
            if (i == 10)
            {
                StartCoroutine("FadeOut");
            }

            camera.SendMessage("BeginShortestShake", 0.005f);

            yield return new WaitForSeconds(0.1f);
        }

        Destroy(gameObject);
    }
}
