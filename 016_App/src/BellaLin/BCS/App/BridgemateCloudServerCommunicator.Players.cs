using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.App
{
    public partial class BridgemateCloudServerCommunicator
    {
        /// <summary>
        /// Uploads the pairs holding the given players to the app. The app keeps no player list
        /// apart from the pairs, so nothing is cleared first.
        /// </summary>
        private bool UploadPlayerData(PlayerListModel players, bool clearFirst) =>
            UploadPairsHoldingAsync(players.Select(p => p.PlayerNumberId), DataReader.GetSectionMapping(true))
                .GetAwaiter().GetResult().Item2 == ResultCode.Success;

        /// <summary>Uploads the pairs holding the players of the participations to the app.</summary>
        private bool UpdatePlayerDataCMS(IBwsReader reader, ParticipationsListModel participations, bool deleteExistingParticipations) =>
            UploadPairsHoldingAsync(participations.Select(p => p.PlayerNumberId), reader.GetSectionMapping(true))
                .GetAwaiter().GetResult().Item2 == ResultCode.Success;
    }
}
