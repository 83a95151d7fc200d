using System;
using System.Globalization;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

public partial class SessionModel
{
    /// <summary>When the session's data was last changed (the main program lists an event by its most recently updated session).</summary>
    public DateTime DataUpdated { get; set; }

    /// <summary>Where the session is played.</summary>
    public string LocationName { get; set; }

    /// <summary>The session's start as ISO 8601 text (local time).</summary>
    public string StartTimeIso { get; set; }

    /// <summary>The start of <see cref="StartTimeIso"/>, or null when it holds none.</summary>
    public DateTime? GetDateTimeStartTimeIso()
        => DateTime.TryParse(StartTimeIso, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var start) ? start : null;
}
