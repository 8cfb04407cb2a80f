/*
 * Mouth sprite that fades in on Start, and stops its shot controller and fades out when
 * StartFadeOut is called. A flag guards the mouth-open animation trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogFrown : MonoBehaviour {
    public UbhShotCtrl shotController;
    private SpriteRenderer sr;
    private Animator animator;
    private bool isOpen;

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        sr.color = new Color(1f, 1f, 1f, 0f);

        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartFadeOut() {
        shotController.StopShotRoutine();
        StartCoroutine("FadeOut");
    }

    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void OpenMouth() {
        // The trigger fires only while the flag is clear. Each call starts its own one-second
        // reset, so the flag clears one second after the earliest pending call.
        if (!isOpen) {
            animator.SetTrigger("isOpen");
            isOpen = true;
        }

        StartCoroutine("ResetOpen");
    }

    private IEnumerator ResetOpen() {
        yield return new WaitForSeconds(1f);
        isOpen = false;
    }
}
