/*
 * Hides the bar and its optional frame on Start, then shows health as a fill fraction of the value
 * given to SetMaxHealth. StartFadeIn and StartFadeOut share one named Fade coroutine, which ramps
 * alpha in eleven steps of 0.1 with 0.1 s between them, so a fade takes about a second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's health bar: fades in when a boss appears, follows its health, and fades out when it
/// dies.
/// </summary>
public class BossHealthBar : MonoBehaviour
{
    public Image bar;
    public Image frame;

    private float maxHealth = 1f;

    private void Start()
    {
        SetAlpha(0f);
    }

    public void SetMaxHealth(float health)
    {
        maxHealth = health;
        bar.fillAmount = 1f;
    }

    public void UpdateHealth(float health)
    {
        // The fill is a fraction of maxHealth; for example, 50 of 200 gives 0.25. Clamp01 keeps
        // health above the maximum or below zero inside 0..1.
        bar.fillAmount = Mathf.Clamp01(health / maxHealth);
    }

    public void StartFadeIn()
    {
        // Stopping the named coroutine first keeps a fade-in and a fade-out from both setting
        // alpha at once.
        StopCoroutine("Fade");
        StartCoroutine("Fade", true);
    }

    public void StartFadeOut()
    {
        StopCoroutine("Fade");
        StartCoroutine("Fade", false);
    }

    private IEnumerator Fade(bool fadeIn)
    {
        for (int i = 0; i <= 10; i++)
        {
            SetAlpha(fadeIn ? 0.1f * i : 1f - 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SetAlpha(float alpha)
    {
        bar.color = new Color(bar.color.r, bar.color.g, bar.color.b, alpha);
        if (frame)
        {
            frame.color = new Color(frame.color.r, frame.color.g, frame.color.b, alpha);
        }
    }
}
