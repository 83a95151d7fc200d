/*
 * Converts Bridgemate III settings to and from a plain-text config format of `key=value` lines
 * under a `[BridgemateIII]` section header. `CreateConfigFile` turns an `IBridgemate3Settings`
 * into those lines, and `ParseToSettings` rebuilds settings from a dictionary of the same keys.
 * Both sides share the key-name members below, so one key name serves both writing and reading.
 * On-off options are written as yes/no, and enum options are written as their integer values.
 */
namespace BellaLin.BCS.Net.Application.Common.Settings;

using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;


/// <summary>
/// Stateless apart from the key names, so the write and parse methods can be called in any order.
/// </summary>
public static class Bridgemate3SettingsConfigFileHandler
{

    // key names in config file
    public static string BM3_Setting_Language = "BM3_Setting_Language";
    /// <summary>
    /// Key names are used verbatim by both the writer and the parser, so renaming one changes what
    /// existing files are read as.
    /// </summary>
    public static string BM3_Setting_PinCode => "BM3_Setting_PinCode";
    public static string BM3_Setting_TDCall => "BM3_Setting_TDCall";
    public static string BM3_Setting_ConfirmNP => "BM3_Setting_ConfirmNP";
    public static string BM3_Setting_ScreenBrightness => "BM3_Setting_ScreenBrightness";
    public static string BM3_Setting_ScreenDimMode => "BM3_Setting_ScreenDimMode";
    public static string BM3_Setting_ScreenOffMode => "BM3_Setting_ScreenOffMode";
    public static string BM3_Setting_Sleepmode => "BM3_Setting_Sleepmode";
    public static string BM3_Setting_AudioVolume => "BM3_Setting_AudioVolume";
    public static string BM3_Setting_ResultMethod => "BM3_Setting_ResultMethod";
    public static string BM3_Setting_LeadcardEntry => "BM3_Setting_LeadcardEntry";
    public static string BM3_Setting_BoardResultReentry => "BM3_Setting_BoardResultReentry";
    public static string BM3_Setting_PlayerView => "BM3_Setting_PlayerView";
    /// <summary>
    /// Written with a fixed value of 0 by `CreateConfigFile` and never read by `ParseToSettings`.
    /// </summary>
    public static string BM3_Setting_ConnectionMode = "BM3_Setting_ConnectionMode";
    public static string BM3_Setting_PlayerNumberEntry => "BM3_Setting_PlayerNumberEntry";
    public static string BM3_Setting_PlayerEntryDuringPlay => "BM3_Setting_PlayerEntryDuringPlay";
    public static string BM3_Setting_PlayerEntryMandatory => "BM3_Setting_PlayerEntryMandatory";
    public static string BM3_Setting_StartingPositions => "BM3_Setting_StartingPositions";
    public static string BM3_Setting_ShowRanking => "BM3_Setting_ShowRanking";
    public static string BM3_Setting_NextSeatings => "BM3_Setting_NextSeatings";
    public static string BM3_Setting_ViewResults => "BM3_Setting_ViewResults";
    public static string BM3_Setting_ViewPercentages => "BM3_Setting_ViewPercentages";
    public static string BM3_Setting_SessionSummary => "BM3_Setting_SessionSummary";
    public static string BM3_Setting_ScoreRecap => "BM3_Setting_ScoreRecap";
    public static string BM3_Setting_ScoreColumn => "BM3_Setting_ScoreColumn";
    public static string BM3_Setting_ViewHandRecord = "BM3_Setting_ViewHandRecord";
    public static string BM3_Setting_EnterHandRecord = "BM3_Setting_EnterHandRecord";

