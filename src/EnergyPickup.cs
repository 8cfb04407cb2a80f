/*
 * A floating pickup that fades in. On player contact it plays its sound, sets the player's energy
 * and honing energy to 100, calls UpdateEnergy, and removes itself.
 */
using System.Collections;
using UnityEngine;

public class EnergyPickup : MonoBehaviour
{
    private SpriteRenderer sr;
    private AudioSource sfx;
    private float speed = 0.001f;
    private float range = 6f;
    private CircleCollider2D circle;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sfx = GetComponent<AudioSource>();
        circle = GetComponent<CircleCollider2D>();
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        // Eleven steps of 0.1 s take alpha from 0 to 1 in about 1.1 seconds.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        SineFloat();
    }

    void SineFloat()
    {
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4.0f)), 0f));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player player = collision.GetComponent<Player>();
            sfx.Play();
            player.energy = 100f;
            player.honingEnergy = 100f;
            player.UpdateEnergy();
            StartCoroutine("Die");
        }
    }

    /// <summary>
    /// Hiding the sprite and disabling the collider first stops a second pickup while the object
    /// stays alive for 0.7 s. Destroying it at once would also cut off the sound on its own
    /// AudioSource.
    /// </summary>
    IEnumerator Die()
    {
        circle.enabled = false;
        sr.enabled = false;
        yield return new WaitForSeconds(0.7f);
        Destroy(this.gameObject);
    }
}
