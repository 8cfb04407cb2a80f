/*
 * The SpaceFish enemy follows cubic Bezier paths. It first drops 0.75 units, then takes new random
 * paths that begin at its current position. It bobs in place for 0.8 s between paths. After a
 * four-second delay it also cycles a particle wind-up, a shot from a child shot controller and a
 * random pause. It flashes when hit. At zero health it plays a sound, shakes the camera, awards
 * score and a possible pickup, and is destroyed.
 */
using System.Collections;
using UnityEngine;

public class SpaceFish : Enemy {

    public float score;
    public float speed = 2.0f;
    
    private bool isFloating;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private ParticleSystem particles;
    private UbhShotCtrl dropShot;
    private GameObject camera;
    private AudioSource hit;
    
    public SpaceFish() {
        health = 20;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        dropShot = GetComponentInChildren<UbhShotCtrl>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        hit = GetComponent<AudioSource>();
        StartCoroutine("Move");
        StartCoroutine("Shoot");
    }

    void Update()
    {
        if (isFloating && !GameIsPaused()) SineFloat();
    }
    
    void SineFloat() {
        var speed = 0.001f;
        var range = 8f;
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4.0f)), 0f));
    }

    IEnumerator Move() {
        // The four control points for the first path run straight down from the spawn point in
        // 0.25 steps.
        Vector3[] vectors = new Vector3[4];
        vectors[0] = transform.position;
        vectors[1] = transform.position + new Vector3(0, -0.25f);
        vectors[2] = transform.position + new Vector3(0, -0.5f);
        vectors[3] = transform.position + new Vector3(0, -0.75f);
        
        while (!isDead) {
            // A step of 0.004 gives about 250 points at 0.01 s each, so each path takes at least
            // about 2.5 s; death stops it mid-path.
            for (float i=0; i <= 1 && !isDead; i+= 0.004f)
            {
                transform.position = BezierCurveManager.HandleBezierCurveMovement(vectors[0], vectors[1], vectors[2], vectors[3], i);
                yield return new WaitForSeconds(0.01f);
            }

            // isFloating lets Update bob the fish only in the pause between paths.
            isFloating = true;
            yield return new WaitForSeconds(0.8f);
            isFloating = false;
            // The new path starts at the fish's current position, so there is no jump between
            // paths.
            vectors = RandomizeArray(vectors);
        }
    }
    
    IEnumerator Shoot() {
        yield return new WaitForSeconds(4.0f);
        while (!isDead) {
            // Particles play for one second before the shot as a warning, and stay on for one
            // second after it.
            particles.enableEmission = true;
            yield return new WaitForSeconds(1.0f);
            dropShot.StartShotRoutine();
            yield return new WaitForSeconds(1.0f);
            particles.enableEmission = false;
            yield return new WaitForSeconds(Random.Range(2.25f, 3.5f));
        }
    }

    private Vector3[] ShiftArrayDown(Vector3[] array) {
        Vector3[] shiftedVectors = new Vector3[array.Length];
        System.Array.Copy(array, 4, shiftedVectors, 0, array.Length - 4);
        System.Array.Copy(array, 0, shiftedVectors, 4, 4);
        return shiftedVectors;
    }
    
    private Vector3[] RandomizeArray(Vector3[] array) {
        Vector3[] randomizedArray = new Vector3[array.Length];
        randomizedArray[0] = transform.position;
        for (int i = 1; i < array.Length; i++) {
            // The three later control points are random within x in [-2, 2] and y in [-0.5, 1].
            randomizedArray[i] = new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-0.5f, 1.0f), 0f);
        }
        return randomizedArray;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        // The isDead guard makes the death sequence run only once.
        if (health <= 0f && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            hit.Play();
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
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }
    
    IEnumerator Die()
    {
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
