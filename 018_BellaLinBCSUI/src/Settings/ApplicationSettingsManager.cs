/*
 * Exposes the program's application settings as typed properties over the key/value store supplied
 * by the RegistryBasedSettingsService base class. The constructor is private, so the single shared
 * object is created lazily through Instance. Each property reads or writes through the base
 * Get/Save helpers on every access, with the property name as key and a built-in fallback, so no
 * value is cached here. A few properties add logic: AutoShutDownBPC can defer to an in-memory
 * client value, LogFileLocation writes its own default back on first read, LastRegistrationCode
 * passes through SettingsEncryption both ways, and the Uses* flags derive transport choices from
 * ConnectionMode.
 */
using System.IO;

using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Settings;
using BellaLin.Framework.Net5.SpecialTypes;
using BM3Infrastructure.Enums;


namespace BellaLin.BCS.UI.Settings
{
    using System;
    using System.IO;
    using BellaLin.Bridgemate.DataConnectorClasses;
    using BellaLin.BCS.UI.Support;

    using BellaLin.Bridgemate3.Infrastructure.Interfaces;
    using BellaLin.BCS.UI.Reporting;
    using BellaLin.BCS.UI.Viewmodels;


    /// <summary>
    /// Property names double as storage keys via nameof, so renaming any property except EndPoint
    /// changes its key, and the previously stored value is then no longer read.
    /// </summary>
    public class ApplicationSettingsManager : RegistryBasedSettingsService, IApplicationSettings
    {
        public const string LogFileFolder = "Logs";

        /// <summary>
        /// Stays null until Instance is first read; the getter then creates the object once and
        /// hands back that same object on every later read.
        /// </summary>
        private static ApplicationSettingsManager? _instance = null;

        public static ApplicationSettingsManager Instance
        {
            get
            {
                if (_instance is null)
                {
                    _instance = new ApplicationSettingsManager();
                }

                return _instance;
            }
        }


        /// <summary>
        /// Private so Instance is the only way in; the three fixed strings passed to the base
        /// constructor select where values are stored, so changing any of them makes the program
        /// read a different set of stored values.
        /// </summary>
        private ApplicationSettingsManager()
            : base("BellaLin BV", "BCS.Net", "ApplicationSettings")
        {
        }

        /// <summary>
        /// Defaults to true when nothing is stored; together with the Bridgemate3 flag below it
        /// decides whether AutoShutDownBPC reads the stored value or the client value.
        /// </summary>
        public bool UseApplicationSettingsForBridgemate2
        {
            get => GetBooleanSetting(nameof(UseApplicationSettingsForBridgemate2), true);
            set => SaveBooleanSetting(nameof(UseApplicationSettingsForBridgemate2), value);
        }

        public bool UseApplicationSettingsForBridgemate3
        {
            get => GetBooleanSetting(nameof(UseApplicationSettingsForBridgemate3), true);
            set => SaveBooleanSetting(nameof(UseApplicationSettingsForBridgemate3), value);
        }

        public bool AutoShutDownBPC
        {
            get
            {
                // If either flag is false the stored value is ignored and
                // AutoShutDownBPCFromClientSetting is returned; e.g. Bridgemate2 flag false,
                // stored value true, client value false gives false. Only when both flags are true
                // is the stored value read, defaulting to false.
                if (UseApplicationSettingsForBridgemate2 is false || UseApplicationSettingsForBridgemate3 is false)
                {
                    return AutoShutDownBPCFromClientSetting;
                }
                else
                {
                    return GetBooleanSetting(nameof(AutoShutDownBPC), false);
                }
            }

            // Always writes the stored value, even while a flag is false and the getter returns
            // the client value, so in that state a set is not visible through the getter.
            set { SaveBooleanSetting(nameof(AutoShutDownBPC), value); }
        }

        /// <summary>
        /// Held in memory only and never saved; it defaults to false and matters only when one of
        /// the two flags above is false.
        /// </summary>
        public bool AutoShutDownBPCFromClientSetting { get; set; }


        public bool UseExternalPlayerData
        {
            get => GetBooleanSetting(nameof(UseExternalPlayerData), false);
            set => SaveBooleanSetting(nameof(UseExternalPlayerData), value);
        }

