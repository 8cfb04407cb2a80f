using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The local leaderboard of a demo build: the best scores with their initials, kept in PlayerPrefs
/// ("demoLeaderboard", as "score,initials" entries separated by ';').
/// </summary>
public class DemoLeaderboard : Leaderboard
{
    public const string PrefsKey = "demoLeaderboard";
    public int maxEntries = 10;

    private List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();

    protected override void Start()
    {
        base.Start();
        ActivateLeaderboard();
    }

    /// <summary>
    /// Adds the run's score in its place among the best, keeps maxEntries of them, and shows the
    /// board.
    /// </summary>
    public void AddNewScore(string score, string initials)
    {
        int points;
        if (!int.TryParse(score, out points))
        {
            return;
        }
        LoadEntries();
        entries.Add(new KeyValuePair<string, int>(initials, points));
        entries = entries.OrderByDescending(entry => entry.Value).Take(maxEntries).ToList();
        PlayerPrefs.SetString(PrefsKey, string.Join(";", entries.Select(entry => entry.Value + "," + entry.Key)));
        ShowEntries(entries);
    }

    /// <summary>
    /// Shows the board as PlayerPrefs holds it.
    /// </summary>
    public void ActivateLeaderboard()
    {
        LoadEntries();
        ShowEntries(entries);
    }

    public void StartFadeIn()
    {
        StartFade(true, false);
    }

    public void StartFadeOut()
    {
        StartFade(false, false);
    }

    private void LoadEntries()
    {
        entries = new List<KeyValuePair<string, int>>();
        foreach (string saved in PlayerPrefs.GetString(PrefsKey).Split(';'))
        {
            string[] parts = saved.Split(new[] { ',' }, 2);
            int points;
            if (parts.Length == 2 && int.TryParse(parts[0], out points))
            {
                entries.Add(new KeyValuePair<string, int>(parts[1], points));
            }
        }
    }
}
