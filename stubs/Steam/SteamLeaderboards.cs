// Stand-in for the Steam leaderboard service: not Steam. Two boards (regular and hardcore endless
// mode) kept in a local text file (the STEAM_LEADERBOARDS_PATH environment variable names it, else
// Leaderboards.txt in the working folder), with only the calls the game makes: upload a score and
// read the top entries. As Steam's boards do, each name keeps its best score.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Steam
{
    public struct LeaderboardEntry
    {
        public int rank;
        public string name;
        public int score;
    }

    public static class SteamLeaderboards
    {
        public const string Regular = "Endless Mode";
        public const string Hardcore = "Hardcore Endless Mode";

        static string FilePath => Environment.GetEnvironmentVariable("STEAM_LEADERBOARDS_PATH") is string p && p.Length > 0 ? p : "Leaderboards.txt";

        static List<(string board, string name, int score)> Read() =>
            File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3)
                    .Select(p => (p[0], p[1], int.Parse(p[2], CultureInfo.InvariantCulture))).ToList()
                : new List<(string, string, int)>();

        /// <summary>Keeps the score on the board unless the name already has a better one.</summary>
        public static void UploadScore(string board, string name, int score)
        {
            var entries = Read();
            int index = entries.FindIndex(e => e.board == board && e.name == name);
            if (index >= 0 && entries[index].score >= score) return;
            if (index >= 0) entries.RemoveAt(index);
            entries.Add((board, name.Replace('\t', ' '), score));
            File.WriteAllLines(FilePath, entries.Select(e => e.board + "\t" + e.name + "\t" + e.score.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>The best <paramref name="count"/> entries of the board, best first.</summary>
        public static List<LeaderboardEntry> GetTopEntries(string board, int count) =>
            Read().Where(e => e.board == board).OrderByDescending(e => e.score).Take(count)
                .Select((e, i) => new LeaderboardEntry { rank = i + 1, name = e.name, score = e.score }).ToList();
    }
}
