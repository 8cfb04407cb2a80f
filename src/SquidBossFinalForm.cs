/*
 * Runs the final form of a squid boss that shares every hit with a child SquidBoss. Start hides
 * the child, spawns a blackout and two fog spawners, and begins a reveal that sets up four rings
 * of orbiting eyes. After the intro sound, the reveal makes the body visible and hittable. A loop
 * then alternates moving to a random point with a 4 s eyeball volley, while Update carries out the
 * move, keeps the eyes centered on the body and adds a small wobble. On death it kills the eyes,
 * explodes and fades the body, and destroys both objects after 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class SquidBossFinalForm : Enemy
{
    SpriteRenderer sr;
    float circleIntensity = 0.0025f;
    CircleCollider2D circle;
    List<Eye> farEyes = new List<Eye>();
    List<Eye> medEyesOne = new List<Eye>();
    List<Eye> medEyesTwo = new List<Eye>();
    List<Eye> closeEyes = new List<Eye>();
    Animator animator;
    AudioSource[] sounds;
    public float moveSpeed = 5f;
    public GameObject fogSpawnerRight;
    public GameObject fogSpawnerLeft;
    public GameObject blackout;
    public GameObject pinkEye;
    ParticleSystem particles;
    public UbhShotCtrl eyeBallShot;
    public List<GameObject> explosions;
    SquidBoss squidBoss;
    SquidBossEye theEye;
    GameObject spawnedBlackout;

    Vector3 startPosition;
    Vector3 moveHere;
    bool isMoving;
    float startTime;
    float distance;
    GameObject fogSpawnerRightObj;
    GameObject fogSpawnerLeftObj;

    SquidBossFinalForm()
    {
        health = 75;
        isDead = false;
    }

    public void Init(float health)
    {
        this.health = health;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        particles = GetComponentInChildren<ParticleSystem>();
        squidBoss = GetComponentInChildren<SquidBoss>();
        theEye = GetComponentInChildren<SquidBossEye>();

        // Stays off until EnableFinalForm reveals the body, so the form cannot be hit before then.
        circle.enabled = false;

        squidBoss.HideSquidBoss();

        spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);
        fogSpawnerRightObj = Instantiate(fogSpawnerRight, new Vector3(6.75f, 0, 0), Quaternion.identity);
        fogSpawnerLeftObj = Instantiate(fogSpawnerLeft, new Vector3(-6.75f, 0, 0), Quaternion.identity);

        StartCoroutine("EnableFinalForm");
    }

    IEnumerator EnableFinalForm()
    {
        StartCoroutine("SpawnEyes");

        // Waits until 1.5 s before the first clip ends; a 4 s clip gives a 2.5 s wait.
        yield return new WaitForSeconds(sounds[0].clip.length - 1.5f);

        animator.SetBool("stopFlashing", true);

        particles.Play();

        theEye.GetComponent<SpriteRenderer>().enabled = true;
        circle.enabled = true;

        StartCoroutine("Fog");
    }

    IEnumerator SpawnEyes()
    {
        yield return new WaitForSeconds(0.1f);
        // Rings are added from the inside out, 0.1 s apart. The three inner rings get 3 health per
        // eye and the outer ring 10, with distance and rotation speed growing outward.
        SpawnFastEyes(closeEyes, 8, 3, 0.35f, 2, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(medEyesTwo, 8, 3, 0.45f, 2.1f, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(medEyesOne, 8, 3, 0.55f, 2.3f, 0);
        yield return new WaitForSeconds(0.1f);
        SpawnFastEyes(farEyes, 8, 10, 0.65f, 2.5f, 0);
    }

    IEnumerator Fog()
    {
        while (!isDead)
        {
            Move();

            // isMoving is cleared only by MoveTo in Update, which skips paused frames, so this
            // loop waits out pauses as well.
            while (isMoving)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!isDead)
            {
                theEye.Blink(false);
                theEye.Roll(true);
                // Integer Random.Range excludes the max, so the wave speed is 1 to 15.
                eyeBallShot.m_shotList[0].m_shotObj.GetComponent<UbhSinWaveBulletNwayShot>().m_waveSpeed = Random.Range(1, 16);

                eyeBallShot.StartShotRoutine();
                yield return new WaitForSeconds(4);
            }
        }
    }

    public void SpawnFastEyes(List<Eye> eyes, int numberOfEyes, float health, float distance, float speed, float originModifier)
    {
        if (!isDead)
        {
            for (int x = 0; x < numberOfEyes; x++)
            {
                GameObject tempEye = Instantiate(pinkEye, transform.position, Quaternion.identity);
                eyes.Add(tempEye.GetComponent<Eye>());
            }

            // Walks the whole list, not just the new eyes, so eyes already in it are reset too.
            // With 8 fresh eyes the angles run 0, 0.8, up to 5.6.
            for (int x = 0; x < eyes.Count; x++)
            {
                eyes[x].SetOriginAngle(x * 0.8f + originModifier);
                eyes[x].SetCenter(transform.position);
                eyes[x].rotateSpeed = speed;
                eyes[x].health = health;
                eyes[x].offsetModifier = distance;
            }
        }
    }

    public override void Damage(float damage)
    {
        squidBoss.Damage(damage);
        // Both the child and this form take the full hit, but only this form's own health decides
        // death, and only once.
        health -= damage;

        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else
            StartCoroutine("Flash");
    }

    IEnumerator Flash()
    {
        for (int x = 0; x < 2; x++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator SpawnExplosions(int numberOfExplosions)
    {
        for (int x = 0; x < numberOfExplosions; x++)
        {
            int explosion = Random.Range(0, explosions.Count);
            Instantiate(explosions[explosion], transform.position + new Vector3(Random.Range(-0.21f, 0.21f), Random.Range(-0.21f, 0.21f)), Quaternion.identity);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void KillEyes(List<Eye> eyes)
    {
        for (int x = 0; x < eyes.Count; x++)
        {
            if (eyes[x])
                eyes[x].SendMessage("Damage", 99f);
        }
    }

    IEnumerator Die()
    {
        squidBoss.HandleSquidBossDeathFromFinalForm();

        KillEyes(farEyes);
        KillEyes(medEyesOne);
        KillEyes(medEyesTwo);
        KillEyes(closeEyes);


        // 35 explosions 0.1 s apart take 3.5 s and the fade takes 2.75 s, so both end before the
        // 10 s wait destroys this object.
        StartCoroutine("SpawnExplosions", 35);
        StartCoroutine("FadeOutBody");
        if (spawnedBlackout != null)
            Destroy(spawnedBlackout);
        particles.Stop();
        fogSpawnerRightObj.GetComponent<FogSpawner>().StopSpawningFog();
        fogSpawnerLeftObj.GetComponent<FogSpawner>().StopSpawningFog();
        animator.SetBool("isDead", true);

        yield return new WaitForSeconds(10);

        Destroy(squidBoss.gameObject);
        Destroy(gameObject);
    }

    IEnumerator FadeOutBody()
    {
        SpriteRenderer eyeSR = theEye.GetComponent<SpriteRenderer>();
        for (int x = 10; x >= 0; x--)
        {
            // Alpha steps from 1.0 down to 0 in 11 steps, 0.25 s apart, and the tint is reset to
            // white.
            sr.material.color = new Color(1, 1, 1, 0.1f * x);
            eyeSR.material.color = new Color(1, 1, 1, 0.1f * x);
            yield return new WaitForSeconds(0.25f);
        }
    }

    void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            MoveTo();
            UpdateEyes(farEyes);
            UpdateEyes(medEyesOne);
            UpdateEyes(medEyesTwo);
            UpdateEyes(closeEyes);
            CircleMovement();
        }
    }

    void Move()
    {
        // The right range of -0.9 to 1.7 also covers the center. The farther candidate wins, so
        // from x = 1.0 a left point near -1.3 beats a right point near 0.2.
        Vector3 moveVectorLeft = new Vector3(Random.Range(-1.7f, -0.9f), Random.Range(0.4f, 0.8f));
        Vector3 moveVectorRight = new Vector3(Random.Range(-0.9f, 1.7f), Random.Range(0.4f, 0.8f));
        float distanceFromLeft = Mathf.Abs(Vector3.Distance(moveVectorLeft, transform.position));
        float distanceFromRight = Mathf.Abs(Vector3.Distance(moveVectorRight, transform.position));

        if (distanceFromLeft > distanceFromRight)
            MoveSetup(moveVectorLeft);
        else
            MoveSetup(moveVectorRight);
    }

    void MoveSetup(Vector3 moveVector)
    {
        moveHere = moveVector;
        isMoving = true;
        startTime = Time.time;
        distance = Vector3.Distance(transform.position, moveHere);
        startPosition = transform.position;
        sounds[1].Play();
    }

    void MoveTo()
    {
        if (isMoving && !isDead)
        {
            // Progress is elapsed time times speed over the stored distance, so at moveSpeed 5 a 2
            // unit move takes 0.4 s. Lerp clamps fractions above 1, so the last frame lands
            // exactly on the target.
            float distCovered = (Time.time - startTime) * moveSpeed;
            float fracJourney = distCovered / distance;
            transform.position = (Vector3.Lerp(startPosition, moveHere, fracJourney));

            if (fracJourney >= 1 || isDead)
                isMoving = false;
        }
    }

    public void UpdateEyes(List<Eye> eyes)
    {
        for (int x = 0; x < eyes.Count; x++)
        {
            if (eyes[x])
                eyes[x].UpdateCenter(transform.position);
        }
    }

    void CircleMovement()
    {
        // Each frame this moves 0.0025 in local space, in a direction that turns at 2 radians per
        // second, tracing a small loop about every 3.14 s.
        transform.Translate(new Vector3(circleIntensity * Mathf.Cos(2 * Time.time), circleIntensity * Mathf.Sin(2 * Time.time), 0));
    }
}
