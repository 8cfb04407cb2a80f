/*
 * Drives a sword projectile that damages the player or allies it touches. A normal sword pushes
 * itself toward the player once in Start, aims at them, starts its bullet trail, grows in and
 * destroys itself after deathTime. A tiny sword only grows in and stays put until
 * StartTinySwordMovement launches it along its right axis, with the same trail and timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometSwordProjectile : MonoBehaviour
{
    Rigidbody2D rb;
    Player player;
    UbhShotCtrl swordBulletTrail;
    AudioSource[] audio;

    /// <summary>
    /// This is an index into the AudioSource array, so the object needs at least two sources; the
    /// second is the one played on launch.
    /// </summary>
    static int FLY = 1;

    public bool tinySword;

    public float force = 5f;
    public float deathTime = 5f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = FindObjectOfType<Player>();
        swordBulletTrail = GetComponentInChildren<UbhShotCtrl>();
        audio = GetComponents<AudioSource>();

        if (!tinySword)
        {
            Vector3 movement = (player.transform.position - transform.position).normalized;
            // The force is added in a single call here, not every physics step.
            rb.AddForce(movement * force);
            transform.LookAt2D(player.transform.position);
            // Centres the trail's random spread on the sword's angle in degrees, turned by 90.
            swordBulletTrail.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = transform.eulerAngles.z + 90f;
            swordBulletTrail.StartShotRoutine();
            StartCoroutine("ScaleUp");
            StartCoroutine("Die");
        } else
        {
            StartCoroutine("ScaleUp");
        }
        
    }

    public void StartTinySwordMovement()
    {
        rb.AddForce(transform.right * force);
        audio[FLY].Play();
        swordBulletTrail.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = transform.eulerAngles.z + 90f;
        swordBulletTrail.StartShotRoutine();
        StartCoroutine("Die");
    }

    IEnumerator ScaleUp()
    {
        for (int i = 0; i <= 10; i++)
        {
            float xyz = 0.1f * i;
            transform.localScale = new Vector3(xyz, xyz, xyz);
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            // The sword is not destroyed on contact; it keeps flying until Die removes it.
            collision.gameObject.SendMessage("Damage");
        }
    }
}
