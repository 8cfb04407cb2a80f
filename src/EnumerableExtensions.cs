using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extension helpers for sequences.
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// The same items in a random order (Fisher-Yates), drawn from Unity's Random so a seeded run
    /// repeats.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
    {
        List<T> items = source.ToList();
        for (int i = items.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = items[i];
            items[i] = items[j];
            items[j] = swap;
        }
        return items;
    }
}
