/*
 * Charges through three animator phases one second apart, then fades the charge sound and plays
 * the fire sound. It starts bombShot with centerAngle written into its first shot's UbhRandomShot
 * and destroys itself 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MegaBomb : MonoBehaviour
{
    public UbhShotCtrl bombShot;
    public float centerAngle;

    private Animator animator;
    private AudioSource[] audio;  // Index 0 == charge_lp; Index 1 == laser3

    private void Start()
    {
        animator = GetComponent<Animator>();
        audio = GetComponents<AudioSource>();

        StartCoroutine("ChargeAndFire");
    }

    private IEnumerator ChargeAndFire()
    {
        yield return new WaitForSeconds(1f);
        animator.SetBool("phase2", true);

        yield return new WaitForSeconds(1f);
        animator.SetBool("phase3", true);

        yield return new WaitForSeconds(1f);
        animator.SetBool("phase4", true);

        //Stop charge AudioSource and play other sound, fire
        StartCoroutine("FadeOutSound");
        audio[1].Play();
        // The angle is written before StartShotRoutine so that this firing uses it.
        bombShot.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = centerAngle;
        bombShot.StartShotRoutine();

        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }

    private IEnumerator FadeOutSound()
    {
        while (audio[0].volume > 0f)
        {
            // Volume drops 0.01 every 0.01 s or longer, so a volume of 1 needs about 100 steps, at
            // least 1 s, and this runs alongside the firing.
            audio[0].volume -= .01f;
            yield return new WaitForSeconds(.01f);
        }
    }

    private void Update()
    {
    }
}
