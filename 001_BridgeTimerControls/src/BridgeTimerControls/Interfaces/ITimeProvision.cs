namespace BridgeTimerControls.Interfaces;

/// <summary>Gives the current time to the timer window.</summary>
public interface ITimeProvision
{
    DateTime GetCurrentTime();
}
