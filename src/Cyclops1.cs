/*
 * A cyclops enemy that waits for its Cyclops1Child to call StartSpawn. It starts shooting 1.9
 * seconds later, and a second after that begins patrolling between x = ±1.85 with a small cosine
 * bob. Damage forwarded from the child lowers health. The lethal hit marks both parent and child
 * dead, plays the death sound and runs Die. Die shakes the camera, disables the first
 * BoxCollider2D found on the object or its children, drops pickups and score, and destroys the
 * object after 0.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cyclops1 : Enemy
{
    public SpriteRenderer sr;
    public Animator animator;
    public GameObject spread;
    public float speed = 1f;
    public float direction = 1f;
    public float score;

    private bool isReady = false;

    private GameObject camera;

    AudioSource[] sounds;

    public Cyclops1()
    {
        health = 5f;
        dropRate = 10f;
        isDead = false;
        healable = true;
    }

    void Start()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        sounds = GetComponents<AudioSource>();
    }

    void Update()
    {
        // is alive, is ready, and we are not current on pause menu
        if (isReady && !isDead && !GameIsPaused())
        {
            // Horizontal movement is scaled by deltaTime, but the vertical bob is applied per
            // frame.
            Vector3 movement = Vector3.right * direction * speed * Time.deltaTime;
            transform.Translate(new Vector3(movement.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0f));
            // Bounds are checked after moving, so the cyclops can pass ±1.85 by one frame's
            // movement before turning back.
            if (transform.position.x <= -1.85)
            {
                direction = 1;
            } else if (transform.position.x >= 1.85)
            {
                direction = -1;
            }
        }
    }

    public void StartSpawn()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(1.9f);
        StartCoroutine("Shoot");
        yield return new WaitForSeconds(1f);
        isReady = true;
    }

    IEnumerator Shoot()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
            // isDead is rechecked because the cyclops may have died during the 1–2 second wait.
            if (!isDead)
            {
                sounds[1].pitch = Random.Range(0.98f, 1.02f);
                sounds[1].Play();
                // Spawns at the animator's transform, which may belong to a child rather than this
                // object.
                Instantiate(spread, animator.transform.position, Quaternion.identity);
            }
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        if (health <= 0f && !isDead)
        {
            isDead = true;
            // The child is found with GetComponentInChildren and marked dead alongside the parent.
            Cyclops1Child child = gameObject.GetComponentInChildren<Cyclops1Child>();
            child.isDead = true;
            StartCoroutine("Die");
            sounds[0].Play();
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    // flashes 2x for damage indicator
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
        camera.SendMessage("BeginShortShake", .003f);
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        animator.SetBool("isDead", true);

        // Hardcore endless mode halves the drop rate, so 10 becomes 5.
        if(ApplicationSettings.GetHardcoreEndlessMode())
        {
            HandleWeaponPickups(dropRate / 2, 1, animator.transform.position);
        } else
        {
            HandleWeaponPickups(dropRate, 1, animator.transform.position);
        }
        HandleScore(score);
        yield return new WaitForSeconds(0.4f);
        Destroy(gameObject);
    }
}
