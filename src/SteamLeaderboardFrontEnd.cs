using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Steam;

/// <summary>
/// Shows the regular or hardcore endless-mode leaderboard read from Steam. The flag of each call
/// asks for the change at once instead of a fade.
/// </summary>
public class SteamLeaderboardFrontEnd : Leaderboard
{
    public int entriesToShow = 10;

    public void StartFadeInRegular(bool instant)
    {
        Show(SteamLeaderboards.Regular, "ENDLESS MODE", instant);
    }

    public void StartFadeInHardcore(bool instant)
    {
        Show(SteamLeaderboards.Hardcore, "HARDCORE MODE", instant);
    }

    public void StartFadeOut(bool instant)
    {
        StartFade(false, instant);
    }

    private void Show(string board, string title, bool instant)
    {
        if (heading)
        {
            heading.text = title;
        }
        ShowEntries(SteamLeaderboards.GetTopEntries(board, entriesToShow)
            .Select(entry => new KeyValuePair<string, int>(entry.name, entry.score)).ToList());
        StartFade(true, instant);
    }
}
