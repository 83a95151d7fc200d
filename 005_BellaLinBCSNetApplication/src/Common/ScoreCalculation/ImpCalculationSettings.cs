/*
 * Gives IMP, cross-IMP, team and BAM scoring parameters to score calculation through a singleton
 * that is created on first use. The Butler and cross-IMP average-plus values and the cross-IMP
 * total flag are read from and written to the ScoreSettingsManager singleton. Instance() fetches
 * that singleton when it first builds this object. The average-minus values are always the plus
 * values negated. The team and BAM values are fixed, and their setters throw.
 */
using System;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Settings;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.ScoreCalculation;

public class ImpCalculationSettings : RegistryBasedSettingsService, IIMPScoreCalculationSettings
{
    public const string SettingsSection = "ImpCalculationSettings";
    private const string ApplicationName = "BCS.Net";

    private static ImpCalculationSettings _instance = null;
    private static IScoreSettings _scoreSettings = null;

    /// <summary>
    /// _scoreSettings is assigned only here, right after construction. Because the constructor is
    /// private, this is the only way to get an object whose IMP properties can reach the stored
    /// settings.
    /// </summary>
    public static ImpCalculationSettings Instance()
    {
        if (_instance == null)
        {
            _instance = new ImpCalculationSettings();
            _scoreSettings = ScoreSettingsManager.Instance;
        }
        return _instance;
    }

    /// <summary>
    /// Load and Persist both throw. Values are read and saved one by one through the property
    /// getters and setters instead.
    /// </summary>
    public override void Load()
    {
        throw new NotSupportedException();
    }

    public override void Persist()
    {
        throw new NotSupportedException();
    }

    private ImpCalculationSettings() : base("Example Vendor", "BCS.Net", SettingsSection) { }

    #region IIMPScoreCalculationSettings

    public int ButlerImpAveragePlus
    {
        get { return _scoreSettings.AveragePlusButlerImps; }
        set { _scoreSettings.AveragePlusButlerImps = value; }
    }

    public int ButlerImpAverage
    {
        get { return 0; }
        // The average is fixed at zero, and assigning it throws NotSupportedException.
        set { throw new NotSupportedException(); }
    }

    public int ButlerImpAverageMinus
    {
        // This is derived from the plus value. With AveragePlusButlerImps at 2 the getter returns
        // -2, and setting -3 stores 3 as the plus value.
        get { return -1 * ButlerImpAveragePlus; }
        set { ButlerImpAveragePlus = -1 * value; }
    }

    public int CrossImpAveragePlus
    {
        get { return _scoreSettings.AveragePlusCrossImps; }
        set { _scoreSettings.AveragePlusCrossImps = value; }
    }

    public int CrossImpAverage
    {
        get { return 0; }
        set { throw new NotSupportedException(); }
    }

    public int CrossImpAverageMinus
    {
        // The same negation as for Butler: a cross-IMP plus of 2 gives -2.
        get { return -1 * CrossImpAveragePlus; }
        set { CrossImpAveragePlus = -1 * value; }
    }


    public bool CrossImpUseTotalScore
    {
        get { return _scoreSettings.ShowTotalCrossImps; }
        set { _scoreSettings.ShowTotalCrossImps = value; }
    }

    public int TeamImpAveragePlus
    {
        // The team IMP values are fixed at +3, 0 and -3, and none of them can be set.
        get { return 3; }
        set { throw new NotSupportedException(); }
    }

    public int TeamImpAverage
    {
        get { return 0; }
        set { throw new NotSupportedException(); }
    }

    public int TeamImpAverageMinus
    {
        get { return -3; }
        set { throw new NotSupportedException(); }
    }

    public decimal BamTop
    {
        // The BAM values are fixed: top 2 and bottom 0, with factors 0.6, 0.5 and 0.4 for average
        // plus, average and average minus, and a threshold of 0.
        get { return 2m; }
        set { throw new NotSupportedException(); }
    }

    public decimal BamBottom
    {
        get { return 0m; }
        set { throw new NotSupportedException(); }
    }

    public decimal BamAveragePlusFactor
    {
        get { return 0.6m; }
        set { throw new NotSupportedException(); }
    }

    public decimal BamAverageFactor
    {
        get { return 0.5m; }
        set { throw new NotSupportedException(); }
    }

    public decimal BamAverageMinusFactor
    {
        get { return 0.4m; }
        set { throw new NotSupportedException(); }
    }

    public short BamThreshold
    {
        get { return 0; }
        set { throw new NotSupportedException(); }
    }
    #endregion
}