        public string ExternalPlayerDataFileLocation
        {
            get => GetStringSetting(nameof(ExternalPlayerDataFileLocation), App.LocalAppDataFolder);
            // A null value is saved as an empty string rather than passed to the store.
            set => SaveStringSetting(nameof(ExternalPlayerDataFileLocation), value ?? string.Empty);
        }

        /// <summary>Players come from a text file (.csv) instead of the player database.</summary>
        public bool UseExternalPlayerDataCSV => GetBooleanSetting(nameof(UseExternalPlayerDataCSV), false);

        /// <summary>
        /// Read-only here, like UseExternalPlayerDataCSV above, so this class never changes it; it
        /// yields an empty string when no name is stored.
        /// </summary>
        public string UseExternalPlayerDataCSV_FileName => GetStringSetting(nameof(UseExternalPlayerDataCSV_FileName), string.Empty);

        public bool UsePagers
        {
            get => GetBooleanSetting(nameof(UsePagers), false);
            set => SaveBooleanSetting(nameof(UsePagers), value);
        }



        public string LogFileLocation
        {
            get
            {
                // An empty result, whether nothing is stored or an empty string was saved, is
                // replaced below by a path built from AppUtil.LocalAppData, "BCS.Net" and
                // LogFileFolder.
                string v = GetStringSetting(nameof(LogFileLocation), string.Empty);

                if (v == string.Empty)
                {
                    v = Path.Combine(AppUtil.LocalAppData, "BCS.Net", LogFileFolder);
                    // Writing the built path back means later reads return it directly, so this
                    // getter can change the store as a side effect.
                    SaveStringSetting(nameof(LogFileLocation), v);
                }

                return v;

            }
            // Saving an empty string makes the next read rebuild and save the default path.
            set => SaveStringSetting(nameof(LogFileLocation), value);
        }

        public string UsbClientsConfigLocation
        {
            // Falls back to the log folder, so reading this can trigger LogFileLocation's write of
            // its default path.
            get => GetStringSetting(nameof(UsbClientsConfigLocation), LogFileLocation);
            set => SaveStringSetting(nameof(UsbClientsConfigLocation), value);
        }

        public bool ImportHandrecordsForAllSections
        {
            get => GetBooleanSetting(nameof(ImportHandrecordsForAllSections), true);
            set => SaveBooleanSetting(nameof(ImportHandrecordsForAllSections), value);
        }



        public OptimalContractCalculationOptions OptimalContractCalculationOptions
        {
            get =>
                GetEnumSetting(nameof(OptimalContractCalculationOptions),
                                OptimalContractCalculationOptions.CurrentScoreAndNotJeff);
            set => SaveEnumSetting(nameof(OptimalContractCalculationOptions), value);
        }

        public int UsbPagerSleepAfterLaunch
        {
            // The explicit cast converts the store's integer to int; the fallback is 500 here and
            // 2000 for UsbPagerLaunchAfterConnect.
            get => (int)GetIntegerSetting(nameof(UsbPagerSleepAfterLaunch), 500);
            set => SaveIntegerSetting(nameof(UsbPagerSleepAfterLaunch), value);
        }

        public int UsbPagerLaunchAfterConnect
        {
            get => (int)GetIntegerSetting(nameof(UsbPagerLaunchAfterConnect), 2000);
            set => SaveIntegerSetting(nameof(UsbPagerLaunchAfterConnect), value);
        }

        public Endpoint EndPoint
        {
            // Uses the literal key "Endpoint" instead of nameof(EndPoint), so the key differs in
            // casing from the property name and stays the same if the property is renamed.
            get => GetEnumSetting("Endpoint", Endpoint.Webserver);
            set => SaveEnumSetting("Endpoint", value);
        }


        public bool UseOfflineMode
        {
            get => GetBooleanSetting(nameof(UseOfflineMode), false);
            set => SaveBooleanSetting(nameof(UseOfflineMode), value);
        }


        public string AlternativeScoringFileLocation
        {
            get => GetStringSetting(nameof(AlternativeScoringFileLocation), string.Empty);
            set => SaveStringSetting(nameof(AlternativeScoringFileLocation), value ?? string.Empty);
        }



