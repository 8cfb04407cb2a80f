using System.Collections;
using UnityEngine;

/// <summary>
/// Nibiru's beam: it flashes a warning while it charges, then fires for a while, hurting the
/// player while it touches it.
/// </summary>
public class NibiruLaser : MonoBehaviour
{
    public float chargeTime = 1f;
    public float fireTime = 1.5f;

    private SpriteRenderer sr;
    private BoxCollider2D box;
    private AudioSource sound;
    private bool isFiring;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        sound = GetComponent<AudioSource>();
        sr.enabled = false;
        box.enabled = false;
    }

    public void StartLaser()
    {
        if (!isFiring)
        {
            StartCoroutine("Fire");
        }
    }

    private IEnumerator Fire()
    {
        isFiring = true;
        // The warning: a thin, faint beam that blinks while it charges.
        sr.color = new Color(1f, 1f, 1f, 0.3f);
        for (float t = 0f; t < chargeTime; t += 0.2f)
        {
            sr.enabled = !sr.enabled;
            yield return new WaitForSeconds(0.2f);
        }
        sr.enabled = true;
        sr.color = Color.white;
        box.enabled = true;
        if (sound)
        {
            sound.Play();
        }
        yield return new WaitForSeconds(fireTime);
        box.enabled = false;
        sr.enabled = false;
        isFiring = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.SendMessage("Damage");
        }
    }
}
