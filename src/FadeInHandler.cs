/*
 * Steps a sprite's alpha from 0 to 1, or from 1 to 0, in ten equal steps with a wait of rate
 * seconds between them. Fade-in can run on Start or on request and fires runAfterFadeIn when it
 * ends. Fade-out fires no event. When hasMaterial is set, the material colour is changed instead
 * of the renderer colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FadeInHandler : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public float rate = 0.1f;
    public bool hasMaterial;
    public bool fadeOnStart;
    public UnityEvent runAfterFadeIn;
    
    // Start is called before the first frame update
    void Start()
    {
        if (fadeOnStart)
        {
            StartCoroutine(FadeIn());
        }
    }

    public void StartFadeIn()
    {
        StartCoroutine(FadeIn());

    }

    IEnumerator FadeIn()
    {
        // Eleven steps, with alpha 0, 0.1 and so on up to 1.0. At the default rate of 0.1 this
        // takes about 1.1 seconds. RGB is forced to white, which replaces any existing tint.
        for (int i = 0; i <= 10; i++)
        {
            if (hasMaterial) {
                spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            } else {
                spriteRenderer.color = new Color(1f, 1f, 1f, 0.1f * i);
            }
            yield return new WaitForSeconds(rate);
        }
        // Runs only after the last wait, once alpha has reached 1.
        runAfterFadeIn.Invoke();
        
    }

    public void StartFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            if (hasMaterial) {
                spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            } else {
                spriteRenderer.color = new Color(1f, 1f, 1f, 0.1f * i);
            }
            yield return new WaitForSeconds(rate);
        }
    }



}
