/*
 * Sends scored board results to the Bridgemate servers and to the data connector, then
 * recalculates match scores and rankings for every scoring group those results touch, and also
 * applies polled event-queue items and TD calls. UpdateBoardResultsAsync starts the server upload
 * first and lets it run while non-BCS results go to the data connector section by section. It then
 * awaits the upload and sends match scores and rankings only to servers that accepted the results.
 * Section-to-session and scoring-group lookups come from GetSectionMapping, results are read and
 * written through BwsReader and BwsWriter, and server traffic goes through _serverCommunicator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Interfaces;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        /// <summary>
        /// Returns every server response, the combined pair and player rankings, the top per
        /// scoring group, and whether any data connector send was queued rather than delivered.
        /// </summary>
        public async Task<(
            List<ServerUpdatedResult> serverUpdatedResults, 
            ParticipantListModel rankingsGlobal, 
            ParticipantListModel rankingsPlayers, 
            Dictionary<int, int?> topsPerScoringGroup, 
            bool enqueued
            )> 

        UpdateBoardResultsAsync(List<TwinnedBoardResult> twinnedResults, bool includeBackupResultsForOwnServer, IEnumerable<BridgemateServerType> filter = default)
        {
            bool enqueued = false;
            // With no results nothing is sent; the caller gets one Canceled response for server
            // type None, empty rankings, no tops and enqueued false.
            if(!twinnedResults.Any())
            {
                return (new[] 
                {
                    new ServerUpdatedResult(BridgemateServerType.None, false, ResultCode.Canceled)
                }.ToList(),
                new ParticipantListModel(), 
                new ParticipantListModel(), 
                new Dictionary<int, int?>(), 
                enqueued);
            }
            var sw = new Stopwatch();
            sw.Start();
            var responses = new List<ServerUpdatedResult>();

            // first start sending the board results to the servers
            var serverTask = _serverCommunicator.UpdateBoardResultsAsync(twinnedResults, includeBackupResultsForOwnServer, filter);
            var sectionMapping = await GetSectionMapping();
            // Results whose source is BCS are not forwarded to the data connector; the rest are
            // grouped by section letters, so results for sections A and B make two sends, each
            // with its own session guid.
            var resultsPerSection = from br in twinnedResults.Where(br => br.Source != B3I_Source.BCS)
                    group br by br.SectionLetters;
            foreach (var sectionResults in resultsPerSection)
            {
                var sessionGuid = sectionMapping.GetSessionGuid(sectionResults.Key);
                var response = await SendBoardResultsToTheDataConnector(sessionGuid, sectionResults);
                LogDataConnectorResponse(response, DataConnectorCommunicator.DataConnectorCommandsFromBCS.SendResultData);
                // Once any section comes back as Enqueued the flag stays true, even if later
                // sections return another error type.
                if(!enqueued)
                {
                    enqueued = response.ErrorType == ErrorType.Enqueued;
                }
            }
            ReportRefusedResults();
            // The server upload is awaited only after the data connector loop, so both transfers
            // overlap in time.
            responses = await serverTask;
            LogPerformance(sw.ElapsedMilliseconds, nameof(UpdateBoardResultsAsync));
            sw.Restart();

            // then calculate match scores
            filter = from r in responses.Where(r => r.Success) select r.ServerType;
            var calculator = new BoardResultCalculator(BwsReader, _scoreSettings);

            // first need to filter for entire scoring groups
            var scoringGroups = SectionModelMapping.GetScoringGroupIds(TwinnedBoardResult.GetSectionLetters(twinnedResults), sectionMapping);
            
            var boardResults = new List<TwinnedBoardResult>();
            foreach (var scoreGroupId in scoringGroups)
            {
                // Ids of zero or below stop the entire update with an exception before any match
                // score is sent.
                if (scoreGroupId <= 0)
                {
                    throw new InvalidOperationException($"Invalid scoregroup id: {scoreGroupId}");
                }
                var scoringType = sectionMapping.GetScoringType(scoreGroupId);
                // The second argument is true only for Swiss scoring groups.
                var scoringGroupResults = BwsReader.GetBoardResults(scoreGroupId, scoringType == ScoringTypes.SWISS);
                boardResults.AddRange(scoringGroupResults);
            }

            // Each result tuple carries the scoring group id, that group's top, and a tuple whose
            // first and fourth items are sent as match scores and whose second and third are pair
            // and player rankings.
            var results = await calculator.CalculateAllBoardResullts(boardResults, sectionMapping);
            foreach (var result in results)
            {
                var brToSend = result.Item3;
                var matchScoreResults = await _serverCommunicator.UpdateBoardMatchScoresAsync(brToSend.Item1, brToSend.Item4, filter);
                responses.AddRange(matchScoreResults);
                LogPerformance(sw.ElapsedMilliseconds, nameof(UpdateBoardResultsAsync), "match scores");
                sw.Restart();
            }

            var combinedRankings = new ParticipantListModel( results.SelectMany(r => r.Item3.Item2));
            var combinedPlayerRankings = new ParticipantListModel(results.SelectMany(r => r.Item3.Item3));
            // ToDictionary throws if two results share a scoring group id, so each group must
            // appear once in the calculator output.
            var topsPerScoringGroup = results.ToDictionary(r => r.Item1, r => r.Item2);

            // Only the pair rankings go to the servers; player rankings are just returned to the
            // caller.
            var rankingResults = 
                await _serverCommunicator.UpdateRankingsAsync(combinedRankings, filter);
            responses.AddRange(rankingResults);
            LogPerformance(sw.ElapsedMilliseconds, nameof(UpdateBoardResultsAsync), "rankings");           
            sw.Stop();            
            return (responses, combinedRankings, combinedPlayerRankings, topsPerScoringGroup, enqueued);
        }

        public async Task<BcsResponse> SendBoardResultsToTheDataConnector(string sessionGuid, IEnumerable<TwinnedBoardResult> boardResults)
        {
            // Ordinary results send only the North-South row, even if deleted; an artificial
            // result sends both rows with the extra false argument, and a deleted artificial
            // result sends nothing.
            var resultsToSend = new List<ResultDTO>(boardResults.Where(br => !br.HasArtificialResult).Select(br => br.NorthSouthResult.ToDto(sessionGuid)));
            // inkluderuj i umjetne rezultate
            foreach (var br in boardResults.Where(br => br.HasArtificialResult && !br.IsDeleted))
            {
                resultsToSend.Add(br.NorthSouthResult.ToDto(sessionGuid, false));
                resultsToSend.Add(br.EastWestResult.ToDto(sessionGuid, false));
            }
            // When nothing is left to send, the connector is not called and a NoError response
            // holding the JSON string "No data" is built locally.
            if (!resultsToSend.Any())
            {
                return new BcsResponse() { RequestCommand = DataConnectorCommunicator.DataConnectorCommandsFromBCS.SendResultData, DataType = DataConnectorResponseData.Results, ErrorType = ErrorType.NoError, SessionGuid = sessionGuid, SerializedData = JsonSerializer.Serialize<string>("No data")};
            }
            return await DataConnectorClient.SendResultsAsync(resultsToSend, sessionGuid);
        }

        /// <summary>
        /// Only the North-South side of each result is written as suspicious contracts; success is
        /// an empty list, while empty input gives a single Canceled response.
        /// </summary>
        public async Task<List<ServerUpdatedResult>> UpdateSuspiciousScoresAsync(List<TwinnedBoardResult> boardResults)
        {
            if(!boardResults.Any())
            {
                return (new[] 
                {
                    new ServerUpdatedResult(BridgemateServerType.None, false, ResultCode.Canceled)
                }.ToList());
            }
            BwsWriter.UpdateSuspiciousContracts(boardResults.Select(br => br.NorthSouthResult));
            return new List<ServerUpdatedResult>();
        }

        /// <summary>
        /// Polls each server's event queue; the filter limits which servers are asked.
        /// </summary>
        public async Task<List<EventQueueItemsResult>> GetNewServerDataAsync(IEnumerable<BridgemateServerType> filter = null)
             => await _serverCommunicator.PollNewEventDataPerServer(default, filter);

        /// <summary>
        /// Acknowledges the event with this id on one server, passing its result code and
        /// description back.
        /// </summary>
        public async Task<(ResultCode resultCode, string description)> AckNewServerData(BridgemateServerType serverType, int id)
             => await _serverCommunicator.AckNewEventDataAsyncPerServer(serverType, id);

        public async Task<CommunicationResult> HandleBoardEventQueueItemAsync(BoardEventQueueItem item)
        {
            if (item is null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            // Handling is synchronous; this await only gives the async method something to await.
            await Task.CompletedTask;
            return BwsWriter.HandleEventQueueItem(item);
        }
        public async Task<CommunicationResult> HandleConnectionEventQueueItemAsync(ConnectionEventQueueItem item)
        {
            if (item is null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            await Task.CompletedTask;
            return BwsWriter.HandleEventQueueItem(item);
        }
        /// <summary>
        /// The TD call goes to the servers first and then to the data connector; any exception from
        /// either step is logged and turned into an Exception result instead of being rethrown.
        /// </summary>
        public async Task<CommunicationResult> HandleTdCallEventQueueItemAsync(CallTDEventQueueItem item, IEnumerable<BridgemateServerType> filter)
        {
            if (item is null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            try
            {
                // This item is disconnected from the processing queue, it will not be written to BWS
                await _serverCommunicator.UpdateTDCallAsync(item, filter);

                // forward this to the dataconnector
                var sectionMapping = await GetSectionMapping();
                // The session guid comes from the call's section letters, as it does for board
                // results.
                var sessionGuid = sectionMapping.GetSessionGuid(item.SectionLetters);
                var tdCallDto = new TdCallDTO
                {
                    SessionGuid = sessionGuid,
                    SectionLetters = item.SectionLetters,
                    TableNumber = item.TableNumber,
                    RoundNumber = item.RoundNumber,
                    Status = (int)item.TDCallStatus,
                    Hour = item.TimeStamp.Hour,
                    Minute = item.TimeStamp.Minute
                };
                // Only the hour and minute of the timestamp are sent, and the status travels as
                // its integer value.
                await DataConnectorClient.SendTdCallStatusUpdatesAsync(new[] { tdCallDto });
                return CommunicationResult.Success;
            }
            catch (Exception e)
            {
                ErrorLogger.Error(e);
                return CommunicationResult.Exception;
            }
        }

    }
}
