/*
 * Counts quiet cycles once all events are finished, and decides when shutdown may happen and which
 * exit reason to report.
 */
namespace BellaLin.BCS.Net.Application.Net;

public static class AutoShutDownPolicy
{
    public const int QuietCyclesBeforeShutDown = 5;

    /// <summary>
    /// The counter holds while auto shutdown is off or events remain open, resets to 0 on new
    /// results, and otherwise grows by one.
    /// </summary>
    public static int NextQuietCycleCounter(bool autoShutDownEnabled, bool allEventsFinished,
        bool newResults, int currentCounter) =>
        (!autoShutDownEnabled || !allEventsFinished)
            ? currentCounter
            : newResults ? 0 : currentCounter + 1;

    /// <summary>
    /// The comparison is strict, so a counter of 6 qualifies and 5 does not.
    /// </summary>
    public static bool QuietLongEnough(int quietCycleCounter) =>
        quietCycleCounter > QuietCyclesBeforeShutDown;

    public static string ExitReason(int quietCycleCounter) =>
        QuietLongEnough(quietCycleCounter)
            ? "auto shutdown when finished setting"
            : "scoring program request";
}