        public bool PermanentByteLogging
        {
            get => GetBooleanSetting(nameof(PermanentByteLogging), false);
            set => SaveBooleanSetting(nameof(PermanentByteLogging), value);
        }

        public bool Bm3ServerHasBeenUpdated
        {
            get => GetBooleanSetting(nameof(Bm3ServerHasBeenUpdated), false);
            set => SaveBooleanSetting(nameof(Bm3ServerHasBeenUpdated), value);
        }

        public string LastAccessPoint
        {
            get => GetStringSetting(nameof(LastAccessPoint), "");
            set => SaveStringSetting(nameof(LastAccessPoint), value);
        }

        public string LastAccessPointPassword
        {
            get => GetStringSetting(nameof(LastAccessPointPassword), "");
            set => SaveStringSetting(nameof(LastAccessPointPassword), value);
        }

        public string LastRegisteredClubId
        {
            get => GetStringSetting(nameof(LastRegisteredClubId), "");
            set => SaveStringSetting(nameof(LastRegisteredClubId), value);
        }

        public string LastRegistrationCode
        {
            // The store holds the encrypted form: the getter decrypts whatever comes back,
            // including the empty fallback, and the setter encrypts before saving, so both
            // directions must go through SettingsEncryption for the value to round-trip.
            get => SettingsEncryption.Decrypt(GetStringSetting(nameof(LastRegistrationCode), ""));
            set => SaveStringSetting(nameof(LastRegistrationCode), SettingsEncryption.Encrypt(value));
        }

        public string RecentEvents
        {
            get => GetStringSetting(nameof(RecentEvents), "");
            set => SaveStringSetting(nameof(RecentEvents), value);
        }

        public DataConnectorConnectionMode ConnectionMode
        {
            // Defaults to None, for which every Uses* property below is false.
            get => GetEnumSetting(nameof(ConnectionMode), DataConnectorConnectionMode.None);
            set => SaveEnumSetting(nameof(ConnectionMode), value);
        }


        /// <summary>
        /// True for exactly four modes: NamedPipes, Http, HttpAndLocal and LocalDataConnector. Each
        /// Uses* property rereads ConnectionMode from the store on every access.
        /// </summary>
        public bool UsesDataConnector
        => ConnectionMode == DataConnectorConnectionMode.NamedPipes ||
           ConnectionMode == DataConnectorConnectionMode.Http ||
           ConnectionMode == DataConnectorConnectionMode.HttpAndLocal ||
           ConnectionMode == DataConnectorConnectionMode.LocalDataConnector;

        /// <summary>
        /// HttpAndLocal and LocalDataConnector count as both HTTP and local; for HttpAndLocal,
        /// UsesDataConnector, UsesHttp, UsesLocalHost and UsesLocalConnector are all true while
        /// UsesNamedPipes is false.
        /// </summary>
        public bool UsesHttp => ConnectionMode == DataConnectorConnectionMode.Http ||
                                ConnectionMode == DataConnectorConnectionMode.HttpAndLocal ||
                                ConnectionMode == DataConnectorConnectionMode.LocalDataConnector;
        public bool UsesLocalHost => ConnectionMode == DataConnectorConnectionMode.HttpAndLocal;
        public bool UsesNamedPipes => ConnectionMode == DataConnectorConnectionMode.NamedPipes;
        /// <summary>
        /// True for NamedPipes, HttpAndLocal and LocalDataConnector, so plain Http is the only
        /// connector mode that is not local.
        /// </summary>
        public bool UsesLocalConnector => UsesNamedPipes || UsesLocalHost || ConnectionMode== DataConnectorConnectionMode.LocalDataConnector;

        public int DataConnectorHttpPort
        {
            // Falls back to 5079 when no port is stored; cast to int like the other integer
            // settings.
            get => (int)GetIntegerSetting(nameof(DataConnectorHttpPort), 5079);
            set => SaveIntegerSetting(nameof(DataConnectorHttpPort), value);
        }

        public bool DataConnectorLanBindingEnabled
        {
            get => GetBooleanSetting(nameof(DataConnectorLanBindingEnabled), false);
            set => SaveBooleanSetting(nameof(DataConnectorLanBindingEnabled), value);
        }

