using System;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Settings;

namespace BellaLin.BCS.UI.Settings
{
    /// <summary>
    /// When a contract counts as suspicious; each property reads and writes its own registry value. The defaults
    /// are those of ISuspiciousContractSettings.GetDefaults.
    /// </summary>
    public class SuspicousContractsSettingsManager : RegistryBasedSettingsService, ISuspiciousContractSettings
    {
        private static SuspicousContractsSettingsManager _instance;

        public static SuspicousContractsSettingsManager Instance => _instance ??= new SuspicousContractsSettingsManager();

        private SuspicousContractsSettingsManager() : base("BellaLin BV", "BCS.Net", "SuspiciousContractsSettings")
        {
        }

        public bool UseDeviationFromDoubleDummyAnalysis
        {
            get => GetBooleanSetting(nameof(UseDeviationFromDoubleDummyAnalysis), false);
            set => SaveBooleanSetting(nameof(UseDeviationFromDoubleDummyAnalysis), value);
        }

        public int DoubleDummyDeviationTrumpThreshold
        {
            get => (int)GetIntegerSetting(nameof(DoubleDummyDeviationTrumpThreshold), 4);
            set => SaveIntegerSetting(nameof(DoubleDummyDeviationTrumpThreshold), value);
        }

        public int DoubleDummyDeviationNoTrumpThreshold
        {
            get => (int)GetIntegerSetting(nameof(DoubleDummyDeviationNoTrumpThreshold), 4);
            set => SaveIntegerSetting(nameof(DoubleDummyDeviationNoTrumpThreshold), value);
        }

        public bool UseTotalNortSouthAndEastWestTricks
        {
            get => GetBooleanSetting(nameof(UseTotalNortSouthAndEastWestTricks), true);
            set => SaveBooleanSetting(nameof(UseTotalNortSouthAndEastWestTricks), value);
        }

        public int TotalNsEwTrumpContractThreshold
        {
            get => (int)GetIntegerSetting(nameof(TotalNsEwTrumpContractThreshold), 14);
            set => SaveIntegerSetting(nameof(TotalNsEwTrumpContractThreshold), value);
        }

        public int TotalNsEwNoTrumpContractThreshold
        {
            get => (int)GetIntegerSetting(nameof(TotalNsEwNoTrumpContractThreshold), 14);
            set => SaveIntegerSetting(nameof(TotalNsEwNoTrumpContractThreshold), value);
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
