using System;
using BellaLin.BCS.App;
using BellaLin.Framework.Net5.Settings;

namespace BellaLin.BCS.UI.Settings
{
    /// <summary>
    /// The settings of the app/cloud server client (016): club, password, endpoint and timeouts, each in its own
    /// registry value; the log folder is that of the application settings.
    /// </summary>
    public class AppSettingsManager : RegistryBasedSettingsService, IAppSettings
    {
        private static AppSettingsManager _instance;
        private readonly ApplicationSettingsManager _applicationSettings;

        public static AppSettingsManager Instance(ApplicationSettingsManager applicationSettings) =>
            _instance ??= new AppSettingsManager(applicationSettings);

        private AppSettingsManager(ApplicationSettingsManager applicationSettings) : base("BellaLin BV", "BCS.Net", "AppSettings")
        {
            _applicationSettings = applicationSettings;
        }

        public bool UseApp
        {
            get => GetBooleanSetting(nameof(UseApp), false);
            set => SaveBooleanSetting(nameof(UseApp), value);
        }

        public bool IsRegistered
        {
            get => GetBooleanSetting(nameof(IsRegistered), false);
            set => SaveBooleanSetting(nameof(IsRegistered), value);
        }

        public string AppClubNumber
        {
            get => GetStringSetting(nameof(AppClubNumber), string.Empty);
            set => SaveStringSetting(nameof(AppClubNumber), value);
        }

        public string AppPassword
        {
            get => SettingsEncryption.Decrypt(GetStringSetting(nameof(AppPassword), string.Empty));
            set => SaveStringSetting(nameof(AppPassword), SettingsEncryption.Encrypt(value));
        }

        public int AppEndpointIndex
        {
            get => (int)GetIntegerSetting(nameof(AppEndpointIndex), 0);
            set => SaveIntegerSetting(nameof(AppEndpointIndex), value);
        }

        /// <summary>Seconds.</summary>
        public int AppTimeout
        {
            get => (int)GetIntegerSetting(nameof(AppTimeout), 30);
            set => SaveIntegerSetting(nameof(AppTimeout), value);
        }

        public int TimeoutMs => AppTimeout * 1000;

        public int MaxLiveDataRefreshesInSeconds => (int)GetIntegerSetting(nameof(MaxLiveDataRefreshesInSeconds), 10);

        public string LoggingPath
        {
            get => _applicationSettings.LogFileLocation;
            set => _applicationSettings.LogFileLocation = value;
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
