/*
 * Wisp is a two-hit-point enemy that fades in on start and, once StartMove is called, keeps moving
 * toward a fixed offset from a followed transform until killed. Its collision override is empty,
 * so contact harms nothing. A kill disables its collider, plays a death animation, shakes the
 * camera through a BeginShortShake message and hides the sprite 0.1 seconds later, leaving the
 * object in place.
 */
using System.Collections;
using UnityEngine;

public class Wisp : Enemy
{
    ParticleSystem particles;
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    public float score;

    GameObject camera;

    Transform toFollow;
    Vector3 offset;

    Wisp()
    {
        health = 2f;
        isDead = false;
    }

    private void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();

        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FadeIn");
    }

    public void StartFadeIn()
    {
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        // Eleven steps of 0.1 alpha, 0.1 seconds apart, take about 1.1 seconds from invisible to
        // opaque.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    public void StartFadeOutAndDestroyAfter()
    {
        StartCoroutine(FadeOut(true));
    }

    IEnumerator FadeOut(bool destroyAfter = false)
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        // StartFadeOutAndDestroyAfter removes the object; StartFadeOut leaves it invisible in
        // place.
        if (destroyAfter) Destroy(gameObject);
    }

    public void StartMove(Transform toFollow, float radius)
    {
        this.toFollow = toFollow;
        // The offset is computed once here and added to toFollow's current position on every step
        // of Move, so the target point travels with toFollow.
        offset = BezierCurveManager.GetRandomVector3WithinRadius(toFollow.position, radius);
        StartCoroutine(Move());
    }

    public void EnableCollider()
    {
        circle.enabled = true;
    }

    IEnumerator Move() {
        while (!isDead) {
            // i climbs from 0 to about 0.025 over roughly 250 ticks of 0.01 seconds and then
            // restarts at 0, and the outer loop repeats this until death.
            for (float i = 0f; i <= 0.025f && !isDead; i += 0.0001f) {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, toFollow.position + offset, i);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {

    }

    public override void Damage(float damage)
    {
        health -= damage;

        if (health <= 0f && !isDead)
        {
            isDead = true;
            circle.enabled = false;

            StartCoroutine("Die");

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
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die()
    {
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(0.1f);

        sr.enabled = false;
    }
}
