/*
 * The Spider enemy fades in over about a second and only then becomes hittable and starts
 * shooting. Each cycle lays twenty eggs, then glides toward the farther of two random points, one
 * on each side. It leaves a trail of fade objects while moving. MoveSetup records where and when a
 * move starts, and Update advances it each frame with MoveTo. Hits flash the sprite until health
 * reaches zero, which plays a sound, shakes the camera, awards score and a possible pickup, and
 * destroys the Spider.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Spider : Enemy {
    public GameObject spiderEgg;
    public GameObject spiderFade;
    public float score;

    public float moveSpeed = 4.0f;
    
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private GameObject camera;
    /// <summary>
    /// Index 0 is played on death and index 1 when a move begins, so the object needs at least two
    /// AudioSources.
    /// </summary>
    private AudioSource[] sounds;
    
    private float speed = 0.001f;
    private float range = 10f;

    private bool isMoving;
    private float startTime;
    private float distance;
    private Vector3 startPosition;
    private Vector3 moveHere;
    public Spider() {
        health = 50;
        isDead = false;
    }

    void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        circle.enabled = false;
        // Until the first move, the target is the spawn point.
        moveHere = transform.position;
        StartCoroutine("FadeIn");
    }
    
    IEnumerator FadeIn() {
        // There are eleven steps from alpha 0 to 1.0, 0.1 s apart; the collider turns on only
        // after the last one.
        for (var i = 0; i <= 10; i++) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
        StartCoroutine("Shoot");
    }
    
    IEnumerator Shoot() {
        yield return new WaitForSeconds(1.0f);
        while (!isDead) {
            animator.SetBool("isShooting", true);
            for (var i = 0; i < 20; i++) {
                var egg = Instantiate(spiderEgg, transform.position, Quaternion.identity);
                // Each egg gets its own random Init value in [-0.899, 0.899].
                egg.SendMessage("Init", Random.Range(-0.899f, 0.899f));
                yield return new WaitForSeconds(0.1f);
                // Dying mid-volley ends the coroutine at once, so no move follows.
                if (isDead) {
                    yield break;
                }
            }

            animator.SetBool("isShooting", false);
            var moveToLeft = new Vector3(Random.Range(-1.6f, -0.4f), Random.Range(0.5f, 1.0f));
            var moveToRight = new Vector3(Random.Range(0.4f, 1.6f), Random.Range(0.5f, 1.0f));
            // The comparison picks the point farther from the Spider, which tends to send it
            // across the screen.
            if (Vector3.Distance(moveToLeft, transform.position) > Vector3.Distance(moveToRight, transform.position)) {
                MoveSetup(moveToLeft);
            }
            else {
                MoveSetup(moveToRight);
            }

            yield return new WaitForSeconds(4f);
        }
    }

    /// <summary>
    /// The start time, start position and distance are saved so MoveTo can work out progress from
    /// elapsed time.
    /// </summary>
    private void MoveSetup(Vector3 moveVector) {
        sounds[1].Play();
        moveHere = moveVector;
        isMoving = true;
        startTime = Time.time;
        distance = Vector3.Distance(transform.position, moveHere);
        startPosition = transform.position;
    }
    
    private void MoveTo()
    {
        if (isMoving) {
            // With a distance of 1.2 and moveSpeed 4, distFrac reaches 1 after 0.3 s.
            var distCovered = (Time.time - startTime) * moveSpeed;
            var distFrac = distCovered / distance;
            transform.position = Vector3.Lerp(startPosition, moveHere, distFrac);
            // Lerp clamps at 1, so the Spider lands exactly on moveHere, and the move flag is
            // cleared.
            if (distFrac >= 1.0f) {
                isMoving = false;
            }
            else {
                Instantiate(spiderFade, transform.position, Quaternion.identity);
            }
        }
    }
    
    void Update()
    {
        if (!isDead && !GameIsPaused()) {
            // MoveTo overwrites the position while moving, so the bobbing only shows while idle.
            SineFloat();
            MoveTo();
        }
    }
    
    void SineFloat() {
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4.0f)), 0));
    }
    
    public override void Damage(float damage)
    {
        health -= damage;
        // The isDead guard keeps the death sequence from starting twice.
        if (health <= 0f && !isDead) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            sounds[0].Play();
        }
        else {
            StartCoroutine("Flash");
        }
    }
    
    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }
    
    IEnumerator Die()
    {
        camera.SendMessage("BeginMedShake", 0.006f);
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        // This wait is 0.5 s, longer than the 0.417 s delay used by the other enemies.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
