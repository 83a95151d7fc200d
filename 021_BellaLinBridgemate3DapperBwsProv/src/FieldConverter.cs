/*
 * Translates a loosely keyed settings dictionary into one keyed by the output names in
 * _keyTranslator, keeping only known BM3 settings. AllBm3Fields lists each setting with a type tag
 * and a default, and _keyTranslator maps its BM3 name to an output name.
 * ConvertoBm3SettingsDictionary walks the translator, looks each name up case-insensitively in the
 * input and checks AllBm3Fields for the type. Values tagged bit are rewritten as 1 or 0, and all
 * others pass through unchanged.
 */
using System.Collections.Generic;
using System.Linq;

using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

internal static class FieldConverter
{
    internal const string SCORES_SET_BM3SCREENBRIGHTNESS = "BM3ScreenBrightness";
    internal const string SCORES_SET_BM3SCREENDIMMODE = "BM3ScreenDimMode";
    internal const string SCORES_SET_BM3SCREENOFFMODE = "BM3ScreenOffMode";
    internal const string SCORES_SET_BM3SLEEPMODE = "BM3SleepMode";
    internal const string SCORES_SET_BM3AUDIOVOLUME = "BM3AudioVolume";
    internal const string SCORES_SET_BM3RESULTMETHOD = "BM3ResultMethod";
    internal const string SCORES_SET_BM3LEADCARDENTRY = "BM3LeadCardEntry";
    internal const string SCORES_SET_BM3BOARDRESULTREENTRY = "BM3BoardResultReentry";
    internal const string SCORES_SET_BM3TDPINCODE = "BM3PINcode";
    internal const string SCORES_SET_BM3CONFIRMNP = "BM3ConfirmNP";
    internal const string SCORES_SET_BM3TDCALL = "BM3TDCall";
    internal const string SCORES_SET_BM3PLAYERNUMBERENTRY = "BM3PlayerNumberEntry";
    internal const string SCORES_SET_BM3PLAYERNUMBERENTRYDURINGPLAY = "BM3PlayerNumberEntryDuringPlay";
    internal const string SCORES_SET_BM3STARTINGPOSITIONS = "BM3StartingPositions";
    internal const string SCORES_SET_BM3PLAYERVIEW = "BM3PlayerView";
    internal const string SCORES_SET_BM3RANKING = "BM3Ranking";
    internal const string SCORES_SET_BM3NEXTSEATINGS = "BM3NextSeatings";
    internal const string SCORES_SET_BM3VIEWRESULTS = "BM3ViewResults";
    internal const string SCORES_SET_BM3SCORECOLUMN = "BM3ScoreColumn";
    internal const string SCORES_SET_BM3VIEWPERCENTAGES = "BM3ViewPercentages";
    internal const string SCORES_SET_BM3SCORERECAP = "BM3ScoreRecap";
    internal const string SCORES_SET_BM3LANGUAGE = "BM3Language";
    internal const string SCORES_SET_BM3ENTERHANRECORD = "BM3EnterHandrecord";
    internal const string SCORES_SET_BM3VIEWHANDRECORD = "BM3ViewHandrecord";
    internal const string SCORES_SET_BM3CONNECTIONMODE = "BM3ConnectionMode";
    internal const string SCORES_SET_BM3PLAYERNUMBERENTRYMANDATORY = "BM3PlayerNumberEntryMandatory";
    internal const string SCORES_SET_BM3SESSIONSUMMARY = "BM3SessionSummary";

    /// <summary>
    /// Each BM3 setting name with its type tag and default value, 27 entries in all. The conversion
    /// below reads only Bm3Name and FlexType, so DefaultValue is not applied to settings missing
    /// from the input.
    /// </summary>
    public static readonly IEnumerable<(string Bm3Name, string FlexType, object DefaultValue)> AllBm3Fields = new[]
    {
        (SCORES_SET_BM3SCREENBRIGHTNESS, "integer", (object)6),
        (SCORES_SET_BM3SCREENDIMMODE, "integer", (object)2),
        (SCORES_SET_BM3SCREENOFFMODE, "integer", (object)0),
        (SCORES_SET_BM3SLEEPMODE, "integer", (object)2),
        (SCORES_SET_BM3AUDIOVOLUME, "integer", (object)4),
        (SCORES_SET_BM3RESULTMETHOD, "integer", (object)0),
        (SCORES_SET_BM3LEADCARDENTRY, "integer", (object)1),
        (SCORES_SET_BM3BOARDRESULTREENTRY, "bit", (object)true),
        (SCORES_SET_BM3TDPINCODE, "text", (object)"0000"),
        (SCORES_SET_BM3CONFIRMNP, "bit", (object)true),
        (SCORES_SET_BM3TDCALL, "bit", (object)true),
        (SCORES_SET_BM3PLAYERNUMBERENTRY, "integer", (object)1),
        (SCORES_SET_BM3PLAYERNUMBERENTRYDURINGPLAY, "bit", (object)true),
        (SCORES_SET_BM3PLAYERVIEW, "integer", (object)0),
        (SCORES_SET_BM3STARTINGPOSITIONS, "integer", (object)0),
        (SCORES_SET_BM3RANKING, "integer", (object)1),
        (SCORES_SET_BM3NEXTSEATINGS, "bit", (object)true),
        (SCORES_SET_BM3VIEWRESULTS, "integer", (object)2),
        (SCORES_SET_BM3SCORECOLUMN, "integer", (object)0),
        (SCORES_SET_BM3VIEWPERCENTAGES, "bit", (object)true),
        (SCORES_SET_BM3SCORERECAP, "integer", (object)2),
        (SCORES_SET_BM3LANGUAGE, "integer", (object)0),
        (SCORES_SET_BM3ENTERHANRECORD, "integer", (object)0),
        (SCORES_SET_BM3VIEWHANDRECORD, "bit", (object)false),
        (SCORES_SET_BM3CONNECTIONMODE, "integer", (object)0),
        (SCORES_SET_BM3PLAYERNUMBERENTRYMANDATORY, "bit", (object)false),
        (SCORES_SET_BM3SESSIONSUMMARY, "bit", (object)true)
    };

