/*
 * Builds Bridgemate 3 settings dictionaries for the base provider, keyed by (section letters,
 * table number). Application settings come from the registry-backed settings manager. Scoring-file
 * settings are read per section through the reader, and each section's stored values are merged
 * over DefaultBridgemate3Options. When no section mapping is available, the scoring-file path
 * returns a single default entry instead. Exceptions thrown here reach GetBridgemateSettingsAsync
 * in the base class, which logs them and returns DefaultSettings.
 */
using System;
using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.Bridgemates
{
    public class Bridgemate3SettingsProvider : BridgemateSettingsProvider<IBridgemate3Settings> 
    {
        private readonly RegistryBridgemate3SettingsManager _settingsManager;

        public Bridgemate3SettingsProvider(
            Func<IBwsReader> getReader,
            RegistryBridgemate3SettingsManager registryBridgemate3SettingsManager,
            Func<bool> useAplicationSettings) 
            : base(getReader, useAplicationSettings)
        {
            _settingsManager = registryBridgemate3SettingsManager ?? throw new ArgumentNullException(nameof(registryBridgemate3SettingsManager));
        }

        /// <summary>
        /// The scoring file is not read here: one entry is returned under the requested key, e.g.
        /// ("A", 3), holding the registry manager's default settings.
        /// </summary>
        protected override Dictionary<(string, int?), IBridgemate3Settings> ApplicationSettings(string sectionLetters, int? tableNumber)
        {
            return new Dictionary<(string, int?), IBridgemate3Settings>() { { (sectionLetters, tableNumber), _settingsManager.GetDefaultSettings() } };
        }

        /// <summary>
        /// Fallback used when no scoring-file data exists and by the base class on errors or an
        /// unknown source, again as a single entry under the requested key.
        /// </summary>
        protected override Dictionary<(string, int?), IBridgemate3Settings> DefaultSettings(string sectionLetters, int? tableNumber)
        {
            return new Dictionary<(string, int?), IBridgemate3Settings>() { { (sectionLetters, tableNumber), new DefaultBridgemate3Options() } };
        }

        protected override Dictionary<string, Dictionary<string, string>>? GetScoringFileSettingsDictionary(
            string sectionLetters, int? tableNumber)
        {
            var sectionsToFetch = new List<string>();

            // An empty or whitespace section means every section listed in the reader's section
            // mapping. A null mapping returns null, which ScoringFileSettings turns into defaults.
            if (sectionLetters.IsNullOrWhiteSpace())
            {
                SectionModelMapping? mapping = Reader.GetSectionMapping(true, false);
                if (mapping == null)
                {
                    return null;
                }

                sectionsToFetch.AddRange(mapping.GetSectionLetters());
            }
            else
            {
                sectionsToFetch.Add(sectionLetters);
            }

            // Reader calls the reader factory again on each access, so this read and the mapping
            // read above each use whatever instance the factory returns at that moment.
            var bm3SettingsDictionary = Reader.GetBridgemate3SettingsDictionary(sectionsToFetch);

            var result = new Dictionary<string, Dictionary<string, string>>();
            foreach (var keyValuePair in bm3SettingsDictionary)
            {
                var sectionKey = keyValuePair.Key;

                // Stored values are laid over DefaultBridgemate3Options, so keys the file leaves
                // out take their default values, and the result is flattened back to strings.
                var overruledSettingsDictionary = CompositeBridgemate3Options
                    .CreateFromDictionary(keyValuePair.Value, new DefaultBridgemate3Options())
                    .GetBM3SettingsDictionary();
                
                result.Add(sectionKey, overruledSettingsDictionary);
            }
            
            return result;
        }

        protected override Dictionary<(string, int?), IBridgemate3Settings> ScoringFileSettings(string sectionLetters, int? tableNumber)
        {
            var bm3SettingsDictionary = this.GetScoringFileSettingsDictionary(sectionLetters, tableNumber);

            if (bm3SettingsDictionary == null)
            {
                return this.DefaultSettings(sectionLetters, tableNumber);
            }
            
            var result = new Dictionary<(string, int?), IBridgemate3Settings>();
            foreach (var keyValuePair in bm3SettingsDictionary)
            {
                // No fallback options are passed, because the dictionaries were already merged
                // with the defaults in GetScoringFileSettingsDictionary.
                var settings = CompositeBridgemate3Options.CreateFromDictionary(keyValuePair.Value, null);
                // Scoring-file settings are per section, so the table number is dropped: a request
                // for ("A", 3) yields the key ("A", null).
                result.Add((keyValuePair.Key, null), settings);
            }

            return result;
        }
    }
}
