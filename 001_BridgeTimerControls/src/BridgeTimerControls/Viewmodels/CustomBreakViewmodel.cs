using BridgeTimerControls.Settings;

namespace BridgeTimerControls.Viewmodels;

/// <summary>The change time after one round and its text, as the settings hold them: none chosen, the timer's change time.</summary>
public class CustomBreakViewmodel(BridgeTimerSettings.CustomBreak customBreak, List<int> changeMinutes)
{
    public int RoundNumber => customBreak.RoundNumber;

    /// <summary>The choices of change minutes.</summary>
    public List<int> ChangeMinutes => changeMinutes;

    public int? SelectedChangeMinutes { get => customBreak.ChangeTime; set => customBreak.ChangeTime = value; }

    public string Description { get => customBreak.Description; set => customBreak.Description = value; }
}
