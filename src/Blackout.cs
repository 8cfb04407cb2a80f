/*
 * Fades the sprite's material alpha up from 0.25 to 1 in four quarter-second steps on start and,
 * when StartFadeOut is called, back down to 0 before destroying its object.
 */
using System.Collections;
using UnityEngine;

public class Blackout : MonoBehaviour
{
    SpriteRenderer sr;
    float fade = 0.25f;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        for (int i = 1; i <= 4; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, fade * i);
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void StartFadeOut()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        for (int i = 4; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, fade * i);
            yield return new WaitForSeconds(0.25f);
        }
        // Runs once alpha has reached 0 at i = 0, about 1.25 seconds after StartFadeOut.
        Destroy(gameObject);
    }
}
