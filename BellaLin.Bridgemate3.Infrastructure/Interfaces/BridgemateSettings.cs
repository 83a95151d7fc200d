using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>Reads and writes settings properties by name, as the settings dictionaries hold them.</summary>
internal static class SettingsProperties
{
    public static object Parse(string text, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (text == null) return null;
        if (target == typeof(string)) return text;
        if (target == typeof(bool)) return text.Trim() is "1" || text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        if (target.IsEnum) return int.TryParse(text, out var n) ? Enum.ToObject(target, n) : Enum.Parse(target, text, true);
        return Convert.ChangeType(text, target, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string Format(object value) => value switch
    {
        null => null, bool b => b ? "1" : "0", Enum e => Convert.ToInt32(e).ToString(), _ => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
    };

    /// <summary>Copies every value of the dictionary whose key names a property of <typeparamref name="T"/> (case ignored; a leading lower case letter too).</summary>
    public static void Apply<T>(T target, Dictionary<string, string> values)
    {
        foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
        {
            var key = values.Keys.FirstOrDefault(k => k.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
            if (key != null) property.SetValue(target, Parse(values[key], property.PropertyType));
        }
    }

    /// <summary>Copies every property of <typeparamref name="T"/> that is still null from the source.</summary>
    public static void FillUnset<T>(T target, T source)
    {
        if (source == null) return;
        foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && p.GetValue(target) == null))
            property.SetValue(target, property.GetValue(source));
    }
}

/// <summary>Bridgemate II settings of a section or table, keyed in dictionaries by the property names.</summary>
public class Bridgemate2Settings : IBridgemate2Settings
{
    public Bridgemate2Settings() { }
    public Bridgemate2Settings(int? sectionNumber, int? tableNumber) { SectionNumber = sectionNumber; TableNumber = tableNumber; }

