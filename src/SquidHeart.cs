/*
 * Runs a heart enemy that waits 3 s, glides to a fixed origin, and then becomes hittable, starts
 * wobbling and fires rings of pink spreads until its 50 health is gone. Each non-lethal hit makes
 * it flash. The lethal hit disables the collider and starts a run of random explosions and camera
 * shakes that ends by loading the Title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidHeart : Enemy
{
    SpriteRenderer sr;
    public Vector3 origin = new Vector3(0, 0.5f, 0);
    CircleCollider2D circle;
    Animator animator;
    AudioSource[] sounds;
    bool isReady;
    float time;
    public GameObject pinkSpread;
    public GameObject[] explosions;
    GameObject camera;

    public SquidHeart()
    {
        health = 50;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        circle.enabled = false;
        StartCoroutine("SetUp");
    }

    void Update()
    {
        // time is reset when the heart becomes ready, so the wobble starts at phase zero. Each
        // frame it steps up to 0.009 sideways and 0.02 vertically, circling about every 3.14 s.
        if (isReady && !isDead)
            transform.Translate(new Vector3(0.009f * Mathf.Cos(2 * (time - Time.time)), 0.02f * Mathf.Sin(2 * (time - Time.time))));
    }

    IEnumerator SetUp()
    {
        yield return new WaitForSeconds(3.00f);

        float startTime = Time.time;
        // With the speed of 0.5 used below, a 1 unit trip takes 2 s.
        float distance = Vector3.Distance(transform.position, origin);
        Vector3 startPosition = transform.position;

        // Polls every 0.05 seconds; if the heart already sits at origin, distance is zero and the
        // fraction is taken as 1, so the loop exits at once.
        while (MoveTo(startPosition, origin, startTime, 0.5f, distance) < 1)
        {
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.15f);

        circle.enabled = true;

        StartCoroutine("Shoot");

        isReady = true;
        time = Time.time;
    }

    float MoveTo(Vector3 startPosition, Vector3 moveHere, float startTime, float moveSpeed, float distance)
    {
        float distCovered = (Time.time - startTime) * moveSpeed;
        // Lerp clamps the fraction, so the final call places the heart exactly on moveHere even
        // when the returned value passes 1.
        float fracJourney = distance > 0 ? distCovered / distance : 1;
        transform.position = Vector3.Lerp(startPosition, moveHere, fracJourney);
        return fracJourney;
    }

    IEnumerator Shoot()
    {
        while (!isDead)
        {
            // Each volley fires twelve spreads every 0.3 s: six at random angles from 0 to 180
            // degrees and six from 181 to 360, so both halves get an equal share.
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));

            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));

            sounds[0].Play();

            yield return new WaitForSeconds(0.3f);
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;

        // isDead makes the death branch run once; later hits only trigger a flash.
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

    IEnumerator Die()
    {
        animator.SetBool("isDead", true);
        sounds[1].Stop();
        sounds[2].Play();

        for (int x = 0; x < 10; x++)
        {
            // Integer Random.Range excludes 3, so each round spawns 1 or 2 explosions, each
            // followed by a wait of 0.1 to 0.2 s.
            int max = Random.Range(1, 3);
            for (int y = 0; y < max; y++)
            {
                int explosion = Random.Range(0, explosions.Length);
                Instantiate(explosions[explosion], transform.position + new Vector3(Random.Range(-0.21f, 0.21f), Random.Range(-0.21f, 0.21f)), Quaternion.identity);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }
            // The sprite is hidden during the eighth of ten rounds, so the last two rounds explode
            // over an empty spot.
            if (x == 7)
                sr.enabled = false;

            camera.SendMessage("BeginShortestShake", 0.005f);
            yield return new WaitForSeconds(0.1f);
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

        yield return new WaitForSeconds(2);

        Destroy(gameObject);
    }
}
