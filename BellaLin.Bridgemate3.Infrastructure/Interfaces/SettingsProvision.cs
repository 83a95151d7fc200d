using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>Gives the device settings per section and table, from the source asked for.</summary>
public interface IBridgemateSettingsProvision<TBridgemateSettings> where TBridgemateSettings : IBridgemateSettings
{
    SettingsSource Source { get; }
    Task<Dictionary<(string sectionLetters, int? tableNumber), TBridgemateSettings>> GetBridgemateSettingsAsync(string profileName = "",
        SettingsSource source = SettingsSource.None, string sectionLetters = "", int? tableNumber = default);
}

public interface IApplicationSettings
{
    bool UseApplicationSettingsForBridgemate3 { get; set; }
    int UsbPagerLaunchAfterConnect { get; set; }
    OptimalContractCalculationOptions OptimalContractCalculationOptions { get; set; }
    bool ImportHandrecordsForAllSections { get; set; }
    bool UsePagers { get; set; }
    /// <summary>The folder of the pagers' client configuration.</summary>
    string UsbClientsConfigLocation { get; }
    /// <summary>Which settings these are (for the log).</summary>
    string ApplicationType => GetType().Name;
}

/// <summary>Application settings when none are stored: the defaults.</summary>
public class EmptyApplicationSettings : IApplicationSettings
{
    public bool UseApplicationSettingsForBridgemate3 { get; set; } = true;
    public int UsbPagerLaunchAfterConnect { get; set; } = 2000;
    public OptimalContractCalculationOptions OptimalContractCalculationOptions { get; set; } = OptimalContractCalculationOptions.CalculateIfEmpty;
    public bool ImportHandrecordsForAllSections { get; set; } = true;
    public bool UsePagers { get; set; }
    public string UsbClientsConfigLocation => string.Empty;
}

public interface ISuspiciousContractSettings
{
    bool UseDeviationFromDoubleDummyAnalysis { get; set; }
    int DoubleDummyDeviationTrumpThreshold { get; set; }
    int DoubleDummyDeviationNoTrumpThreshold { get; set; }
    bool UseTotalNortSouthAndEastWestTricks { get; set; }
    int TotalNsEwTrumpContractThreshold { get; set; }
    int TotalNsEwNoTrumpContractThreshold { get; set; }
}
