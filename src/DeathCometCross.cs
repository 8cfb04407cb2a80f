/*
 * A cross fades in over about a second, drops three swords two seconds apart just above its
 * centre, stops its particles, then fades out and removes itself five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathCometCross : MonoBehaviour {
    private const int SWORDS_TO_SPAWN = 3;
    
    private SpriteRenderer sr;
    private ParticleSystem particles;
    
    public GameObject sword;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        particles = GetComponent<ParticleSystem>();
        StartCoroutine("Attack");
    } 

    IEnumerator Attack()
    {
        // Alpha climbs 0, 0.1 … 1.0 in eleven steps 0.1 s apart, and the fade-out below mirrors
        // it.
        for (int i = 0; i <= 10 ; i++)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < SWORDS_TO_SPAWN; i++)
        {
            yield return new WaitForSeconds(2);
            Instantiate(sword, transform.position + new Vector3(0, 0.055f, 0), Quaternion.identity);
        }

        particles.Stop();

        for (int i = 10; i >= 0; i--)
        {
            sr.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }



}
