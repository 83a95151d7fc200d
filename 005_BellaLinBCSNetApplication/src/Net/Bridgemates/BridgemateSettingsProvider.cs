/*
 * Chooses where Bridgemate settings come from and returns them as a dictionary keyed by (section
 * letters, table number). Subclasses supply four sources: application, scoring file, defaults and
 * a raw string form. The application-settings flag and the reader are both factories, invoked
 * again on each use rather than captured once. Any exception or unknown source falls back to the
 * subclass's defaults after logging.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.Bridgemates
{
    public abstract class BridgemateSettingsProvider<TBridgemateSettings> : IBridgemateSettingsProvision<TBridgemateSettings>
        where TBridgemateSettings : IBridgemateSettings
    {
        private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");

        /// <summary>
        /// Invoked on every Reader access, never cached, so a replaced reader is seen on the next
        /// call.
        /// </summary>
        private readonly Func<IBwsReader> _getReader;
        /// <summary>
        /// Read each time it is needed, so the Automatic choice and Source can change between
        /// calls.
        /// </summary>
        private readonly Func<bool> _useApplicationSettings;

        protected abstract Dictionary<(string, int?), TBridgemateSettings> ApplicationSettings(string sectionLetters, int? tableNumber);
        protected abstract Dictionary<(string, int?), TBridgemateSettings> DefaultSettings(string sectionLetters, int? tableNumber);
        protected abstract Dictionary<(string, int?), TBridgemateSettings> ScoringFileSettings(string sectionLetters, int? tableNumber);

        protected abstract Dictionary<string, Dictionary<string, string>>? GetScoringFileSettingsDictionary(
            string sectionLetters, int? tableNumber);
        
        public BridgemateSettingsProvider(
            Func<IBwsReader> getReader, 
            Func<bool> useAplicationSettings)
        {
            _getReader = getReader ?? throw new ArgumentNullException(nameof(getReader));
            _useApplicationSettings = useAplicationSettings ?? throw new ArgumentNullException(nameof(useAplicationSettings));
        }

        public IBwsReader Reader => _getReader.Invoke();

        /// <summary>
        /// Reports only ScoringFile or ApplicationSettings, never Automatic, based on the flag's
        /// current value.
        /// </summary>
        public SettingsSource Source =>
            !_useApplicationSettings.Invoke() ? SettingsSource.ScoringFile : SettingsSource.ApplicationSettings;

        protected Func<bool> UseApplicationSettings => _useApplicationSettings;

        public async Task<Dictionary<(string, int?), TBridgemateSettings>> GetBridgemateSettingsAsync(
            string profileName = "",
            SettingsSource source = SettingsSource.Automatic,
            string sectionLetters = "",
            int? tableNumber = null)
        {
            try
            {
                switch (source)
                {
                    case SettingsSource.Automatic:

                        // Automatic defers to the flag on each call: true gives application
                        // settings, false gives scoring-file settings.
                        if (_useApplicationSettings())
                        {
                            return this.ApplicationSettings(sectionLetters, tableNumber);
                        }

                        return this.ScoringFileSettings(sectionLetters, tableNumber);
                    
                    case SettingsSource.ScoringFile:

                        return this.ScoringFileSettings(sectionLetters, tableNumber);

                    case SettingsSource.ApplicationSettings:

                        return this.ApplicationSettings(sectionLetters, tableNumber);

                    // Values outside the three named members, such as an integer cast to
                    // SettingsSource, log a warning and return the defaults instead of throwing.
                    default:

                        ErrorLogger.Warn($"Invalid SettingsSource provided: '{source}'");
                        return DefaultSettings(sectionLetters, tableNumber);
                }
            }
            catch (Exception ex)
            {
                // Failures from subclass reads, such as reader errors, are logged and replaced by
                // the defaults, so callers receive a dictionary rather than an exception.
                ErrorLogger.Error(ex);
                return DefaultSettings(sectionLetters, tableNumber);
            }
        }
    }
}