    public int? SectionNumber { get; set; }
    public int? TableNumber { get; set; }
    public bool? HasTeamImpScoring { get; set; }
    public bool? WaitForNewRoundInfo { get; set; }
    public DateTime LastUpdated { get; set; }
    public bool? AutoShutDownBPC { get; set; }
    /// <summary>Held in BM2ScoreRecap and BM2AutoShowScoreRecap: auto-show gives AutoScoreRecap, the recap alone Enabled, a false flag Disabled; none when both are unset.</summary>
    public Bm2ScoreRecapOption? ScoreRecapOption
    {
        get => BM2AutoShowScoreRecap == true ? Bm2ScoreRecapOption.AutoScoreRecap : BM2ScoreRecap == true ? Bm2ScoreRecapOption.Enabled
            : BM2ScoreRecap == false || BM2AutoShowScoreRecap == false ? Bm2ScoreRecapOption.Disabled : null;
        set { if (value is Bm2ScoreRecapOption.Disabled or Bm2ScoreRecapOption.Enabled or Bm2ScoreRecapOption.AutoScoreRecap) (BM2ScoreRecap, BM2AutoShowScoreRecap) = (value != Bm2ScoreRecapOption.Disabled, value == Bm2ScoreRecapOption.AutoScoreRecap); }
    }
    public bool? ShowResults { get; set; }
    public bool? ShowOwnResult { get; set; }
    public bool? RepeatResults { get; set; }
    public int? MaximumResults { get; set; }
    public bool? ShowPercentage { get; set; }
    public bool? GroupSections { get; set; }
    public Bm2PointScorePerspectiveOption? ScorePoints { get; set; }
    public BM2ResultEntryMethod? EnterResultsMethod { get; set; }
    public bool? ShowPairNumbers { get; set; }
    public bool? IntermediateResults { get; set; }
    public int? AutopoweroffTime { get; set; }
    public int? VerificationTime { get; set; }
    public Bm2ContractRepresentationOption? ShowContract { get; set; }
    public bool? LeadCard { get; set; }
    public bool? MemberNumbers { get; set; }
    public bool? MemberNumbersNoBlankEntry { get; set; }
    public bool? BoardOrderVerification { get; set; }
    public bool? HandRecordValidation { get; set; }
    public string BM2PINcode { get; set; }
    public bool? BM2ConfirmNP { get; set; }
    public bool? BM2RemainingBoards { get; set; }
    public bool? BM2NextSeatings { get; set; }
    public bool? BM2ScoreRecap { get; set; }
    public bool? BM2AutoShowScoreRecap { get; set; }
    public bool? BM2ScoreCorrection { get; set; }
    public bool? BM2AutoBoardNumber { get; set; }
    public bool? BM2FirstBoardManually { get; set; }
    public bool? BM2ValidateLeadCard { get; set; }
    public Bm2ResultsOverviewOption? BM2ResultsOverview { get; set; }
    public Bm2ShowPlayerNamesOption? BM2ShowPlayerNames { get; set; }
    public Bm2ShowRankingOption? BM2Ranking { get; set; }
    public bool? BM2GameSummary { get; set; }
    public Bm2SummaryPointOption? BM2SummaryPoints { get; set; }
    public Bm2PairNumberEntryOption? BM2PairNumberEntry { get; set; }
    public bool? BM2ResetFunctionKey { get; set; }
    public bool? BM2RecordBidding { get; set; }
    public bool? BM2RecordPlay { get; set; }
    public bool? BM2ValidateRecording { get; set; }
    public bool? BM2ShowHands { get; set; }
    public bool? BM2NumberEntryEachRound { get; set; }
    public Bm2NumberValidationOption? NumberValidation { get; set; }
    public bool? BM2NumberEntryPreloadValues { get; set; }
    public Bm2NameSource? BM2NameSource { get; set; }
    public bool? BM2ViewHandRecord { get; set; }
    public bool? BM2EnterHandRecord { get; set; }
    public Bm2EnterHandrecordWhenOption? BM2EnterHandRecordWhen { get; set; }
    public bool? BM2TextBasedNumber { get; set; }
    public bool? BM2TDCall { get; set; }

    public Bridgemate2Settings Clone() => (Bridgemate2Settings)MemberwiseClone();

    /// <summary>A pin code is four digits.</summary>
    public static bool IsValidPincode(string pincode) => pincode is { Length: 4 } && pincode.All(char.IsDigit);

    /// <summary>The settings a new scoring file starts with.</summary>
    public static Bridgemate2Settings DefaultSettings(int sectionNumber = 0, int tableNumber = 0) => new Bridgemate2Settings(sectionNumber, tableNumber)
    {
        ShowResults = true, ShowOwnResult = true, RepeatResults = false, MaximumResults = 0, ShowPercentage = true, GroupSections = false,
        ScorePoints = Bm2PointScorePerspectiveOption.NorthSouth, EnterResultsMethod = BM2ResultEntryMethod.TricksWon, ShowPairNumbers = true,
        IntermediateResults = false, AutopoweroffTime = 20, VerificationTime = 1, ShowContract = Bm2ContractRepresentationOption.Symbols,
        LeadCard = false, MemberNumbers = false, MemberNumbersNoBlankEntry = false, BoardOrderVerification = false, HandRecordValidation = false,
        BM2PINcode = "0000", BM2ConfirmNP = true, BM2RemainingBoards = false, BM2NextSeatings = true, BM2ScoreRecap = false,
        BM2AutoShowScoreRecap = false, BM2ScoreCorrection = true, BM2AutoBoardNumber = false, BM2FirstBoardManually = false,
        BM2ValidateLeadCard = false, BM2ResultsOverview = Bm2ResultsOverviewOption.IpPercentageMp, BM2ShowPlayerNames = Bm2ShowPlayerNamesOption.Default,
        BM2Ranking = Bm2ShowRankingOption.NoRanking, BM2GameSummary = false, BM2SummaryPoints = Bm2SummaryPointOption.MatchPoints,
        BM2PairNumberEntry = Bm2PairNumberEntryOption.NotNeeded, BM2ResetFunctionKey = false, BM2RecordBidding = false, BM2RecordPlay = false,
        BM2ValidateRecording = false, BM2ShowHands = false, BM2NumberEntryEachRound = false, NumberValidation = Bm2NumberValidationOption.Disabled,
        BM2NumberEntryPreloadValues = false, BM2NameSource = Bm2NameSource.Disabled, BM2ViewHandRecord = false, BM2EnterHandRecord = false,
        BM2EnterHandRecordWhen = Bm2EnterHandrecordWhenOption.DoNotEnter, BM2TextBasedNumber = false, BM2TDCall = true,
        AutoShutDownBPC = false, ScoreRecapOption = Bm2ScoreRecapOption.Disabled, HasTeamImpScoring = false, WaitForNewRoundInfo = false
    };

