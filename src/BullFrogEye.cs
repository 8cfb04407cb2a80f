/*
 * Drives one eye of the bull frog boss: it fades in, floats on a sine wave, blinks, fires the iris
 * shot on a timer and forwards every hit to its parent phase. Start launches four coroutines that
 * loop until isDead is set, so setting that flag in Damage winds down particles, blinking and
 * attacking. The collider stays off while the sprite is transparent. The Iris and BullFrogEyeBlack
 * children fade and flash along with it through their Trigger methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogEye : Enemy {
    public GameObject[] slimeParticles;
    public Transform[] slimeParticlePoints;
    public BullFrogEyeBlack bullFrogRightEyeBlack;
    public Iris iris;
    public float shotDelay;
    public GameObject[] explosions;
    public GameObject parent;
    private GameObject camera;
    private bool isAttacking;
    private CircleCollider2D circle;
    private SpriteRenderer sr;
    private Animator animator;
    public float score = 200;
    private float sineSpeed = 0.001f;
    private float sineRange = 30;

    public BullFrogEye() {
        this.health = 100;
        this.isDead = false;
    }

    void Start() {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // Starts transparent and unhittable; FadeIn raises the alpha and then re-enables the
        // collider.
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        circle.enabled = false;

        StartCoroutine("SpawnParticles");
        StartCoroutine("FadeIn");
        StartCoroutine("Blink");
        StartCoroutine("Attack");
    }

    private IEnumerator SpawnParticles() {
        while (!isDead) {
            yield return new WaitForSeconds(Random.Range(0.25f, 0.35f));
            int particlePoint = Random.Range(0, slimeParticlePoints.Length);
            Vector3 modifier = new Vector3(Random.Range(-0.05f, 0.05f), 0, 0);
            Instantiate(slimeParticles[Random.Range(0, slimeParticles.Length)], slimeParticlePoints[particlePoint].position + modifier, Quaternion.identity);
        }
    }

    private IEnumerator FadeIn() {
        bullFrogRightEyeBlack.TriggerFadeIn();
        iris.TriggerFadeIn();

        // Eleven alpha steps of 0.1, each 0.1 s apart, so the collider turns on about 1.1 s after
        // Start.
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        circle.enabled = true;
    }

    private IEnumerator FadeOut() {
        bullFrogRightEyeBlack.TriggerFadeOut();
        iris.TriggerFadeOut();
        circle.enabled = false;

        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator Blink() {
        while (!isDead) {
            yield return new WaitForSeconds(Random.Range(2f, 8f));

            // Rechecked after the random 2 to 8 s wait, because the eye may have died or started
            // attacking in the meantime.
            if (!isAttacking && !isDead) {
                animator.SetTrigger("isBlinking");
            }
        }
    }

    private IEnumerator Attack() {
        yield return new WaitForSeconds(shotDelay);

        // Each cycle is 5 s idle and then 7 s attacking. isAttacking is true only in the 7 s
        // window, which is what Blink checks.
        while (!isDead) {
            isAttacking = false;

            yield return new WaitForSeconds(5f);

            if (!isDead) {
                iris.IrisRandomAimingShot();
                isAttacking = true;

                yield return new WaitForSeconds(7f);
            }
        }
    }

    private void Update() {
        if (!isDead && !GameIsPaused()) {
            SineFloat();
        }
    }

    /// <summary>
    /// Moves by a per-frame offset of at most 0.001 units whose sign follows sin(7.5·t), so the eye
    /// drifts up and down with a period of about 0.84 s.
    /// </summary>
    private void SineFloat() {
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4f)), 0f));
    }

    public override void Damage(float damage) {
        health -= damage;
        // Every hit, including the killing one, is sent to the parent by message, so the phase's
        // shared health drops along with this eye's own.
        parent.SendMessage("EyeDamage", damage);

        if (health <= 0 && !isDead) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        } else {
            bullFrogRightEyeBlack.TriggerFlash();
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private IEnumerator Die() {
        
        animator.SetBool("isDead", true);
        iris.isDead = true;
        
        HandleWeaponPickups(dropRate, 2);
        HandleScore(score);
        
        for (int i = 0; i < 15; i++) {
            // The integer overload of Random.Range excludes its upper bound, so each round spawns
            // 3 to 6 explosions.
            int max = Random.Range(3, 7);
            for(int j = 0; j < max; j++) {
                int explosion = Random.Range(0, explosions.Length);
                Instantiate(explosions[explosion], transform.position + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0), Quaternion.identity);
                yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
            }

            // The fade-out starts in round 11 of 15, so its 1.1 s of fading overlaps the last
            // rounds before Destroy.
            if(i == 10) {
                StartCoroutine("FadeOut");
            }

            camera.SendMessage("BeginShortestShake", 0.0025f);
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(gameObject);
    }
}
