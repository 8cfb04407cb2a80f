/*
 * Dark overlay sprite for an eye. It starts transparent and repeats the eye's fade-in, fade-out
 * and hit flash when its Trigger methods are called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogEyeBlack : MonoBehaviour {
    private SpriteRenderer sr;

    void Start() {
        sr = GetComponent<SpriteRenderer>();
        sr.material.color = new Color(1f, 1f, 1f, 0f);
    }

    public void TriggerFlash() {
        StartCoroutine("Flash");
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            // Two on/off pulses of the material's _FlashAmount, 0.035 s each, about 0.14 s in all.
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    public void TriggerFadeIn() {
        // The owning eye can call this before this component's Start has run, so the renderer is
        // fetched and made transparent here first.
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
            sr.material.color = new Color(1f, 1f, 1f, 0f);
        }

        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void TriggerFadeOut() {
        StartCoroutine("FadeOut");
    }

    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
