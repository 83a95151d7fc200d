/*
 * Score calculation settings, kept as a singleton created on first use and built on the
 * registry-based settings service. Most properties read a value through GetIntegerSetting or
 * GetBooleanSetting, falling back to a default, and write it straight back through the matching
 * Save method, keyed by the property name. The two backup-score flags are kept only in memory.
 * Load and Persist throw, so values are stored only through the single properties.
 */
using System;
using Microsoft.Win32;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Settings;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.Settings;

public class ScoreSettingsManager : RegistryBasedSettingsService, IScoreSettings
{
    private const string ApplicationName = "BCS.Net";

    public const string SettingsSection = "InfoForExternalProgram";
    //General variables:
    public const string AcceptBackupScoresSetting = "AcceptBackupScoresSetting";
    public const string DateScoreCalculationSetting = "DateScoreCalculationSetting";
    //IMP:
    public const string AveragePlusImpSettings = "AveragePlusImpSettings";

    private static ScoreSettingsManager _instance = null;

    /// <summary>
    /// These two fields never reach the settings store, so both start false on every run.
    /// </summary>
    private bool _acceptBackupScores;
    private bool _pushBackupScoreToserver;

    public static ScoreSettingsManager Instance
    {
        get
        {
            if (_instance == null) { _instance = new ScoreSettingsManager(); }
            return _instance;
        }
    }

    private ScoreSettingsManager() : base("Example Vendor", "BCS.Net", SettingsSection)
    {
    }

    public bool AcceptBackupScores
    {
        get { return _acceptBackupScores; }
        set { _acceptBackupScores = value; }
    }

    public bool PushBackupScoresToServer
    {
        get { return _pushBackupScoreToserver; }
        set { _pushBackupScoreToserver = value; }
    }

    public bool GiveAverageIfNoComparableScores
    {
        // Defaults to true when nothing is stored.
        get { return GetBooleanSetting(nameof(GiveAverageIfNoComparableScores), true); }
        set { SaveBooleanSetting(nameof(GiveAverageIfNoComparableScores), value); }
    }

    public DateScoreCalculationOption DateScoreCalculationOption
    {
        // The stored integer is cast back to the enum, falling back to DoNotChange when nothing is
        // stored.
        get { return (DateScoreCalculationOption)GetIntegerSetting(nameof(DateScoreCalculationOption), (int)DateScoreCalculationOption.DoNotChange); }
        set { SaveIntegerSetting(nameof(DateScoreCalculationOption), (int)value); }
    }

    public int OmitPercentage
    {
        // Defaults to 10 when nothing is stored.
        get { return (int)GetIntegerSetting(nameof(OmitPercentage), 10); }
        set { SaveIntegerSetting(nameof(OmitPercentage), value); }
    }

    /// <summary>
    /// Returns the instance itself, so the defaults are the current stored values and not a
    /// separate set.
    /// </summary>
    public IScoreSettings DefaultSettings
    {
        get
        {
            return this;
        }
    }

    // AveragePlus:
    public int AveragePlusButlerImps
    {
        // Defaults to 2 when nothing is stored. ImpCalculationSettings reads and writes this value
        // and negates it for average minus.
        get { return (int)GetIntegerSetting(nameof(AveragePlusButlerImps), 2); }
        set { SaveIntegerSetting(nameof(AveragePlusButlerImps), value); }
    }

    public int AveragePlusCrossImps
    {
        get { return (int)GetIntegerSetting(nameof(AveragePlusCrossImps), 2); }
        set { SaveIntegerSetting(nameof(AveragePlusCrossImps), value); }
    }

    public bool ShowTotalCrossImps
    {
        // Defaults to false. ImpCalculationSettings exposes it as CrossImpUseTotalScore.
        get { return GetBooleanSetting(nameof(ShowTotalCrossImps), false); }
        set { SaveBooleanSetting(nameof(ShowTotalCrossImps), value); }
    }

    public override void Load()
    {
        throw new NotSupportedException();
    }

    public override void Persist()
    {
        throw new NotSupportedException();
    }
}
