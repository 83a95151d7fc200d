using System;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>Looks up the sections of an event by their letters, and converts section letters to the section numbers devices use.</summary>
public partial class SectionModelMapping
{
    private readonly List<SectionModel> _sections;

    public SectionModelMapping(IEnumerable<SectionModel> sections) { _sections = sections?.ToList() ?? new List<SectionModel>(); }

    /// <summary>"A" is 1, "Z" 26, "AA" 27; anything that is not letters gives 0.</summary>
    public static int ConvertToSectionNumber(string sectionLetters)
    {
        if (string.IsNullOrWhiteSpace(sectionLetters)) return 0;
        var number = 0;
        foreach (var c in sectionLetters.Trim().ToUpperInvariant())
        {
            if (c < 'A' || c > 'Z') return 0;
            number = number * 26 + (c - 'A' + 1);
        }
        return number;
    }

    /// <summary>The reverse of <see cref="ConvertToSectionNumber"/>; numbers below 1 give an empty string.</summary>
    public static string ConvertToSectionLetters(int sectionNumber)
    {
        var letters = string.Empty;
        for (var n = sectionNumber; n > 0; n = (n - 1) / 26)
            letters = (char)('A' + (n - 1) % 26) + letters;
        return letters;
    }

    public SectionModel GetSection(string sectionLetters) => _sections.SingleOrDefault(s => s.SectionLetterId == sectionLetters);
    public IEnumerable<string> GetSectionLetters() => _sections.Select(s => s.SectionLetterId);
    public bool IsCombiSection(string sectionLetters) => GetSection(sectionLetters)?.IsCombiSection == true;
    public IEnumerable<SectionModel> GetCombiSections() => _sections.Where(s => s.IsCombiSection);
    public string GetSessionGuid(string sectionLetters) => GetSection(sectionLetters)?.SessionGuid;
    public HashSet<string> GetSessionGuids() => _sections.Select(s => s.SessionGuid).ToHashSet();
    public List<string> GetSessionGuids(IEnumerable<string> sectionLetters) => sectionLetters.Select(GetSessionGuid).Where(g => g != null).Distinct().ToList();
    public int GetScoringGroupId(string sectionLetters) => GetSection(sectionLetters)?.ScoringGroupId ?? 0;
    public ISet<int> GetScoringGroupIds(IEnumerable<string> sectionLetters = null)
        => (sectionLetters == null ? _sections : sectionLetters.Select(GetSection).Where(s => s != null)).Select(s => s.ScoringGroupId).ToHashSet();
    public static ISet<int> GetScoringGroupIds(IEnumerable<string> sectionLetters, SectionModelMapping mapping) => mapping.GetScoringGroupIds(sectionLetters);
    /// <summary>The scoring type of a scoring group: that of its sections.</summary>
    public ScoringTypes GetScoringType(int scoringGroupId) => GetSectionsForScoringGroup(scoringGroupId).FirstOrDefault()?.IntendedScoringType ?? ScoringTypes.None;
    public ScoringTypes GetScoringType(string sectionLetters) => GetSection(sectionLetters)?.IntendedScoringType ?? default;
    public GameTypes GetGameType(string sectionLetters) => GetSection(sectionLetters)?.GameType ?? default;
    public WinnersType GetWinners(string sectionLetters) => GetSection(sectionLetters)?.Winners ?? default;
    public IEnumerable<SectionModel> GetSectionsForScoringGroup(int scoringGroupId) => _sections.Where(s => s.ScoringGroupId == scoringGroupId);
    public IEnumerable<string> GetSectionLettersForScoringGroup(int scoringGroupId) => GetSectionsForScoringGroup(scoringGroupId).Select(s => s.SectionLetterId);

    /// <summary>Scoring group id to the letters of its sections.</summary>
    public Dictionary<int, List<string>> GetScoringGroupMapping()
        => _sections.GroupBy(s => s.ScoringGroupId).ToDictionary(g => g.Key, g => g.Select(s => s.SectionLetterId).ToList());

    /// <summary>A scoring group is scored as a combination when one of its sections is a combi section.</summary>
    public bool isCombiScoringGroup(int scoringGroupId) => GetSectionsForScoringGroup(scoringGroupId).Any(s => s.IsCombiSection);

    /// <summary>
    /// The section a pair of a combi section really plays in: the section that feeds the combi section with its pairs of the given side.
    /// </summary>
    public string GetCombiSourceSectionLetter(string combiSectionLetters, B3I_ScoringSide side)
    {
        var direction = side == B3I_ScoringSide.EW ? B3I_Direction.EW : B3I_Direction.NS;
        return _sections.FirstOrDefault(s => s.UsesCombiSection == combiSectionLetters && s.CombinedSectionDirection == direction)?.SectionLetterId
            ?? combiSectionLetters;
    }
}

public static class SectionNumberExtensions
{
    public static int ConvertToSectionNumber(this string sectionLetters) => SectionModelMapping.ConvertToSectionNumber(sectionLetters);
    public static string ConvertToSectionLetters(this int sectionNumber) => SectionModelMapping.ConvertToSectionLetters(sectionNumber);
}
