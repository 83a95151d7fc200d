using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace BellaLin.Bridgemate3.Client.Net;

// Support members the other files of this class call.
public partial class Bridgemate3Communicator
{
    private readonly MemberNameProvider _nameProvider = new();

    private sealed class MemberNameProvider
    {
        public string Name(string member) => $"{nameof(Bridgemate3Communicator)}.{member}";
    }

    /// <summary>Stores the players; the caller holds server access.</summary>
    private async Task<(BridgemateServerType, ResultCode, string)> UploadPlayersLockedAsync(PlayerListModel players)
        => PrependServerTypeTo(await PutMultiplePlayersLockedAsync(players).ConfigureAwait(false));

    private static ParticipationModel GetParticipation(IEnumerable<ParticipationModel> participations, int tableNumber, B3I_Direction position)
        => participations.FirstOrDefault(p => p.TableNumberId == tableNumber && p.Position == position);

    /// <summary>Logs a failed step of a sequence and keeps the first failure as the outcome of the whole.</summary>
    private (ResultCode, string) HandleIntermediateOutcome(string action, (CommunicationResult, string) result, (ResultCode, string) outcome,
        string sectionLetters, int tableNumber, int roundNumber)
    {
        var (resultCode, message) = ConvertCommunicationResult(result);
        if (resultCode == ResultCode.Success)
            return outcome;
        CompositeErrorLogger.Warn($"{sectionLetters}{tableNumber}, round {roundNumber}: {action} failed: {message}");
        return outcome.Item1 == ResultCode.Success ? (resultCode, message) : outcome;
    }
}
