/*
 * Supplies Bridgemate II settings, keyed by section letters and table number, to the generic
 * settings provider it derives from. The default and application overrides each return one entry
 * under the requested key, built from the settings type's defaults or from the injected settings
 * manager. The scoring-file override asks the reader for per-section key/value dictionaries and
 * turns each one into a settings object, falling back to the defaults when the reader has none.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.Bridgemates;

public class Bridgemate2SettingsProvider : BridgemateSettingsProvider<IBridgemate2Settings>
{
    private readonly BellaLin.BCS.Net.Application.Common.RegistryBridgemate2SettingsManager _settingsManager;

    public Bridgemate2SettingsProvider(
        Func<IBwsReader> getReader,
        BellaLin.BCS.Net.Application.Common.RegistryBridgemate2SettingsManager bridgemate2SettingsManager,
        Func<bool> useAplicationSettings) : base(getReader, useAplicationSettings)
    {
        // Only the settings manager is checked here; a null manager stops construction at once.
        _settingsManager = bridgemate2SettingsManager ?? throw new ArgumentNullException(nameof(bridgemate2SettingsManager));
    }

    protected override Dictionary<(string, int?), IBridgemate2Settings> DefaultSettings(
        string sectionLetters, int? tableNumber)
    {
        var result = new Dictionary<(string, int?), IBridgemate2Settings>()
        {
            { (sectionLetters, tableNumber), Bridgemate2Settings.DefaultSettings() }
        };

        return result;
    }

    protected override Dictionary<(string, int?), IBridgemate2Settings> ApplicationSettings(
        string sectionLetters, int? tableNumber)
    {
        var result = new Dictionary<(string, int?), IBridgemate2Settings>()
     {
         { (sectionLetters, tableNumber), _settingsManager.GetDefaultSettings() }
     };

        return result;
    }

    protected override Dictionary<(string, int?), IBridgemate2Settings> ScoringFileSettings(string sectionLetters = "", int? tableNumber = default)
    {
        Dictionary<string, Dictionary<string, string>> xmlSettings =
            GetScoringFileSettingsDictionary(sectionLetters, tableNumber);

        if (xmlSettings == null || xmlSettings.Count == 0)
        {
            // A missing mapping, or no sections with settings, yields the built-in defaults under
            // the requested key rather than an empty result.
            return DefaultSettings(sectionLetters, tableNumber);
        }

        var ret = new Dictionary<(string, int?), IBridgemate2Settings>();

        foreach (var kv in xmlSettings)
        {
            var settings = (Bridgemate2Settings.CreateFromDictionary(kv.Value, Bridgemate2Settings.DefaultSettings()));
            // Entries are keyed by the section letters the reader returned, with a null table
            // number, so a requested table number never appears in this result.
            ret.Add((kv.Key, null), settings);
        }

        return ret;
    }

    protected override Dictionary<string, Dictionary<string, string>> GetScoringFileSettingsDictionary(
        string sectionLetters,
        int? tableNumber)
    {
        var sectionLettersToUse = new List<string>();

        // Blank letters mean every section in the reader's mapping, so a mapping of A and B
        // requests both. A missing mapping returns null, which ScoringFileSettings treats as no
        // settings.
        if (sectionLetters.IsNullOrWhiteSpace())
        {
            var mapping = Reader.GetSectionMapping();

            if (mapping == null)
            {
                return null;
            }

            sectionLettersToUse.AddRange(mapping.GetSectionLetters());
        }
        else
        {
            sectionLettersToUse.Add(sectionLetters);
        }

        return Reader.GetBridgemate2SettingsDictionary(sectionLettersToUse);
    }
}
