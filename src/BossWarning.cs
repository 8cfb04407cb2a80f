/*
 * Start hides all three labels. Each Start method sets its text, logs it and restarts its own
 * named coroutine, so calling one again begins that announcement over. The wave and boss-name
 * labels share FadeShowFade, while the warning blinks on its own and may play a sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen announcements: "WAVE N" before a wave, the blinking warning before a boss or an
/// encounter, and the boss's name when it appears.
/// </summary>
public class BossWarning : MonoBehaviour
{
    public Text waveText;
    public Text warningText;
    public Text bossNameText;
    public AudioSource warningSound;
    public float displayTime = 2f;
    public int warningBlinks = 4;

    private void Start()
    {
        SetAlpha(waveText, 0f);
        SetAlpha(warningText, 0f);
        SetAlpha(bossNameText, 0f);
    }

    public void StartWaveWarning(int waveNumber)
    {
        waveText.text = "WAVE " + waveNumber;
        Debug.Log(waveText.text);
        StopCoroutine("ShowWave");
        StartCoroutine("ShowWave");
    }

    public void StartBossWarning()
    {
        Debug.Log(warningText.text);
        if (warningSound)
        {
            warningSound.Play();
        }
        // Restarting means a second warning begins its blink count from the first blink.
        StopCoroutine("ShowWarning");
        StartCoroutine("ShowWarning");
    }

    public void StartDisplayBossName(string bossName)
    {
        bossNameText.text = bossName;
        Debug.Log("Boss: " + bossName);
        StopCoroutine("ShowBossName");
        StartCoroutine("ShowBossName");
    }

    private IEnumerator ShowWave()
    {
        yield return StartCoroutine(FadeShowFade(waveText));
    }

    private IEnumerator ShowBossName()
    {
        yield return StartCoroutine(FadeShowFade(bossNameText));
    }

    private IEnumerator ShowWarning()
    {
        // Each blink is 0.4 s shown and 0.2 s hidden, so the default four blinks last 2.4 s and
        // leave the text hidden.
        for (int i = 0; i < warningBlinks; i++)
        {
            SetAlpha(warningText, 1f);
            yield return new WaitForSeconds(0.4f);
            SetAlpha(warningText, 0f);
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator FadeShowFade(Text text)
    {
        // Each ramp is eleven steps of 0.05 s, about 0.55 s. With the default displayTime of 2 s,
        // the label is visible for about 3.1 s in all.
        for (int i = 0; i <= 10; i++)
        {
            SetAlpha(text, 0.1f * i);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(displayTime);
        for (int i = 10; i >= 0; i--)
        {
            SetAlpha(text, 0.1f * i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void SetAlpha(Text text, float alpha)
    {
        // Only alpha changes, so the colour set in the editor stays.
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }
}
