#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using BM3Infrastructure.Enums;

using static BellaLin.Bridgemate2.Client.Bm2USBService;

using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

using static BellaLin.Bridgemate3.Infrastructure.Common.BridgemateServerCommunicator;

#endregion

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator
    : BridgemateServerCommunicator {

    public async Task<(BridgemateServerType Server, ResultCode ResultCode, string Message)> SwapPlayersAsync (
        B3I_ScoringSide scoringSide,
        string sectionLetters,
        int tableNumber,
        int roundNumber) {
        DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{nameof(SwapPlayersAsync)}({nameof(sectionLetters)}: {sectionLetters}, {nameof(tableNumber)}: {tableNumber}, {nameof(roundNumber)}: {roundNumber}, {nameof(scoringSide)}: {scoringSide})");

        // Server access is exclusive; when it is not obtained in time a timeout is returned and no
        // participant is written. Once obtained, the finally block always releases it, even after
        // an exception.
        if (!await GetServerAccessAsync(null, nameof(SwapPlayersAsync))) {
            return TimeOutResponse(ServerType, nameof(SwapPlayersAsync));
        }

        try {
            var participations = DataReader.GetParticipationsForRound(sectionLetters, tableNumber, roundNumber);
            // With Both, every participation of the round is written; otherwise only those seated
            // on the chosen side.
            var actionableParticipants = participations.Where(par => scoringSide == B3I_ScoringSide.Both || par.ParticipantsSide == scoringSide).ToList();
            
            // Retrieve explicit sections and placeholder sections before the loop
            var explicitSections = GetExplicitSections();
            // Sections are fetched once here so each participant write reuses them instead of
            // querying per participant.
            var placeholderSections = await GetPlaceholderSectionsAsync(explicitSections);
            int swappedParticipants = 0;
            
            foreach (var participant in actionableParticipants) {
                // Only writes that report success are counted, so the message may show fewer swaps
                // than participants.
                if (await WriteParticipationNameLockedAsync(participant, sectionLetters, tableNumber, roundNumber, explicitSections, placeholderSections)) {
                    swappedParticipants++;
                }
            }
            
            return new(ServerType, ResultCode.Success, $"Swapped players: {swappedParticipants}");
        } catch (Exception ex) {
            CompositeErrorLogger.Error(ex);
            return ExternalErrorResponse(ServerType, ex, nameof(SwapPlayersAsync));
        } finally {
            ReleaseServerAccess();
        }
    }
    
    public override async Task<(BridgemateServerType, ResultCode, string)> UnregisterServer () {
        await Task.CompletedTask;
        return NotImplementedResponse(ServerType, nameof(UnregisterServer));
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateBoardMatchscores () {
        return NotImplementedResponse(ServerType, nameof(UpdateBoardMatchscores));
    }

#if false // repeats InitializeBoardResultsAsync of Bridgemate2Communicator.StatusAndBoardResults.cs (the upload; this one only reaches the base's NotImplemented)
    public override async Task<(BridgemateServerType, ResultCode, string)> InitializeBoardResultsAsync (
        List<TwinnedBoardResult> boardResults) {
        // An empty list is rejected before reaching the base upload, reported as coming from the
        // internal server rather than this one.
        if (!boardResults.Any()) {
            return new(BridgemateServerType.Internal, ResultCode.BadRequest, $"No new boardresults were passed.");
        }

        return await base.InitializeBoardResultsAsync(boardResults);
    }
#endif

    public async Task<(BridgemateServerType Server, ResultCode ResultCode, string Message)> UpdateOrResetBridgemateLockedAsync (
            string? sectionLetterId,
            int? tableNumberId,
            bool reset) {


        var sectionLetterIds = new List<string>();

        // A null section means every section of every session; a null table below likewise means
        // every table of each section.
        if (sectionLetterId == null) {
            sectionLetterIds = DataReader
                .GetSessionsWithSections()
                .SelectMany(e => e.Sections)
                .Select(t => t.SectionLetterId)
                .ToList();
        } else {
            sectionLetterIds = new List<string> { sectionLetterId };
        }

        // One request per section, carrying every selected table of that section; sending them
        // together lets the service apply the lock or reset in a single call.
        List<(int SectionNumber, IEnumerable<int> TableNumbers, bool Reset, IBridgemate2Settings Bridgemate2DefaultSettings)> serverRequests = new();

        foreach (var sectionLetter in sectionLetterIds) {
            var tableNumberIds = new List<int>();

            if (tableNumberId == null) {
                tableNumberIds = DataReader
                    .GetAllTables(sectionLetter)
                    .Select(t => t.TableNumberId)
                    .ToList();
            } else {
                tableNumberIds = new List<int> { tableNumberId.Value };
            }
            
            // Settings are requested for the section of this loop pass with the caller's table
            // argument, and Single() throws unless exactly one settings entry comes back.
            var settingsDtos = await BridgemateSettingsProvider.GetBridgemateSettingsAsync(string.Empty, sectionLetters: sectionLetter, tableNumber: tableNumberId);
            var bridgemate2Settings = settingsDtos.Single().Value;
            serverRequests.Add((sectionLetter.ConvertToSectionNumber(), tableNumberIds, reset, bridgemate2Settings));
        }

        var responses = await _service.SetSpecificSettingAsync(serverRequests);
        (int SectionNumber, int TableNumber, ServerResponse? serverResponse) serverResponseTupel = responses.FirstOrDefault(r => r.result.Result != ServerResponse.ServerReply.COMMANDEXECUTED);

        // The lookup returns the first response whose reply is not COMMANDEXECUTED; when every
        // reply succeeded, the default tuple comes back and its response is null, which is read as
        // success. Only the first failing table's error number is reported.
        if (serverResponseTupel.serverResponse == null) {
            return SuccessResponse(ServerType, nameof(UpdateOrResetBridgemateLockedAsync));
        } else {
            return InternalErrorResponse(ServerType, serverResponseTupel.serverResponse.ResultErrorNr.ToString(), ResultCode.InternalError, nameof(UpdateOrResetBridgemateLockedAsync));
        }

    }
}
