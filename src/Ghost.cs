/*
 * The Ghost enemy fades in, hovers in a small circle, then repeatedly charges, fires tracers from
 * its child points, fades out and reappears at a random spot. An optional ring of eight eyes is
 * spawned on the first fade-in. It is faded with the Ghost afterwards and killed when the Ghost
 * dies. Both the FadeIn and Charge coroutines start together in Start. Charge restarts FadeIn
 * after each teleport, and the collider is only enabled while the Ghost is mostly visible.
 */
using System.Collections;
using UnityEngine;

public class Ghost : Enemy {
    public GameObject yellowTracer;
    public GameObject yellowEye;

    public bool hasEyes;

    public float score;
    
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private Rigidbody2D rb;
    private GameObject camera;

    /// <summary>
    /// True from the start of a charge until one second after its last tracer; while true,
    /// FixedUpdate stops the circling movement.
    /// </summary>
    private bool isReady;
    private bool eyesSpawned;
    /// <summary>
    /// Alpha step; multiplied by 1 to 4 it gives 0.25, 0.5, 0.75 and 1.0.
    /// </summary>
    private float fade = 0.25f;
    private GameObject[] eyes;
    private Transform[] tracerPoints;
    private AudioSource hit;

    public Ghost() {
        health = 15;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        // GetComponentsInChildren also returns this object's own Transform at index 0, which is
        // why Charge reads tracer points from index 1.
        tracerPoints = GetComponentsInChildren<Transform>();
        // The Ghost starts invisible and cannot be hit until FadeIn re-enables the collider.
        circle.enabled = false;

        sr.material.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine("FadeIn");
        StartCoroutine("Charge");
    }

    private void FixedUpdate() {
        if (!isReady) CircleMovement();
    }

    private void CircleMovement() {
        var speed = 0.0025f;
        transform.Translate(new Vector3(speed * Mathf.Cos(2.0f * Time.time), speed * Mathf.Sin(2.0f * Time.time), 0f));
    }

    private IEnumerator FadeIn() {
        if (hasEyes) {
            // The first FadeIn creates the eyes; every later FadeIn, started by Charge after a
            // teleport, fades the existing eyes back in at the new position.
            if (eyesSpawned) FadeEyesIn();
            else {
                SpawnEyes();
                eyesSpawned = true;
            }
        }
        yield return new WaitForSeconds(1.0f);
        for (var i = 1; i <= 4; i++) {
            sr.material.color = new Color(1f, 1f, 1f, fade * i);
            // The collider returns at alpha 0.75, so the Ghost becomes hittable before it is fully
            // opaque.
            if (i == 3) circle.enabled = true;
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void SpawnEyes() {
        eyes = new GameObject[8];
        eyes[0] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[1] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[2] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[3] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[4] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[5] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[6] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        eyes[7] = Instantiate(yellowEye, transform.position, Quaternion.identity);
        
        for (var i = 0; i < eyes.Length; i++) {
            // Origin angles are i·0.8, giving 0, 0.8, … 5.6 for the eight eyes; each eye is also
            // given the Ghost's current position as its centre.
            eyes[i].SendMessage("SetOriginAngle", i * 0.8f);
            eyes[i].SendMessage("SetCenter", transform.position);
        }
    }

    private IEnumerator Charge() {
        // The initial 2.5 s wait plus the 2 s at the top of the loop gives FadeIn's 1 s delay and
        // four 0.25 s steps time to finish before the first charge.
        yield return new WaitForSeconds(2.5f);
        while (!isDead) {
            yield return new WaitForSeconds(2.0f);
            isReady = true;
            animator.SetBool("isCharging", true);
            // Three passes over every child point, one tracer every 0.1 s; the isDead check only
            // breaks the inner loop, so each remaining pass ends at once.
            for (var n = 0; n < 3; n ++) {
                for (var i = 1; i < tracerPoints.Length; i++) {
                    if (isDead) break;
                    yield return new WaitForSeconds(0.1f);
                    Instantiate(yellowTracer, tracerPoints[i].position, Quaternion.identity);
                }
            }
            
            yield return new WaitForSeconds(1.0f);
            isReady = false;
            animator.SetBool("isCharging", false);
            yield return new WaitForSeconds(3.0f);
            if(hasEyes && eyesSpawned) FadeEyesOut();
            // The collider is disabled before the five-step fade from alpha 1.0 down to 0, so the
            // Ghost cannot be hit while vanishing.
            circle.enabled = false;
            for (var i = 4; i >= 0; i--) {
                sr.material.color = new Color(1f, 1f, 1f, fade * i);
                yield return new WaitForSeconds(0.25f);
            }

            var newSpawnPoint = new Vector2(Random.Range(-1.2f, 1.2f), Random.Range(-0.1f, 0.7f));
            transform.position = newSpawnPoint;
            // FadeIn runs as its own coroutine while this loop goes on to its next 2 s wait.
            StartCoroutine("FadeIn");
        }
    }

    private void FadeEyesIn() {
        foreach (var eye in eyes) {
            // Destroyed eyes test as false in Unity, so eyes that were already killed are skipped.
            if (eye) eye.SendMessage("PublicFadeIn", transform.position);
        }
    }

    private void FadeEyesOut() {
        foreach (var eye in eyes) {
            if (eye) eye.SendMessage("PublicFadeOut");
        }
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0f && !isDead) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            hit.Play();
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        for (var i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die() {
        // Each surviving eye is sent 10 damage when the Ghost dies.
        if (hasEyes && eyesSpawned) {
            foreach (var eye in eyes) {
                if (eye) eye.SendMessage("Damage", 10.0f);
            }
        }
        camera.SendMessage("BeginMedShake", 0.006f);
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
