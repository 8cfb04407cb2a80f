using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A leaderboard shown on the title screen: a heading and a line of text per entry, faded in and
/// out together.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public Text heading;
    public List<Text> entryTexts = new List<Text>();
    public float fadeRate = 0.1f;

    protected virtual void Start()
    {
        SetAlpha(0f);
    }

    /// <summary>
    /// One line per entry, best first: rank, name and score. Lines past the entries are blank.
    /// </summary>
    protected void ShowEntries(List<KeyValuePair<string, int>> entries)
    {
        for (int i = 0; i < entryTexts.Count; i++)
        {
            entryTexts[i].text = i < entries.Count ? (i + 1) + ". " + entries[i].Key + " " + entries[i].Value : string.Empty;
        }
    }

    protected void StartFade(bool fadeIn, bool instant)
    {
        StopCoroutine("Fade");
        if (instant)
        {
            SetAlpha(fadeIn ? 1f : 0f);
        }
        else
        {
            StartCoroutine("Fade", fadeIn);
        }
    }

    private IEnumerator Fade(bool fadeIn)
    {
        for (int i = 0; i <= 10; i++)
        {
            SetAlpha(fadeIn ? fadeRate * i : 1f - fadeRate * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void SetAlpha(float alpha)
    {
        if (heading)
        {
            heading.color = new Color(heading.color.r, heading.color.g, heading.color.b, alpha);
        }
        foreach (Text entry in entryTexts)
        {
            entry.color = new Color(entry.color.r, entry.color.g, entry.color.b, alpha);
        }
    }
}
