using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>The outcome of writing a player to a seat, with the participations written.</summary>
public class PlayerWriteResult
{
    public CommunicationResult Result { get; private init; }
    public List<ParticipationModel> Participations { get; private init; } = new List<ParticipationModel>();
    public bool Succeeded => Result == CommunicationResult.Success;
    /// <summary>The player was written to more seats than the one asked for (later rounds of the same pair).</summary>
    public bool ParticipationsAreExpanded => Participations.Count > 1;

    public static PlayerWriteResult Failure(CommunicationResult result) => new PlayerWriteResult { Result = result };
    public static PlayerWriteResult From(CommunicationResult result, IEnumerable<ParticipationModel> participations)
        => new PlayerWriteResult { Result = result, Participations = participations.ToList() };
}
