/*
 * Handles a hit that kills an ally outright: the first Damage call marks it dead, asks the main
 * camera to shake, and starts Death, which plays the death animation and first sound, then hides
 * and destroys the object after deathAnimationLength seconds.
 */
using UnityEngine;
using System.Collections;

public class Ally : MonoBehaviour
{
  public bool isDead = false;
  public float deathAnimationLength = 0.333f;
  SpriteRenderer baseSr;
  Animator baseAnimator;
  GameObject baseCamera;
  AudioSource[] baseSounds;


  void Start()
  {
    baseSr = GetComponent<SpriteRenderer>();
    baseAnimator = GetComponent<Animator>();
    baseCamera = GameObject.FindGameObjectWithTag("MainCamera");
    baseSounds = GetComponents<AudioSource>();
  }

  public virtual void Damage()
  {
    // The isDead check makes later hits do nothing, so Death runs only once.
    if (isDead == false)
    {
      isDead = true;
      Shake(0.03f);
      StartCoroutine("Death");
    }
  }
  void Shake(float shake)
  {
    baseCamera.SendMessage("BeginShortShake", shake);
  }
  public virtual IEnumerator Death()
  {
    baseAnimator.SetBool("isDead", true);
    PlayDeathSFX();
    yield return new WaitForSeconds(deathAnimationLength);
    baseSr.enabled = false;
    Destroy(gameObject);
  }
  public virtual void PlayDeathSFX()
  {
    if (baseSounds != null && baseSounds.Length > 0 && baseSounds[0] != null)
    {
      baseSounds[0].Play();
    }
  }
}
