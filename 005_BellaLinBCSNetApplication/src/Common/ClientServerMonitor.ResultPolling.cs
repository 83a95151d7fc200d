/*
 * Collects board results from several places and hands them back in forms the monitor can use. It
 * reads from the server communicator, from the BWS reader's sessions and from the Data Connector
 * client. The Data Connector methods follow one pattern: poll, check that the response echoes the
 * expected request command, look at its data type, deserialize the JSON payload into DTOs, and
 * convert those to models. Errors are logged rather than thrown. ChangeDataExchangeConfiguration
 * swaps the client that both polling methods use.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        /// <summary>
        /// Awaits board results, movements and boards one after another from _serverCommunicator,
        /// then groups each into a nested lookup.
        /// </summary>
        public async Task<Dictionary<B3I_Source, Dictionary<string, RoundListModel>>>
            GetBoardResultsFromServerss()
        {
            List<TwinnedBoardResult> boardResults = await _serverCommunicator.GetBoardResultsAsync();
            MovementListModel movements = await _serverCommunicator.GetMovementsAsync();
            var boards = await _serverCommunicator.GetBoardsAsync();
            // Groups boards by the (section, table, round) triple first, so each round's boards
            // stay together, then folds the groups into section letter, then table number, then
            // round, then list. Each grouping level yields unique keys, so none of the
            // ToDictionary calls can meet a duplicate.
            var boardsBySourceSectionTableRound = boards
                .GroupBy(b => new { b.SectionLetterId, b.TableNumberId, b.RoundId })
                .GroupBy(s => new { s.Key.TableNumberId, s.Key.SectionLetterId })
                .GroupBy(s => s.Key.SectionLetterId)
                .ToDictionary(s => s.Key, s => s
                    .ToDictionary(t => t.Key.TableNumberId, t => t
                        .ToDictionary(r => r.Key.RoundId, r => r
                            .ToList())));
            // Movements are given the same section, table and round nesting as the boards, so
            // entries for one table and round can be looked up side by side.
            var movementsBySourceSectionTableRound = movements
                .GroupBy(b => new { b.SectionLetterId, b.TableNumberId, b.RoundId })
                .GroupBy(s => new { s.Key.TableNumberId, s.Key.SectionLetterId })
                .GroupBy(s => s.Key.SectionLetterId)
                .ToDictionary(s => s.Key, s => s
                    .ToDictionary(t => t.Key.TableNumberId, t => t
                        .ToDictionary(r => r.Key.RoundId, r => r
                            .ToList())));
            // Results are keyed by Source and then by the SectionLetters string, each mapping to
            // the results sharing both values.
            var BoardResultsBySourceAndSectionLetters = boardResults
                .GroupBy(br => new { br.Source, br.SectionLetters })
                .GroupBy(gr => gr.Key.Source)
                .ToDictionary(g => g.Key, g => g
                    .ToDictionary(s => s.Key.SectionLetters, s => s
                        .ToList()));

            return new Dictionary<B3I_Source, Dictionary<string, RoundListModel>>();
        }

        /// <summary>
        /// Builds one entry per session read by BwsReader, keyed by SessionGuid and holding that
        /// session's board results. Two sessions with the same GUID would make ToDictionary throw.
        /// </summary>
        public async Task<Dictionary<string, List<TwinnedBoardResult>>> GetBoardResultsFromClients()
        {
            Dictionary<string, List<TwinnedBoardResult>> allBoardResults = new();
            var sessions = BwsReader.GetSessionsWithSections();
            return sessions.Select(session => 
                    (session, BwsReader.GetBoardResults(session.SessionGuid)))
                .ToDictionary(entry => entry.session.SessionGuid, entry => entry.Item2.Select(result =>
                {
                    // Stamps each result with the ScoringGroupId of the first section whose
                    // SectionLetterId equals its SectionLetters. When no section matches, the
                    // value is 0. The result object is changed in place and returned.
                    result.ScoringGroupId = entry.session.Sections.FirstOrDefault(section => section.SectionLetterId == result.SectionLetters)?.ScoringGroupId ?? 0;
                    return result;
                }).ToList());
        }

        public void ChangeDataExchangeConfiguration(DataConnectorConnectionMode connectionType, string clubId,
            string licenceKey, string? httpBaseAddress = null)
        {
            // Later calls to GetDataConnectorResults and GetDataConnectorTdCallStatusUpdates poll
            // through this newly obtained client.
            DataConnectorClient = BcsDataConnectorClientProvider.GetClient(connectionType, clubId, licenceKey, httpBaseAddress);
        }

        /// <summary>
        /// Returns the converted results and the queue position reported by the connector. The all
        /// flag is passed straight through to PollForResultsAsync.
        /// </summary>
        public async Task<(List<TwinnedBoardResult>, int?)>
            GetDataConnectorResults(string sessionGuid, bool all)
        {
            try
            {
                // get the results from the data connector
                List<TwinnedBoardResult> twinnedResults = [];
                int? queuePosition = null;
                BcsResponse? response = await DataConnectorClient.PollForResultsAsync(sessionGuid, all);
                // Only responses echoing ResultRequest or ResultSinceRequest are read. Any other
                // command is logged, and the method returns an empty list with a null position.
                if (response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.ResultRequest
                    && response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.ResultSinceRequest)
                {
                    ErrorLogger.Warn($"Data Connector returned unexpected command: " +
                                                  $"'{response.RequestCommand}': '{response.SerializedData}' ");
                }
                else if (response.DataType == DataConnectorResponseData.NoResults)
                {
                    // A poll that found no results has no payload to read.
                }
                else if (response.DataType != DataConnectorResponseData.ResultsData || response.DataType == DataConnectorResponseData.NoResults)
                {
                    // For these responses the payload is deserialized as a single JSON string, so
                    // it can be logged as a message.
                    ErrorLogger.Warn($"Data Connector returned {response.DataType}: " +
                                                  $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                }
                else
                {
                    // A position is reported only when it is positive. For example,
                    // LastQueueItemId 17 gives (results, 17), while 0 leaves the position null.
                    if (response.LastQueueItemId > 0)
                    {
                        queuePosition = response.LastQueueItemId;
                    }
                    // A payload that deserializes to null is treated as an empty list.
                    List<ResultDTO> dcResults = JsonSerializer.Deserialize<List<ResultDTO>>(response.SerializedData) ??
                                                [];
                    if (dcResults.Any())
                    {
                        var dcTwResults = dcResults.ToTwinnedBoardResults().ToList(); // and convert them;
                        twinnedResults.AddRange(dcTwResults);
                    }

                }

                return (twinnedResults, queuePosition);
            }
            catch (Exception ex)
            {
                // Any exception from polling, deserializing or converting is logged here. The
                // caller then gets an empty list and a null position instead of the exception.
                CompositeErrorLogger.Error(ex, "Error while retrieving external boardresults from the MiddleMan.");
                return ([], null);
            }
        }
        /// <summary>
        /// Follows the same polling pattern as GetDataConnectorResults, but for TD call status
        /// updates. It also acknowledges the updates once they are read.
        /// </summary>
        public async Task<List<TDCallModel>> GetDataConnectorTdCallStatusUpdates(string sessionGuid, bool all)
        {
            try
            {
                // get the results from the data connector
                List<TDCallModel> tdCalls = [];
                BcsResponse? response = await DataConnectorClient.PollForTdCallStatusUpdateDataAsync(sessionGuid,all);
                if (response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetTdCallStatusUpdatesRequest
                    && response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetTdCallStatusUpdatesSinceRequest)
                {
                    ErrorLogger.Warn($"Data Connector returned unexpected command: " +
                                                  $"'{response.RequestCommand}': '{response.SerializedData}' ");
                }
                else if (response.DataType != DataConnectorResponseData.TdCallStatusUpdateData || response.DataType == DataConnectorResponseData.NoResults)
                {
                    if (response.DataType != DataConnectorResponseData.NoResults)
                    {
                        ErrorLogger.Warn($"Data Connector returned {response.DataType}: " +
                                                      $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    }
                }
                else
                {
                    List<TdCallDTO> tdCallsDTO = JsonSerializer.Deserialize<List<TdCallDTO>>(response.SerializedData) ??
                                                [];
                    if (tdCallsDTO.Any())
                    {
                        var dcTdCalls = tdCallsDTO.Select((dto) => new TDCallModel(dto)).ToList();
                        tdCalls.AddRange(dcTdCalls);
                    }
                    // The acknowledgement is sent on every TdCallStatusUpdateData response, even
                    // when the list is empty. It is skipped if deserializing or conversion throws
                    // first, because control jumps to the catch.
                    await DataConnectorClient.AcceptTdCallStatusData(sessionGuid);
                }

                return tdCalls;
            }
            catch (Exception ex)
            {
                // On any exception, including a failed acknowledgement, the error is logged and an
                // empty list is returned.
                CompositeErrorLogger.Error(ex, "Error while retrieving external boardresults from the MiddleMan.");
                return [];
            }
        }
    }
}
