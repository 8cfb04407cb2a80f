/*
 * Fades a sprite out in five steps, 0.05 s apart, then destroys the object. With fade at 0.25 the
 * alpha steps are 1, 0.75, 0.5, 0.25 and 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderFade : MonoBehaviour {

  SpriteRenderer sr;

  public float fade = 0.25f;

  void Start () {
    sr = GetComponent<SpriteRenderer> ();
    StartCoroutine ("FadeAndDie");
  }

  IEnumerator FadeAndDie () {
    for (int i = 4; i >= 0; i--) {
      sr.color = new Color (1, 1, 1, fade * i);
      yield return new WaitForSeconds (0.05f);
    }

    Destroy (gameObject);
  }

  void Update () {
  }
}
