using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator
{
    /// <summary>
    /// Writes the player number and name of one participation to the seat ExplicitParticipationsShield
    /// decides; the caller holds server access. True when the server executed the write.
    /// </summary>
    private async Task<bool> WriteParticipationNameLockedAsync(ParticipationModel participation, string sectionLetters, int tableNumber,
        int roundNumber, IReadOnlySet<string> explicitSections, IReadOnlySet<string> placeholderSections)
    {
        var seat = ExplicitParticipationsShield.ResolveSeatWrite(participation, sectionLetters, tableNumber, roundNumber,
            explicitSections, placeholderSections, ResolveRoundOneSeatForExplicitSection,
            (playerNumberId, letters) => DataReader.GetFirstParticipations().FirstOrDefault(p => p.PlayerNumberId == playerNumberId && p.SectionLetterId == letters),
            ExtractBridgemate2SpecificPlayerNumber, message => CompositeErrorLogger.Warn(message));
        if (seat == null)
            return false;
        var response = await _service.SetPlayerNumbersNamesAsync(SectionModelMapping.ConvertToSectionNumber(sectionLetters),
            seat.Value.TableNumberId, seat.Value.Position.ToBridgemate2Direction(), seat.Value.PlayerNumber, seat.Value.PlayerName);
        return response.Result == Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED;
    }
}
