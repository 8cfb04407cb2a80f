/*
 * Runs a single gun shot for the death comet. Start caches components and the main camera's
 * ScreenShake, then chains FadeIn into Shoot, so the shot always follows a full fade-in. After a
 * 1.5 s wait the gun fires one bullet with a muzzle flash, sound and shake, tells the comet to
 * start its head-shot reaction, and recoils. If the comet is already dead at that point, the
 * firing and recoil are skipped, but the gun still fades out and destroys itself. Update bobs the
 * gun the whole time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometGun : MonoBehaviour
{
    SpriteRenderer sr;
    Animator animator;
    new ParticleSystem particleSystem;
    new AudioSource audio;

    GameObject camera;
    ScreenShake screenShake;

    public GameObject gunFlash;
    public GameObject deathCometGunBullet;
    public ParticleSystem deathCometBulletParticle;
    public DeathComet deathComet;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        audio = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        StartCoroutine("FadeIn");
    }
    

    IEnumerator FadeIn()
    {
        // Eleven steps of 0.1 s raise alpha from 0 to 1, so the fade-in takes about 1.1 s.
        for (int i = 0; i <= 10; i++)
        {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("Shoot");
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(1.5f);
        if (!deathComet.isDead)
        {
            audio.Play();
            deathCometBulletParticle.Play();
            animator.SetBool("isShooting", true);
            screenShake.TriggerPriorityShake(0.25f, 0.05f);

            Instantiate(deathCometGunBullet, transform.position + new Vector3(0.45f, 0.22f, 0), Quaternion.identity);
            GameObject gunFlashObj = Instantiate(gunFlash, transform.position + new Vector3(0.44f, 0.25f, 0), Quaternion.identity);
            // Parenting the flash to the gun's parent instead of the gun keeps it from being
            // destroyed along with the gun.
            gunFlashObj.transform.parent = transform.parent;

            Vector3 destination = transform.position - new Vector3(0.2f, 0, 0);
            Quaternion rotationDestination = Quaternion.Euler(0, 0, 35);
            particleSystem.Stop();
            yield return new WaitForSeconds(0.1f);
            deathComet.StartHeadShot();
            // The rotation lerps from its current angle with a growing factor, so it closes on 35
            // degrees while the gun slides 0.2 units to the left.
            for (float i = 0; i < 1; i += 0.1f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, i);
                yield return new WaitForSeconds(0.001f);
            }
        }

        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        SineMovement();
    }


    void SineMovement()
    {
        gameObject.transform.Translate(new Vector3(0, 2.5f * .001f * Mathf.Sin(2.2f * Time.time), 0));
    }
}