    /// <summary>The reference settings overwritten by the values of the dictionary (keys are property names).</summary>
    public static Bridgemate2Settings CreateFromDictionary(Dictionary<string, string> values, IBridgemate2Settings reference)
    {
        var settings = new Bridgemate2Settings();
        if (reference is Bridgemate2Settings full) settings = (Bridgemate2Settings)full.MemberwiseClone();
        else SettingsProperties.FillUnset<IBridgemate2Settings>(settings, reference);
        SettingsProperties.Apply(settings, values ?? new Dictionary<string, string>());
        return settings;
    }

    /// <summary>Fills every unset value from the given defaults, or from <see cref="DefaultSettings"/>.</summary>
    public void SetDefaultsForUnspecifiedValues(IBridgemate2Settings defaults)
    {
        var source = defaults is Bridgemate2Settings full && !ReferenceEquals(full, this) ? full : DefaultSettings(SectionNumber ?? 0, TableNumber ?? 0);
        SettingsProperties.FillUnset(this, source);
    }
}

/// <summary>Bridgemate 3 settings; in dictionaries keyed by the property names with a lower case first letter, values as numbers.</summary>
public class Bridgemate3Options : IBridgemate3Settings
{
    public virtual bool IsDefault => false;
    public byte? DimMode { get; set; }
    public byte? ScreenOffMode { get; set; }
    public byte? SleepMode { get; set; }
    public byte? AudioVolume { get; set; }
    public byte? ScreenBrightness { get; set; }
    public string TdPinCode { get; set; }
    public BM3ResultEntryMethod? ResultMethod { get; set; }
    public Bm3LeadCardEntryOption? LeadcardEntry { get; set; }
    public Bm3PlayerRegistrationOption? PlayerRegistration { get; set; }
    public Bm3PlayerRegistrationOptionDuringPlay? PlayerRegistrationDuringPlay { get; set; }
    public Bm3PlayerNumberMandatoryOption? PlayerRegistrationMandatory { get; set; }
    public BM3ConfirmNPOption? ConfirmNP { get; set; }
    public BM3TdCallOption? TdCall { get; set; }
    public Bm3RankingDisplayOption? RankingDisplay { get; set; }
    public Bm3ResultReentryOption? ResultReentry { get; set; }
    public Bm3NextRoundSeatingOption? NextRoundSeating { get; set; }
    public Bm3ScoreRecapOption? ScoreRecap { get; set; }
    public Bm3ViewPercentagesOption? ViewPercentages { get; set; }
    public Bm3ViewResultsOption? ViewResults { get; set; }
    public Bm3SessionSummaryOption? SessionSummary { get; set; }
    public Bm3ScoreColumnOption? ScoreColumn { get; set; }
    public Bm3LanguageOption? Language { get; set; }
    public Bm3ViewHandrecordOption? ViewHandrecord { get; set; }
    public Bm3EnterHandrecordOption? EnterHandrecord { get; set; }
    public BM3StartingPositionsOption? StartingPositions { get; set; }
    public BM3PlayerViewOption? PlayerView { get; set; }
    public Bm3KeepAliveOption? WaitingForMovement { get; set; }
    public DateTime LastUpdated { get; set; }

