/*
 * Animates a sword that fades in, turns to face the death comet, stabs it and fades away. FadeIn
 * ends by starting the particles and Spin. Spin samples the comet's position once and rotates
 * toward it. If the comet is still alive, Spin calls its head-stab reaction and moves onto that
 * point before the fade-out and destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometSword : MonoBehaviour
{
    SpriteRenderer sr;
    ParticleSystem particles;
    new AudioSource audio;

    DeathComet deathComet;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        audio = GetComponent<AudioSource>();

        deathComet = FindObjectOfType<DeathComet>(); 
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        particles.Play();

        StartCoroutine("Spin");
    }

    IEnumerator Spin()
    {
        Vector3 target = deathComet.transform.position;
        Vector3 lookAt = new Vector3(target.x - this.transform.position.x, target.y - this.transform.position.y, target.z - this.transform.position.z);
        // Atan2 of the offset gives the facing angle in degrees; for example, a comet straight
        // above gives 90.
        float angle = Mathf.Atan2(lookAt.y, lookAt.x) * Mathf.Rad2Deg;
        // A step of 0.02 gives about fifty turning steps, cut short if the comet dies.
        for (float i = 0; i < 1 && !deathComet.isDead; i += 0.02f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), i);
            yield return new WaitForSeconds(0.001f);
        }

        // The target was taken before turning, so the stab goes to where the comet was when Spin
        // began, nudged slightly up and to the left.
        target += new Vector3(-0.01f, 0.01f, 0f);
        if (!deathComet.isDead)
        {
            deathComet.StartHeadStab();
            audio.Play();
            for (float i = 0; i < 1; i += 0.1f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
                yield return new WaitForSeconds(0.001f);
            }
        }

        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