    /// <summary>
    /// Builds the file contents in memory as one string per line, with the section header first,
    /// and leaves writing to the caller.
    /// </summary>
    public static List<string> CreateConfigFile(IBridgemate3Settings settings)
    {
        // Enum options are cast to `int`, so `ResultMethod`, `LeadcardEntry`, `PlayerView`,
        // `PlayerRegistration`, `StartingPositions`, `RankingDisplay`, `ViewResults`,
        // `ScoreRecap`, `ScoreColumn`, `Language` and `EnterHandrecord` must all be non-null;
        // `.Value` throws `InvalidOperationException` otherwise. Two-state options compare against
        // `Enabled`, so both `Disabled` and null write "no". Byte settings are interpolated
        // directly, so a null byte produces an empty value such as `BM3_Setting_AudioVolume=`.
        List<string> all = new()
        {
            "[BridgemateIII]",
            $"{BM3_Setting_PinCode}={settings.TdPinCode}",
            $"{BM3_Setting_TDCall}={(settings.TdCall == BM3TdCallOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_ConfirmNP}={(settings.ConfirmNP == BM3ConfirmNPOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_ScreenBrightness}={settings.ScreenBrightness}",
            $"{BM3_Setting_ScreenDimMode}={settings.DimMode}",
            $"{BM3_Setting_ScreenOffMode}={settings.ScreenOffMode}",
            $"{BM3_Setting_Sleepmode}={settings.SleepMode}",
            $"{BM3_Setting_AudioVolume}={settings.AudioVolume}",
            $"{BM3_Setting_ResultMethod}={(int)settings.ResultMethod!.Value}",
            $"{BM3_Setting_LeadcardEntry}={(int)settings.LeadcardEntry!.Value}",
            $"{BM3_Setting_BoardResultReentry}={(settings.ResultReentry == Bm3ResultReentryOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_PlayerView}={(int)settings.PlayerView!.Value}",
            $"{BM3_Setting_PlayerNumberEntry}={(int)settings.PlayerRegistration!.Value}",
            $"{BM3_Setting_PlayerEntryDuringPlay}={(settings.PlayerRegistrationDuringPlay == Bm3PlayerRegistrationOptionDuringPlay.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_PlayerEntryMandatory}={(settings.PlayerRegistrationMandatory == Bm3PlayerNumberMandatoryOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_StartingPositions}={(int)settings.StartingPositions!.Value}",
            $"{BM3_Setting_ShowRanking}={(int)settings.RankingDisplay!.Value}",
            $"{BM3_Setting_NextSeatings}={(settings.NextRoundSeating == Bm3NextRoundSeatingOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_ViewResults}={(int)settings.ViewResults!.Value}",
            $"{BM3_Setting_ViewPercentages}={(settings.ViewPercentages == Bm3ViewPercentagesOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_SessionSummary}={(settings.SessionSummary == Bm3SessionSummaryOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_ScoreRecap}={(int)settings.ScoreRecap!.Value}",
            $"{BM3_Setting_ScoreColumn}={(int)settings.ScoreColumn!.Value}",
            $"{BM3_Setting_Language}={(int)settings.Language!.Value}",
            $"{BM3_Setting_ConnectionMode}=0",
            $"{BM3_Setting_ViewHandRecord}={(settings.ViewHandrecord == Bm3ViewHandrecordOption.Enabled ? "yes" : "no")}",
            $"{BM3_Setting_EnterHandRecord}={(int)settings.EnterHandrecord!.Value}"
        };
        // The list is a new instance on each call, so callers may modify it freely.
        return all;
    }

