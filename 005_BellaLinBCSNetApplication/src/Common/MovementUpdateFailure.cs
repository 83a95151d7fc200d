/*
 * Holds process-wide static state for a discarded movement update: Discarded records section
 * letters and session id and raises NotificationPending, which callers clear through its public
 * setter.
 */
namespace BellaLin.BCS.Net.Application.Common;

public static class MovementUpdateFailure
{
    public const int MaximumAttempts = 3;

    public static bool NotificationPending { get; set; }

    public static string SectionLetters { get; private set; } = string.Empty;
    public static string SessionGuid { get; private set; } = string.Empty;

    public static void Discarded(string sectionLetters, string sessionGuid)
    {
        SectionLetters = sectionLetters;
        SessionGuid = sessionGuid;
        NotificationPending = true;
    }
}
