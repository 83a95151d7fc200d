using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Helpers;

/// <summary>A match score (percentage or imps) with the scoring type it was calculated with.</summary>
public struct MatchScoreLight
{
    public decimal? MatchScore { get; set; }
    public ScoringTypes ScoringType { get; set; }
    /// <summary>Decimals shown; two when not set.</summary>
    public int? NumberOfDecimals { get; set; }

    public override string ToString() => MatchScore?.ToString("F" + (NumberOfDecimals ?? 2), CultureInfo.CurrentCulture) ?? string.Empty;
}

/// <summary>Section letters as text: "A-C,E" stands for A, B, C and E.</summary>
public static class SectionLettersRangeConverter
{
    /// <summary>The letters of the text (upper case), in its order; none when any part is not a letter group or a range of two single letters.</summary>
    public static IEnumerable<string> ParseRange(string text)
    {
        var letters = new List<string>();
        foreach (var part in (text ?? string.Empty).ToUpperInvariant().Split(new[] { ',', ';', ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            var ends = part.Split('-');
            if (ends.Length == 1 && part.All(char.IsLetter))
            {
                letters.Add(part);
            }
            else if (ends.Length == 2 && ends.All(end => end.Length == 1 && char.IsLetter(end[0])) && ends[0][0] <= ends[1][0])
            {
                for (var letter = ends[0][0]; letter <= ends[1][0]; letter++)
                {
                    letters.Add(letter.ToString());
                }
            }
            else
            {
                return Enumerable.Empty<string>();
            }
        }
        return letters.Distinct();
    }

    /// <summary>The letters sorted, with three or more successive single letters written as a range: A, B, C, E give "A-C,E".</summary>
    public static string ToRangeString(IEnumerable<string> sectionLetters)
    {
        var parts = new List<string>();
        var sorted = sectionLetters.Where(letter => !string.IsNullOrEmpty(letter)).Distinct().OrderBy(letter => letter.Length).ThenBy(letter => letter).ToList();
        for (var i = 0; i < sorted.Count; i++)
        {
            var last = i;
            while (sorted[i].Length == 1 && last + 1 < sorted.Count && sorted[last + 1].Length == 1 && sorted[last + 1][0] == sorted[last][0] + 1)
            {
                last++;
            }
            if (last - i >= 2)
            {
                parts.Add(sorted[i] + "-" + sorted[last]);
                i = last;
            }
            else
            {
                parts.Add(sorted[i]);
            }
        }
        return string.Join(",", parts);
    }
}
