/*
 * Grows the object from nothing to full size, fires its UbhShotCtrl pattern, then shrinks it back.
 * The sine-wave shot's center angle is copied from centerAngle in Start. DestroyExplosionShot
 * removes the object after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionShot : MonoBehaviour
{
    private UbhShotCtrl ubhShotCtrl;
    public float centerAngle;
    public UbhSinWaveBulletNwayShot UbhSinWaveBulletNwayShot;

    private void Start()
    {
        ubhShotCtrl = transform.GetComponent<UbhShotCtrl>();
        UbhSinWaveBulletNwayShot.m_centerAngle = centerAngle;

        StartCoroutine(Grow());
    }

    IEnumerator Grow()
    {
        transform.localScale = Vector3.zero;
        // Steps of 0.05 every 0.1 s take about 2.1 s, and the 1.05 bound lets the repeated float
        // adds still reach a scale near 1.
        for (float i = 0f; i <= 1.05f; i += 0.05f)
        {
            transform.localScale = new Vector3(1f * i, 1f * i, 1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        ubhShotCtrl.StartShotRoutine();
        for (float i = 1f; i >= 0f; i -= 0.05f)
        {
            transform.localScale = new Vector3(1f * i, 1f * i, 1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void DestroyExplosionShot()
    {
        StartCoroutine(DestroyRoutine());
    }

    IEnumerator DestroyRoutine()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
