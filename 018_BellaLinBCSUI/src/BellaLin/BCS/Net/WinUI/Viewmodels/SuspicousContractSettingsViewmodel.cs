/*
 * Exposes the suspicious-contract settings to the UI as bindable properties that read and write
 * straight through to the injected settings object. Two checks can be switched on: one named for
 * the combined North-South and East-West trick totals, and one for deviation from double-dummy
 * analysis. Each check has separate trump and no-trump thresholds. Setters skip both the write and
 * the notification when the value is unchanged. RestoreDefaultsCommand copies the settings
 * object's defaults back through those same setters.
 */
using System.Windows.Input;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

public class SuspicousContractSettingsViewmodel : NotifyingObject
{
    private readonly ISuspiciousContractSettings _suspiciousContractSettings;

    public SuspicousContractSettingsViewmodel(ISuspiciousContractSettings suspiciousContractSettings)
    {
        _suspiciousContractSettings = suspiciousContractSettings ?? throw new ArgumentNullException(nameof(suspiciousContractSettings));
        RestoreDefaultsCommand = CommandManager.CreateUndoableCommand(RestoreDefaults);
    }

    public bool UseTotalNortSouthAndEastWestTricks
    {
        get => _suspiciousContractSettings?.UseTotalNortSouthAndEastWestTricks ?? true;

        set
        {
            // The comparison is made against the settings object itself rather than a cached copy,
            // so an unchanged value is neither written nor announced. Every other setter here
            // follows the same pattern.
            if (value == _suspiciousContractSettings!.UseTotalNortSouthAndEastWestTricks) return;
            _suspiciousContractSettings.UseTotalNortSouthAndEastWestTricks = value;
            OnPropertyChanged();
        }
    }

    public int TotalNsEwTrumpContractThreshold
    {
        get => _suspiciousContractSettings?.TotalNsEwTrumpContractThreshold ?? 14;

        set
        {
            if (value == _suspiciousContractSettings!.TotalNsEwTrumpContractThreshold) return;
            _suspiciousContractSettings.TotalNsEwTrumpContractThreshold = value;
            OnPropertyChanged();
        }
    }

    public int TotalNsEwNoTrumpContractThreshold
    {
        get => _suspiciousContractSettings?.TotalNsEwNoTrumpContractThreshold ?? 14;

        set
        {
            if (value == _suspiciousContractSettings!.TotalNsEwNoTrumpContractThreshold) return;
            _suspiciousContractSettings.TotalNsEwNoTrumpContractThreshold = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// UseDeviationFormParscore and the two Parscore thresholds read and write the settings'
    /// DoubleDummy deviation members.
    /// </summary>
    public bool UseDeviationFormParscore
    {
        get => _suspiciousContractSettings?.UseDeviationFromDoubleDummyAnalysis ?? false;
        set
        {
            if (value == _suspiciousContractSettings!.UseDeviationFromDoubleDummyAnalysis) return;
            _suspiciousContractSettings.UseDeviationFromDoubleDummyAnalysis = value;
            OnPropertyChanged();
        }
    }

    public int ParscoreDeviationTrumpThreshold
    {
        get => _suspiciousContractSettings?.DoubleDummyDeviationTrumpThreshold ?? 4;

        set
        {
            if (value == _suspiciousContractSettings!.DoubleDummyDeviationTrumpThreshold) return;
            _suspiciousContractSettings.DoubleDummyDeviationTrumpThreshold = value;
            OnPropertyChanged();
        }
    }

    public int ParscoreDeviationNoTrumpThreshold
    {
        get => _suspiciousContractSettings?.DoubleDummyDeviationNoTrumpThreshold ?? 4;

        set
        {
            if (value == _suspiciousContractSettings!.DoubleDummyDeviationNoTrumpThreshold) return;
            _suspiciousContractSettings.DoubleDummyDeviationNoTrumpThreshold = value;
            OnPropertyChanged();
        }
    }

    public UndoableCommand RestoreDefaultsCommand { get; set; }

    /// <summary>
    /// Defaults are assigned through the properties, so only values that differ from their defaults
    /// are written and raise PropertyChanged. For example, if only the trump total differs, that is
    /// the only notification raised.
    /// </summary>
    private void RestoreDefaults(ICommand command, object? paramter = null)
    {
        var defaults = _suspiciousContractSettings!.GetDefaults();
        UseDeviationFormParscore = defaults.UseDeviationFromDoubleDummyAnalysis;
        UseTotalNortSouthAndEastWestTricks = defaults.UseTotalNortSouthAndEastWestTricks;
        TotalNsEwTrumpContractThreshold = defaults.TotalNsEwTrumpContractThreshold;
        TotalNsEwNoTrumpContractThreshold = defaults.TotalNsEwNoTrumpContractThreshold;
        ParscoreDeviationTrumpThreshold = defaults.DoubleDummyDeviationTrumpThreshold;
        ParscoreDeviationNoTrumpThreshold = defaults.DoubleDummyDeviationNoTrumpThreshold;
    }
}