    /// <summary>
    /// Maps a BM3 setting name to the output key, which is the given name passed through
    /// Uncapitalize. BM3ConnectionMode is absent here, so the conversion never emits it even though
    /// AllBm3Fields lists it.
    /// </summary>
    private static readonly Dictionary<string, string> _keyTranslator = new()
    {
        { SCORES_SET_BM3SCREENBRIGHTNESS, "ScreenBrightness".Uncapitalize() },
        { SCORES_SET_BM3SCREENDIMMODE, "DimMode".Uncapitalize() },
        { SCORES_SET_BM3SCREENOFFMODE, "ScreenOffMode".Uncapitalize() },
        { SCORES_SET_BM3SLEEPMODE, "SleepMode".Uncapitalize() },
        { SCORES_SET_BM3AUDIOVOLUME, "AudioVolume".Uncapitalize() },
        { SCORES_SET_BM3RESULTMETHOD, "ResultMethod".Uncapitalize() },
        { SCORES_SET_BM3LEADCARDENTRY, "LeadcardEntry".Uncapitalize() },
        { SCORES_SET_BM3BOARDRESULTREENTRY, "ResultReentry".Uncapitalize() },
        { SCORES_SET_BM3TDPINCODE, "TdPinCode".Uncapitalize() },
        { SCORES_SET_BM3TDCALL, "TdCall".Uncapitalize() },
        { SCORES_SET_BM3CONFIRMNP, "ConfirmNP".Uncapitalize() },
        { SCORES_SET_BM3PLAYERNUMBERENTRY, "PlayerRegistration".Uncapitalize() },
        { SCORES_SET_BM3PLAYERNUMBERENTRYDURINGPLAY, "PlayerRegistrationDuringPlay".Uncapitalize() },
        { SCORES_SET_BM3STARTINGPOSITIONS, "StartingPositions".Uncapitalize() },
        { SCORES_SET_BM3PLAYERVIEW, "PlayerView".Uncapitalize() },
        { SCORES_SET_BM3RANKING, "RankingDisplay".Uncapitalize() },
        { SCORES_SET_BM3NEXTSEATINGS, "NextRoundSeating".Uncapitalize() },
        { SCORES_SET_BM3VIEWRESULTS, "ViewResults".Uncapitalize() },
        { SCORES_SET_BM3SCORECOLUMN, "ScoreColumn".Uncapitalize() },
        { SCORES_SET_BM3VIEWPERCENTAGES, "ViewPercentages".Uncapitalize() },
        { SCORES_SET_BM3SCORERECAP, "ScoreRecap".Uncapitalize() },
        { SCORES_SET_BM3LANGUAGE, "Language".Uncapitalize() },
        { SCORES_SET_BM3ENTERHANRECORD, "EnterHandrecord".Uncapitalize() },
        { SCORES_SET_BM3VIEWHANDRECORD, "ViewHandrecord".Uncapitalize() },
        { SCORES_SET_BM3PLAYERNUMBERENTRYMANDATORY, "PlayerRegistrationMandatory".Uncapitalize() },
        { SCORES_SET_BM3SESSIONSUMMARY, "SessionSummary".Uncapitalize() }
    };


    /// <summary>
    /// Example: an input of bm3sleepmode = 3, BM3TDCall = True and Other = x gives the translated
    /// SleepMode key with 3 and the translated TdCall key with 1. Other is dropped because only
    /// translator keys are looked up. A null settings argument makes the Where call throw.
    /// </summary>
    public static Dictionary<string, string> ConvertoBm3SettingsDictionary(Dictionary<string, string> settings)
    {
        // Rebuilt on each call; ToDictionary would throw if AllBm3Fields ever held a duplicate
        // Bm3Name.
        var allKeys = AllBm3Fields.ToDictionary(fld => fld.Bm3Name);

        var outcome = new Dictionary<string, string>();

        foreach (var kvp in _keyTranslator)
        {
            // Matches keys by comparing their upper-cased forms, so bm3sleepmode finds
            // BM3SleepMode, and it scans the whole input once per translator entry. If the input
            // holds several keys that differ only in case, the first one enumerated wins.
            var value = settings.Where(s => s.Key.ToUpper() == kvp.Key.ToUpper()).Select(s => s.Value)
                .FirstOrDefault();

            // Skips settings that are absent from the input or hold null, and any translator key
            // missing from AllBm3Fields, which also keeps the indexer below from throwing
            // KeyNotFoundException.
            if (value is null || !allKeys.ContainsKey(kvp.Key))
            {
                continue;
            }

            if (allKeys[kvp.Key].FlexType == "bit")
            {
                // Only a case-insensitive true becomes 1; every other text, including 1, yes or an
                // empty string, becomes 0.
                value = value.ToUpper() == "TRUE" ? "1" : "0";
            }

            // Dictionary.Add throws if two translator entries produce the same output key.
            outcome.Add(kvp.Value, value);
        }

        return outcome;
    }

}