    public Dictionary<string, string> GetBM3SettingsDictionary() => DefaultBridgemate3Options.GetSettingsDictionary(this);
}

/// <summary>All settings unset.</summary>
public class EmptyBridgemate3Settings : Bridgemate3Options { }

/// <summary>The settings a Bridgemate 3 uses when the scoring program gives none.</summary>
public class DefaultBridgemate3Options : Bridgemate3Options
{
    public DefaultBridgemate3Options()
    {
        ScreenBrightness = 6; DimMode = 2; ScreenOffMode = 0; SleepMode = 2; AudioVolume = 4; TdPinCode = "0000";
        ResultMethod = 0; LeadcardEntry = (Bm3LeadCardEntryOption)1; ResultReentry = Bm3ResultReentryOption.Enabled;
        ConfirmNP = BM3ConfirmNPOption.Enabled; TdCall = BM3TdCallOption.Enabled; PlayerRegistration = (Bm3PlayerRegistrationOption)1;
        PlayerRegistrationDuringPlay = Bm3PlayerRegistrationOptionDuringPlay.Enabled; PlayerView = 0; StartingPositions = 0;
        RankingDisplay = (Bm3RankingDisplayOption)1; NextRoundSeating = Bm3NextRoundSeatingOption.Enabled; ViewResults = (Bm3ViewResultsOption)2;
        ScoreColumn = 0; ViewPercentages = Bm3ViewPercentagesOption.Enabled; ScoreRecap = (Bm3ScoreRecapOption)2; Language = 0;
        EnterHandrecord = 0; ViewHandrecord = Bm3ViewHandrecordOption.Disabled; PlayerRegistrationMandatory = Bm3PlayerNumberMandatoryOption.Disabled;
        SessionSummary = Bm3SessionSummaryOption.Enabled;
    }

    public override bool IsDefault => true;

    private static readonly string[] Keys = typeof(IBridgemate3Settings).GetProperties()
        .Where(p => p.CanWrite && p.Name is not (nameof(IBridgemate3Settings.WaitingForMovement) or nameof(IBridgemate3Settings.LastUpdated)))
        .Select(p => p.Name).ToArray();

    /// <summary>Every set value under its lower-camel key, as the Bridgemate 3 server takes them.</summary>
    public static Dictionary<string, string> GetSettingsDictionary(IBridgemate3Settings settings)
        => Keys.Select(name => (name, value: SettingsProperties.Format(typeof(IBridgemate3Settings).GetProperty(name)!.GetValue(settings))))
            .Where(kv => kv.value != null).ToDictionary(kv => char.ToLowerInvariant(kv.name[0]) + kv.name[1..], kv => kv.value);
}

/// <summary>Settings taken from the first source that has a value, then from the second.</summary>
public class CompositeBridgemate3Options : Bridgemate3Options
{
    public CompositeBridgemate3Options(IBridgemate3Settings primary, IBridgemate3Settings secondary)
    {
        SettingsProperties.FillUnset<IBridgemate3Settings>(this, primary);
        SettingsProperties.FillUnset<IBridgemate3Settings>(this, secondary);
    }

    /// <summary>The dictionary's values (lower-camel keys) over the reference settings.</summary>
    public static CompositeBridgemate3Options CreateFromDictionary(Dictionary<string, string> values, IBridgemate3Settings reference)
    {
        var fromDictionary = new EmptyBridgemate3Settings();
        SettingsProperties.Apply<IBridgemate3Settings>(fromDictionary, values ?? new Dictionary<string, string>());
        return new CompositeBridgemate3Options(fromDictionary, reference);
    }
}
