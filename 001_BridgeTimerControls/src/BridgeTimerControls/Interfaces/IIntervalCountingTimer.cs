namespace BridgeTimerControls.Interfaces;

/// <summary>A clock that reports, at each beat, how many whole intervals have passed since its previous beat.</summary>
public interface IIntervalCountingTimer
{
    event EventHandler<int>? IntervalsElapsed;
    int IntervalInMilliseconds { get; }
    void Start();
    void Stop();
}