        public bool MigrateBcsDatabase
        {
            get => GetBooleanSetting(nameof(MigrateBcsDatabase), false);
            set => SaveBooleanSetting(nameof(MigrateBcsDatabase), value);
        }


        public string PlayerExportFolder
        {
            get => GetStringSetting(nameof(PlayerExportFolder), string.Empty);
            set => SaveStringSetting(nameof(PlayerExportFolder), value);
        }

        public PlayerExportMode PlayerExportMode
        {
            get => GetEnumSetting(nameof(PlayerExportMode), PlayerExportMode.Session);
            set => SaveEnumSetting(nameof(PlayerExportMode), value);
        }


        public bool AutoDownloadNewVersion
        {
            get => GetBooleanSetting(nameof(AutoDownloadNewVersion), false);
            set => SaveBooleanSetting(nameof(AutoDownloadNewVersion), value);
        }

        public bool TreatWifiAsMetered
        {
            get => GetBooleanSetting(nameof(TreatWifiAsMetered), true);
            set => SaveBooleanSetting(nameof(TreatWifiAsMetered), value);
        }

        public string UiLanguage
        {
            get => GetStringSetting(nameof(UiLanguage), string.Empty);
            set => SaveStringSetting(nameof(UiLanguage), value ?? string.Empty);
        }


        public bool BarOrdering
        {
            get => GetBooleanSetting(nameof(BarOrdering), false);
            set => SaveBooleanSetting(nameof(BarOrdering), value);
        }

        
        public int LiveRankingsPort
        {
            // Falls back to 8475 when no port is stored.
            get => (int)GetIntegerSetting(nameof(LiveRankingsPort), 8475);
            set => SaveIntegerSetting(nameof(LiveRankingsPort), value);
        }

        /// <summary>
        /// This and the two LiveRankings flags below default to true, unlike most booleans here,
        /// which default to false.
        /// </summary>
        public bool LiveRankingsLanAccessible
        {
            get => GetBooleanSetting(nameof(LiveRankingsLanAccessible), true);
            set => SaveBooleanSetting(nameof(LiveRankingsLanAccessible), value);
        }

        public bool LiveRankingsAddFirewallRule
        {
            get => GetBooleanSetting(nameof(LiveRankingsAddFirewallRule), true);
            set => SaveBooleanSetting(nameof(LiveRankingsAddFirewallRule), value);
        }

        public bool LiveRankingsOpenInBrowser
        {
            get => GetBooleanSetting(nameof(LiveRankingsOpenInBrowser), true);
            set => SaveBooleanSetting(nameof(LiveRankingsOpenInBrowser), value);
        }

        public ReportCsvDelimiter ReportCsvDelimiter
        {
            get => GetEnumSetting(nameof(ReportCsvDelimiter), ReportCsvDelimiter.Comma);
            set => SaveEnumSetting(nameof(ReportCsvDelimiter), value);
        }


        public bool PrintScoringGroupOnNewPage
        {
            get => GetBooleanSetting(nameof(PrintScoringGroupOnNewPage), true);
            set => SaveBooleanSetting(nameof(PrintScoringGroupOnNewPage), value);
        }




        /// <summary>
        /// If true, the player data is filled with mock data if no data is present.
        /// </summary>
        public bool MockFillPlayers
        {
            get => GetBooleanSetting(nameof(MockFillPlayers), true);
            set => SaveBooleanSetting(nameof(MockFillPlayers), value);
        }

        /// <summary>
        /// If true, the hand records data is filled with mock data if no data is present.
        /// </summary>
        public bool MockFillHandRecords
        {
            get => GetBooleanSetting(nameof(MockFillHandRecords), true);
            set => SaveBooleanSetting(nameof(MockFillHandRecords), value);
        }

        /// <summary>
        /// Defaults to true like the two mock settings above, so this is on unless a false value
        /// has been stored.
        /// </summary>
        public bool MockFillBoardResults
        {
            get => GetBooleanSetting(nameof(MockFillBoardResults), true);
            set => SaveBooleanSetting(nameof(MockFillBoardResults), value);
        }


        public override void Load()
        {
            throw new NotImplementedException();
        }

        public override void Persist()
        {
            throw new NotImplementedException();
        }
    }
}
