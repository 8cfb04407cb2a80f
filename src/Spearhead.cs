/*
 * Controls a spearhead enemy that flies straight down from its spawn point and fires from two shot
 * controllers. FlyDown moves it toward y = -2 at its own x and removes it once it passes y = -1.5.
 * Lethal damage instead stops both controllers and plays the death animation and shake, then
 * destroys the spearhead after 0.333 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spearhead : Enemy
{
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;

    GameObject camera;
    ScreenShake screenShake;

    public UbhShotCtrl shotLeft;
    public UbhShotCtrl shotRight;

    public Spearhead()
    {
        health = 3f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();

        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        StartCoroutine("FlyDown");
    }

    IEnumerator FlyDown()
    {
        Vector3 direction = new Vector3(transform.position.x, -2f, 0);

        // The fraction passed to HandleStraightLineMove grows by 0.0003 per 0.01 s step. The loop
        // stops at -1.5, before the -2 target is reached, or as soon as the spearhead dies.
        for (float i = 0; transform.position.y > -1.5f && !isDead; i += 0.0003f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        // A dead spearhead is left to Death, which removes it after its animation.
        if (!isDead)
        {
            Destroy(gameObject);
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;


        // Only the first lethal hit starts Death; every other hit, including hits after death,
        // plays Flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine("Death");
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

    IEnumerator Death()
    {
        shotLeft.StopShotRoutine();
        shotRight.StopShotRoutine();

        screenShake.TriggerShake(0.3f, 0.018f);
        yield return new WaitForSeconds(0.333f);
        sr.enabled = false;
        Destroy(gameObject);
    }
}
