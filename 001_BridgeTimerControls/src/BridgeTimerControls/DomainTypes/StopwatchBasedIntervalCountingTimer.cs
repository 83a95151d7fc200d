using System.Diagnostics;
using BridgeTimerControls.Interfaces;

namespace BridgeTimerControls.DomainTypes;

/// <summary>
/// Beats once an interval and counts the intervals on a stopwatch, so a late beat reports every
/// interval that passed and the count does not drift.
/// </summary>
public class StopwatchBasedIntervalCountingTimer : IIntervalCountingTimer
{
    readonly Stopwatch _stopwatch = new();
    Timer? _timer;
    long _reported;

    public StopwatchBasedIntervalCountingTimer(int interval) => IntervalInMilliseconds = interval;

    public event EventHandler<int>? IntervalsElapsed;
    public int IntervalInMilliseconds { get; }

    /// <summary>Starts the clock; a clock that runs already goes on.</summary>
    public void Start()
    {
        if (_timer != null)
            return;
        _reported = 0;
        _stopwatch.Restart();
        _timer = new Timer(_ => Beat(), null, IntervalInMilliseconds, IntervalInMilliseconds);
    }

    public void Stop()
    {
        _timer?.Dispose();
        _timer = null;
        _stopwatch.Stop();
    }

    void Beat()
    {
        long total = _stopwatch.ElapsedMilliseconds / IntervalInMilliseconds;
        int count = (int)(total - Interlocked.Exchange(ref _reported, total));
        if (count > 0)
            IntervalsElapsed?.Invoke(this, count);
    }
}
