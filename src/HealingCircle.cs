/*
 * Fades a white sprite in and out and switches its particles on or off. The sprite starts fully
 * transparent in Start. The started flag lets an owner check whether StartFadeIn ran before it
 * calls StartFadeOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingCircle : MonoBehaviour {

  ParticleSystem particles;
  SpriteRenderer sr;

  public bool started;

  void Start () {
    sr = GetComponent<SpriteRenderer>();
    particles = GetComponent<ParticleSystem>();
    sr.color = new Color(1f, 1f, 1f, 0f);
  }

  public void StartFadeIn () {
    started = true;
    particles.enableEmission = true;
    StartCoroutine ("FadeIn");
  }

  IEnumerator FadeIn () {
    // Eleven steps 0.1 s apart raise alpha from 0 to 0.1, which takes about 1.1 s in total.
    for (int i = 0; i <= 10; i++) {
        sr.color = new Color (1f, 1f, 1f, 0.01f * i);
        yield return new WaitForSeconds (0.1f);
    }
  }

  public void StartFadeOut () {
    particles.Stop();
    StartCoroutine ("FadeOut");
  }

  IEnumerator FadeOut () {
    for (int i = 10; i >= 0; i--) {
        sr.color = new Color (1f, 1f, 1f, 0.01f * i);
        yield return new WaitForSeconds (0.1f);
    }
  }
}
