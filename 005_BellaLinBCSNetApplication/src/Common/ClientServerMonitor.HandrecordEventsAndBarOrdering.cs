/*
 * Handles a queued hand-record change for a board, and sets bar ordering on the server. A hand
 * record without optimal tricks first gets its board number, vulnerability and optimal contracts
 * filled in. The item then goes one of two ways: to every section of its scoring group, or to its
 * own section letters. Either way it is written through BwsWriter and sent to DataConnectorClient.
 * Only items whose writes all succeed are pushed onto _newHandrecordEventqueueItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    internal async Task<(CommunicationResult, string)> HandleLandingPlayDataChange(HandrecordBoardEventQueueItem item)
    {
        if (item.HandRecord is { } handRecord
            && !handRecord.HasCalculatedOptimalTricks())
        {
            // The board number and vulnerability are set on the record before the optimal
            // contracts are calculated for it.
            handRecord.BoardNumber = item.BoardNumber;
            handRecord.Vulnerability = item.BoardNumber.Vulnerability();
            await HandRecordHelper.CalculateOptimalContracts(new List<BridgeHandrecord> { handRecord }, null, false);
        }
        var sectionModelMapping = await GetSectionMapping();

        if (item.IsDefinedByScoringGroup)
        {
            var communicationResults = new List<CommunicationResult>();
            var sectionLetters = sectionModelMapping.GetSectionLettersForScoringGroup(item.ScoringGroupId!.Value);
            // A null section list counts as empty, so the item falls through to the error return
            // below.
            foreach (var s in sectionLetters ?? new List<string>())
            {
                // Each section gets its own clone of the item, carrying that section letter, and
                // is written separately.
                var result = BwsWriter.HandleEventQueueItem(item.Clone(s), true);
                communicationResults.Add(result);
            }

            if (!communicationResults.Any())
            {
                return (CommunicationResult.Error, $"No sections were found for scoringgroup id {item.ScoringGroupId!.Value}");
            }

            if (item.HandRecord != null)
            {
                // The list is non-empty here, since an empty one returned above. The hand record
                // is sent once, under the session of the first section only.
                var section = sectionLetters!.First();
                var sectionSessionGuid = sectionModelMapping.GetSessionGuid(section);
                await DataConnectorClient.SendHandrecordsAsync(new[]
                {
                    new HandRecordModel(item.ScoringGroupId!.Value, item.BoardNumber, item.Source, item.HandRecord)
                    .ToHandrecordDto(sectionSessionGuid, section)
                });
            }

            // By this point the hand record has already been sent, even if a write failed. Only
            // the first failing result is returned.
            var errorCommunicationResults = communicationResults.Where(r => r != CommunicationResult.Ok)
                .ToList();
            if (errorCommunicationResults.Any())
            {
                return (errorCommunicationResults.First(), "error occurred when saving or deleting a handrecord.");
            }

            _newHandrecordEventqueueItems.Push(item);
            return (CommunicationResult.Ok, string.Empty);
        }

        var sessionGuid = sectionModelMapping.GetSessionGuid(item.SectionLetters);
        var scoringGroupId = sectionModelMapping.GetScoringGroupId(item.SectionLetters);

        // When the item has no hand record, a model without one is still sent for the board.
        await DataConnectorClient.SendHandrecordsAsync(new[]
        {
            (item.HandRecord != null ? new HandRecordModel(scoringGroupId, item.BoardNumber, item.Source, item.HandRecord) : new HandRecordModel(scoringGroupId, item.BoardNumber, item.Source))
            .ToHandrecordDto(sessionGuid, item.SectionLetters)
        });

        var writeResult = BwsWriter.HandleEventQueueItem(item, true);
        if (writeResult == CommunicationResult.Ok)
        {
            this._newHandrecordEventqueueItems.Push(item);
        }
        return (writeResult, string.Empty);
    }

    public async Task<(BridgemateServerType, ResultCode, string)> SetBarOrdering(Bm3BarOrderingOption option)
    {
        DebugLogger.Debug($"{nameof(ClientServerMonitor)}.{nameof(SetBarOrdering)}({nameof(option)}:{option})");
        try
        {
            // Only the Fullsize server type is targeted.
            return await _serverCommunicator.SetBarOrderingAsync(option, [BridgemateServerType.Fullsize]);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            // Failures are reported against Fullsize, with the exception message.
            return (BridgemateServerType.Fullsize, ResultCode.ApiOperationFailed, e.Message);
        }
    }
}
