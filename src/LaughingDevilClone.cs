/*
 * Drives a clone spawned by LaughingDevil: it starts invisible, fades in, and waits for the boss
 * to call StartPhase1 with one destination or StartPhase2 with two waypoints. The chosen coroutine
 * enables the collider, moves the clone, laughs, drops a bulletBomb if it is still alive, then
 * kills it through Damage. Damage either flashes the face and child particles or, at zero health,
 * starts Die, which calls HandleWeaponPickups and HandleScore and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaughingDevilClone : Enemy
{
    public float score = 0;
    public GameObject teeth;
    public GameObject bulletBomb; 

    public Material blackAfterSpreadParticle, redAfterSpreadParticle;

    private SpriteRenderer sr, teethSr;
    private CircleCollider2D circle;
    private Animator animator, teethAnimator;

    LaughingDevilClone()
    {
        // Default health 10; StartPhase2 overwrites it with the caller's value.
        health = 10;
        isDead = false;
    }

    void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        teethSr = teeth.GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        teethAnimator = teeth.GetComponent<Animator>();

        sr.material.color = new Color(1f, 1f, 1f, 0); //make the texture inivisible
        teethSr.color = new Color(1f, 1f, 1f, 0);
        // The collider stays off until a phase coroutine enables it, so a clone with no phase
        // can't be hit.
        circle.enabled = false;

        StartCoroutine("FadeInFace");
        StartCoroutine("FadeInTeeth");
    }

    IEnumerator FadeInFace()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1,1,1,0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeInTeeth()
    {
        for (int i = 0; i <= 10; i++)
        {
            teethSr.color = new Color(1f,1f,1f, 0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeOutFace()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1,1,1,0.1f*i);

            // Steps of 0.0417 s make this fade take about 0.46 s, faster than the 1.1 s fade-in.
            yield return new WaitForSeconds(0.0417f);
        }
    }

    IEnumerator FadeOutTeeth()
    {
        for (int i = 10; i >= 0; i--)
        {
            teethSr.color = new Color(1f,1f,1f, 0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartPhase1(Vector3 direction) {
        // The direction is passed into the coroutine started by name.
        StartCoroutine("Phase1", direction);
    }

    IEnumerator Phase1(Vector3 direction) {
        // The collider turns on at once, even if the fade-in from Start is still running.
        circle.enabled = true;

       for (float i = 0; i < 1; i+=0.01f) //move somewhere else on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1f);

        teethAnimator.SetBool("isLaughing", true);

        yield return new WaitForSeconds(2f); //wait while laughing a bit
        if (!isDead) {
            // The bomb drops only if the clone has not already been killed.
            Instantiate(bulletBomb, transform.position, Quaternion.identity);
        }
        Damage(health); //fake death to kill without penalty
    }

    public void StartPhase2(List<Vector3> directions, float health) {
        // Health is set before the coroutine starts, so hits during the moves count against the
        // new value.
        this.health = health;
        StartCoroutine("Phase2", directions);
    }

    IEnumerator Phase2(List<Vector3> directions) {
        circle.enabled = true;

       for (float i = 0; i < 1; i+=0.01f) //move somewhere else on the screen
        {   
            // Two legs, each about 100 steps of 0.01 s, with a 0.5 s pause between.
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[0], i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f); 

        for (float i = 0; i < 1; i+=0.01f) //move somewhere else on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[1], i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f);

        teethAnimator.SetBool("isLaughing", true);

        yield return new WaitForSeconds(2f); //wait while laughing a bit
        
        if (!isDead) {
            Instantiate(bulletBomb, transform.position, Quaternion.identity);
        }
        // Passing the current health brings it to exactly 0, so this takes the same death path as
        // a player kill.
        Damage(health);
    }
    

    void Update()
    {
        if (!isDead && !GameIsPaused()) {
            SineMovement();
        }
    }

    private void SineMovement() {
        transform.Translate(new Vector3(0, 0.0025f*Mathf.Sin(2*Time.time), 0));
    }

    public override void Damage(float damage) {
        health -= damage;

        // The isDead test keeps Die from starting twice; FadeOutFace runs alongside it.
        if (health <= 0 && !isDead) { 
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            StartCoroutine("FadeOutFace");
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        // The first ParticleSystem among the children has its renderer swapped to the red material
        // while the face flashes and back to black between flashes.
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            particles.GetComponent<Renderer>().material = redAfterSpreadParticle;

            yield return new WaitForSeconds(0.035f);

            sr.material.SetFloat("_FlashAmount", 0f);
            particles.GetComponent<Renderer>().material = blackAfterSpreadParticle;

            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die()
    {
        teethAnimator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        
        // The clone is destroyed 0.417 s after death.
        yield return new WaitForSeconds(0.417f);
        Destroy(this.gameObject);
    }
}
