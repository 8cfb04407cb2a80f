using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen level and tutorial text. SetTitleText changes what it says; StartFadeIn fades it in;
/// StartTitleText shows a level title: it waits, fades in, holds, then fades out.
/// </summary>
public class TitleText : MonoBehaviour
{
    public float titleFadeWait = 1f;
    public float holdTime = 3f;

    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    public void SetTitleText(string title)
    {
        text.text = title;
        if (title.Length > 0)
        {
            Debug.Log("\"" + title + "\"");
        }
    }

    public void SetTitleFadeWait(float wait)
    {
        titleFadeWait = wait;
    }

    /// <summary>
    /// SendMessage("SetTitleFadeWait", 0f) binds the constant zero to SendMessage's options and
    /// sends no value, so it arrives here: no wait.
    /// </summary>
    public void SetTitleFadeWait()
    {
        SetTitleFadeWait(0f);
    }

    public void StartFadeIn()
    {
        StartCoroutine("FadeIn");
    }

    public void StartTitleText()
    {
        StartCoroutine("ShowTitle");
    }

    private IEnumerator ShowTitle()
    {
        yield return new WaitForSeconds(titleFadeWait);
        Debug.Log("\"" + text.text + "\"");
        yield return StartCoroutine("FadeIn");
        yield return new WaitForSeconds(holdTime);
        for (int i = 10; i >= 0; i--)
        {
            SetAlpha(0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            SetAlpha(0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SetAlpha(float alpha)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }
}
