using System.Diagnostics;

namespace BellaLin.InterProcessCommunicationLibrary;

/// <summary>
/// Gives a plain, monotonic timestamp to be read by the receiving process.
/// Only differences between timestamps handed out by <see cref="Ticks"/> are meaningful. These ticks are
/// NOT wall-clock <c>DateTime</c> ticks and have no calendar meaning.
/// </summary>
public static class MonotonicClock
{
    /// <summary>
    /// Converts Stopwatch ticks to 100 ns ticks. With a 10 MHz Stopwatch the factor is 1.0, and
    /// with a 1 MHz Stopwatch it is 10.0.
    /// </summary>
    private static readonly double TicksPerStopwatchTick = (double)TimeSpan.TicksPerSecond / Stopwatch.Frequency;

    /// <summary>
    /// A monotonic timestamp, in ticks expressed at the <c>DateTime</c> scale
    /// (<see cref="TimeSpan.TicksPerSecond"/> per second), read from the high-resolution <see cref="Stopwatch" />.
    /// </summary>
    public static long Ticks => (long)(Stopwatch.GetTimestamp() * TicksPerStopwatchTick);
}