    /// <summary>
    /// Expects keys matching the names above with their raw string values. Each setting is parsed
    /// on its own, so a missing or unparsable entry becomes null for that property only and never
    /// throws. The parsed settings are passed to `CompositeBridgemate3Options` together with a
    /// `DefaultBridgemate3Options`.
    /// </summary>
    public static IBridgemate3Settings ParseToSettings(Dictionary<string, string> settingsDictionary)
    {
        // Each yes/no option maps true to `Enabled`, false to `Disabled` and null to null, keeping
        // "not in the file" distinct from "explicitly off". `TdPinCode` is the only value read
        // directly; it gets "0000" through the default argument of `SafeGet` when the key is
        // absent.
        return new CompositeBridgemate3Options(
            new EmptyBridgemate3Settings
            {
                AudioVolume = GetByteSetting(BM3_Setting_AudioVolume),
                ConfirmNP = GetBoolSetting(BM3_Setting_ConfirmNP) switch
                {
                    true => BM3ConfirmNPOption.Enabled,
                    false => BM3ConfirmNPOption.Disabled,
                    _ => null
                },
                DimMode = GetByteSetting(BM3_Setting_ScreenDimMode),
                EnterHandrecord = GetEnumSetting<Bm3EnterHandrecordOption>(BM3_Setting_EnterHandRecord),
                Language = GetEnumSetting<Bm3LanguageOption>(BM3_Setting_Language),
                LeadcardEntry = GetEnumSetting<Bm3LeadCardEntryOption>(BM3_Setting_LeadcardEntry),
                NextRoundSeating = GetBoolSetting(BM3_Setting_NextSeatings) switch
                {
                    true => Bm3NextRoundSeatingOption.Enabled,
                    false => Bm3NextRoundSeatingOption.Disabled,
                    _ => null
                },
                PlayerRegistration = GetEnumSetting<Bm3PlayerRegistrationOption>(BM3_Setting_PlayerNumberEntry),
                PlayerRegistrationDuringPlay = GetBoolSetting(BM3_Setting_PlayerEntryDuringPlay) switch
                {
                    true => Bm3PlayerRegistrationOptionDuringPlay.Enabled,
                    false => Bm3PlayerRegistrationOptionDuringPlay.Disabled,
                    _ => null
                },
                PlayerRegistrationMandatory = GetBoolSetting(BM3_Setting_PlayerEntryMandatory) switch
                {
                    true => Bm3PlayerNumberMandatoryOption.Enabled,
                    false => Bm3PlayerNumberMandatoryOption.Disabled,
                    _ => null
                },
                PlayerView = GetEnumSetting<BM3PlayerViewOption>(BM3_Setting_PlayerView),
                RankingDisplay = GetEnumSetting<Bm3RankingDisplayOption>(BM3_Setting_ShowRanking),
                ResultMethod = GetEnumSetting<BM3ResultEntryMethod>(BM3_Setting_ResultMethod),
                ResultReentry = GetBoolSetting(BM3_Setting_BoardResultReentry) switch
                {
                    true => Bm3ResultReentryOption.Enabled,
                    false => Bm3ResultReentryOption.Disabled,
                    _ => null
                },
                ScoreColumn = GetEnumSetting<Bm3ScoreColumnOption>(BM3_Setting_ScoreColumn),
                ScoreRecap = GetEnumSetting<Bm3ScoreRecapOption>(BM3_Setting_ScoreRecap),
                ScreenBrightness = GetByteSetting(BM3_Setting_ScreenBrightness),
                ScreenOffMode = GetByteSetting(BM3_Setting_ScreenOffMode),
                SleepMode = GetByteSetting(BM3_Setting_Sleepmode),
                StartingPositions = GetEnumSetting<BM3StartingPositionsOption>(BM3_Setting_StartingPositions),
                SessionSummary = GetBoolSetting(BM3_Setting_SessionSummary) switch
                {
                    true => Bm3SessionSummaryOption.Enabled,
                    false => Bm3SessionSummaryOption.Disabled,
                    _ => null
                },
                TdCall = GetBoolSetting(BM3_Setting_TDCall) switch
                {
                    true => BM3TdCallOption.Enabled,
                    false => BM3TdCallOption.Disabled,
                    _ => null
                },
                TdPinCode = settingsDictionary.SafeGet(BM3_Setting_PinCode, "0000"),
                ViewHandrecord = GetBoolSetting(BM3_Setting_ViewHandRecord) switch
                {
                    true => Bm3ViewHandrecordOption.Enabled,
                    false => Bm3ViewHandrecordOption.Disabled,
                    _ => null
                },
                ViewPercentages = GetBoolSetting(BM3_Setting_ViewPercentages) switch
                {
                    true => Bm3ViewPercentagesOption.Enabled,
                    false => Bm3ViewPercentagesOption.Disabled,
                    _ => null
                },
                ViewResults = GetEnumSetting<Bm3ViewResultsOption>(BM3_Setting_ViewResults),
            },
            new DefaultBridgemate3Options());

        // helper functions
        byte? GetByteSetting(string settingKey)
        {
            // Accepts only text that `byte.TryParse` accepts: "128" gives 128, while "300", "-1"
            // and "abc" all give null. A missing key is turned into an empty string first, which
            // also fails and yields null.
            return byte.TryParse(settingsDictionary.SafeGet(settingKey) ?? "", out var value)
                       ? value
                       : null;
        }

        // Used only by `GetEnumSetting`; a missing key or non-integer text yields null.
        int? GetIntSetting(string settingKey)
        {
            // For example, "2" gives 2 and "2.5" gives null, because `int.TryParse` with default
            // styles rejects decimals.
            return int.TryParse(settingsDictionary.SafeGet(settingKey) ?? "", out var value)
                       ? value
                       : null;
        }

        // Turns the stored integer back into the enum, mirroring the `(int)` casts in
        // `CreateConfigFile`.
        TEnum? GetEnumSetting<TEnum>(string settingKey)
            where TEnum : struct, Enum
        {
            // `Enum.ToObject` does no range check, so any integer that parses becomes an enum
            // value, whether or not the enum defines a member for it. For example, "7" becomes
            // `(TEnum)7` even when no member has that value.
            return GetIntSetting(settingKey) is int value
                       ? (TEnum)Enum.ToObject(typeof(TEnum), value)
                       : null;
        }

        // Returns three states so that callers can tell a missing or unreadable value from an
        // explicit "no".
        bool? GetBoolSetting(string settingKey)
        {
            // Comparison is case-insensitive through `ToUpper`, so "yes", "Yes" and "YES" all give
            // true. Anything other than yes or no, including "true", "1" or an empty value, gives
            // null rather than false.
            return (settingsDictionary.SafeGet(settingKey) ?? "").ToUpper() switch
            {
                "YES" => true,
                "NO" => false,
                _ => null
            };
        }
    }
}
