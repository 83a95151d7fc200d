/*
 * Plain data record for one bridge timer wrapper: its identity, section range, in-use flag,
 * description, last push record and the timer settings container.
 */
using BridgeTimerControls.Settings;

namespace BellaLin.BCS.UI.Viewmodels;

public class BridgeTimerWrapperPersistenceObject
{
    public Guid Guid { get; set; }
    public string Sections { get; set; }
    public bool IsInUse { get; set; }
    public string Description { get; set; }
    public string? LastPushedEventGuid { get; set; }
    public DateTime? LastPushedAtUtc { get; set; }
    public AppSettingsContainer BridgeTimerSettingsContainer { get; set; }
}
