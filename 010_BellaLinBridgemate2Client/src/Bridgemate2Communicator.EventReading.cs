/*
 * Reads a Bridgemate II server's event state through _service and maps it onto the Bridgemate 3
 * models: sessions, sections, tables, rounds, boards, results, movements and scoring groups. Most
 * public methods first await GetServerAccessAsync and return an empty or error result if access is
 * refused. Once access is granted, they release it in a finally block, so each grant is paired
 * with one ReleaseServerAccess. GetFullEventAsync builds the whole event in one pass, while the
 * board, result and movement queries filter the rounds returned by GetRoundsAsync. Exceptions are
 * logged and turned into empty results instead of being rethrown.
 */
#region Uses

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;

using BM3Infrastructure.Enums;

#endregion

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator : BridgemateServerCommunicator
{
    #region IServerCommunication

    /// <summary>
    /// Builds the whole event in one call. It returns ServerAccessError if access is refused,
    /// BackendFailure with empty models on any exception, and otherwise ResultSetComplete with one
    /// session and the scoring groups.
    /// </summary>
    public async Task<(ResultCode, SessionListModel, ScoringGroupListModel)> GetFullEventAsync()
    {
        // This return sits outside the try block, so the finally that releases access only runs
        // when access was actually granted.
        if (!await GetServerAccessAsync())
        {
            CompositeErrorLogger.Warn(
                "GetFullEventAsync failed to get server access.");
            return (
                ResultCode.ServerAccessError, new SessionListModel(), new ScoringGroupListModel());
        }

        try
        {
            // A single synthetic session collects every section found on the server, and it gets a
            // fresh GUID and the current time as its date.
            SessionModel comprehensiveSession = new()
            {
                Name          = "All sections", SessionGuid = Guid.NewGuid().ToUpperCaseUndashedString(),
                EventDate     = DateTime.Now
            };

            // Grouping tables per section and creating an entry for that section in the 
            // comprehensive session after retrieving the section's Winner property 
            List<BridgemateInServerDetails> bridgemateInfo = await _service.GetServerBridgemateList();
            // Each group holds the bridgemates reporting the same section number, and becomes one
            // SectionModel.
            IEnumerable<IGrouping<int, BridgemateInServerDetails>> tablesGroupedPerSection =
                bridgemateInfo.GroupBy(info => info.SectionNumber);

            foreach (IGrouping<int, BridgemateInServerDetails> details in tablesGroupedPerSection)
            {
                SectionListModel sections = [];
                int              sectionNumber = details.Key;
                // A winners value of Undefined falls back to NorthSouth below, so a section always
                // gets a concrete winners setting.
                WinnersType      winners       = await GetWinnersForSection(sectionNumber);

                // The scoring group is taken from the first bridgemate in the section.
                // DefaultIfEmpty would give 0 for an empty group, although a GroupBy group always
                // has at least one element.
                SectionModel section = new()
                {
                    SectionLetterId = SectionModelMapping.ConvertToSectionLetters(sectionNumber),
                    ScoringGroupId = details.Select(tbs => tbs.GroupNumber)
                                            .DefaultIfEmpty()
                                            .First(),
                    Winners = winners is not WinnersType.Undefined ? winners : WinnersType.NorthSouth
                };

                sections.Add(section);

                // Fetches every round of this section with no table or round filter, passing true
                // as the final argument, as the call in GetBoardResultsAsync does to include board
                // information.
                RoundListModel          rounds        = await GetRoundsAsync(section.SectionLetterId, null, null, true);
                // Despite the variable name, rounds are grouped by table number, so each group is
                // one table's rounds.
                IEnumerable<IGrouping<int, RoundModel>> tablesGroupedPerRoundId = rounds.GroupBy(round => round.TableNumberId);
                // Collects the union of round numbers played anywhere in the section, which is
                // used to find the rounds a table lacks.
                List<int> allRoundIds = rounds.Select(round => round.RoundId).Distinct().ToList();

                foreach (IGrouping<int, RoundModel> table in tablesGroupedPerRoundId)
                {
                    BridgeTableModel bridgeTable = new(section.SectionLetterId, table.Key);
                    HashSet<int> playedRoundNumbers = table.Select(round => round.RoundId).ToHashSet();
                    // Adds a placeholder round, with no boards and only a PreRound movement, for
                    // each section round this table has no entry for. For example, if the section
                    // has rounds 1, 2 and 3 and table 4 only has rounds 1 and 3, one placeholder
                    // for round 2 is created.
                    IEnumerable<RoundModel> midRoundEntries = allRoundIds
                                                              .Where(roundNumber => !playedRoundNumbers.Contains(roundNumber))
                                                              .Select(roundNumber =>
                                                                          new RoundModel(section.SectionLetterId,
                                                                                         table.Key,
                                                                                         roundNumber,
                                                                                         new List<int>(),
                                                                                         new[]
                                                                                         {
                                                                                             new MovementModel(section.SectionLetterId,
                                                                                                 table.Key, roundNumber,
                                                                                              B3I_Moment.PreRound)
                                                                                         }));
                    // The table's real rounds come first and the placeholders are appended after
                    // them, so the list is not sorted by round number.
                    bridgeTable.Rounds = new RoundListModel(table.Concat(midRoundEntries));
                    section.Tables.Add(bridgeTable);

                }

                comprehensiveSession.Sections.Add(section);
            }

            #region Scoring group section

            
            // Takes the distinct scoring group numbers across all bridgemates. The byte cast keeps
            // only the low eight bits in an unchecked context, so 257 would become 1.
            HashSet<byte> scoringGroupNrs = bridgemateInfo.Select(i => (byte)i.GroupNumber).ToHashSet();

            // Create scoring groups
            ScoringGroupListModel scoringGroups = [];
            // Each group needs its score calculation method and its hand record map. Failing to
            // get either skips only that group, so it is missing from the result instead of
            // failing the whole call.
            foreach (byte groupNumber in scoringGroupNrs)
            {
                (Bm2USBService.ServerResponse response, int _, Bm2USBService.Bridgemate2ScoringType scoreMethod) =
                    await _service.GetScoreCalculationAsync(groupNumber);

                if (!response.HasResultData)
                {
                    CompositeErrorLogger.Error($"the scoremethod info could not be obtained for scoring group {groupNumber}");
                    continue;
                }

                // The Bridgemate II scoring method is translated to the Bridgemate 3 scoring type
                // stored on the ScoringGroupModel.
                ScoringTypes scoringType = Bm2USBService.ConvertToBridgemate3ScoringType(scoreMethod);
                HandRecordListModel handrecordModels = [];
                List<BridgeHandrecord> allHandrecords = [];

                
                (Bm2USBService.ServerResponse result, Dictionary<int, bool> handrecordMap) = await _service.GetHandrecordMapAsync(groupNumber);
                // An empty map is treated like a failed read, and the group gets no
                // ScoringGroupModel at all.
                if (!result.HasResultData || !handrecordMap.Any())
                {
                    CompositeErrorLogger.Error($"Failed to get handrecord map for scoring group {groupNumber}.");
                    continue;
                }

                // Process only boards that have handrecords (true in map)
                foreach (KeyValuePair<int, bool> kvp in handrecordMap.Where(kvp => kvp.Value))
                {
                    int boardNumber = kvp.Key;

                    (Bm2USBService.ServerResponse handrecordResponse, BridgeHandrecord bridgeHandrecord) =
                            await _service.GetBM2USBServerHandRecordAsync(groupNumber, boardNumber);

                    // A failed response and a successful response without a hand record are logged
                    // at different levels. Both skip only this board, and the remaining boards are
                    // still read.
                    if (handrecordResponse.Failed)
                    {
                        CompositeErrorLogger.Error($"Failed to get handrecord for board {boardNumber} in group {groupNumber}.");
                        continue;
                    }

                    if (bridgeHandrecord == null)
                    {
                        CompositeErrorLogger.Warn($"No handrecord for board {boardNumber} in group {groupNumber}");
                        continue;
                    }

                    BridgeHandrecord adjustedHandrecord = bridgeHandrecord;
                    // The board number comes from the map key, and the vulnerability is derived
                    // from that number.
                    adjustedHandrecord.BoardNumber = boardNumber;
                    adjustedHandrecord.Vulnerability = adjustedHandrecord.BoardNumber.Vulnerability();
                    allHandrecords.Add(adjustedHandrecord);

                }

                // Each hand record is tagged with Federation as its source. BoardNumber was
                // assigned just above, so the 0 fallback does not apply to these entries.
                handrecordModels.AddRange(allHandrecords
                                         .Select(bhr => new HandRecordModel((int)groupNumber,
                                                     bhr.BoardNumber ?? 0,
                                                     B3I_Source.Federation,
                                                     bhr)));

           
                // The group is added even if every board read failed, in which case its
                // HandRecords list is empty.
                scoringGroups.Add(new ScoringGroupModel((int)groupNumber, scoringType) { HandRecords = handrecordModels });
                
            }
            #endregion Scoring group section

            return (ResultCode.ResultSetComplete, new SessionListModel(new[] { comprehensiveSession }), scoringGroups);
        }
        catch (Exception exception)
        {
            // Any exception discards all partially built sections and groups, and empty models are
            // returned.
            CompositeErrorLogger.Error(exception);
            return
                (ResultCode.BackendFailure, new SessionListModel(), new ScoringGroupListModel());
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Gives a lighter section list than GetFullEventAsync: only letter and scoring group per
    /// section, with no winners, tables or rounds. Refused access or any exception yields an empty
    /// list.
    /// </summary>
    public async Task<SectionListModel> GetSectionsAsync()
    {
        if (!await GetServerAccessAsync())
        {
            CompositeErrorLogger.Warn(
                "GetSectionsAsync failed to get server access.");
            return new();
        }

        try
        {
            List<BridgemateInServerDetails> bridgemateInfo = await _service.GetServerBridgemateList();
            // Section numbers are converted to letter ids, and the scoring group is taken from the
            // first bridgemate in each section.
            return new(bridgemateInfo.GroupBy(info => info.SectionNumber)
                                     .Select(tablesPerSection => new SectionModel
                                      {
                                          SectionLetterId = SectionModelMapping.ConvertToSectionLetters(tablesPerSection.Key),
                                          ScoringGroupId = tablesPerSection.Select(tbs => tbs.GroupNumber)
                                                                           .DefaultIfEmpty()
                                                                           .First(),
                                      }));
        }
        catch (Exception exception)
        {
            DebugLogger.Error(exception);
            ErrorLogger.Error(exception);
            return new();
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Does not acquire server access itself here and only wraps the tables selected by
    /// GetFilteredBridgematesAsync in a list model.
    /// </summary>
    public async Task<BridgeTableListModel> GetBridgeTablesAsync(string sectionLetterId = "", int? tableNumberId = null)
    {
        var selectedTables = await GetFilteredBridgematesAsync(sectionLetterId, tableNumberId);

        return new(selectedTables);
    }

    /// <summary>
    /// Returns the results recorded for a section / round / board combination.
    /// </summary>
    public async Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string  sectionLetters = "", int? tableNumber = null,
                                                                     int?   roundNumber    = null, int?   boardNumber = null)
    {
        // Returns an empty list when access is refused, without logging.
        if (!await GetServerAccessAsync())
        {
            return new();
        }

        List<TwinnedBoardResult> emptyResults = new();
        try
        {
            #region Monitor functionality

            // The direct monitor path is used only when section, table and round are all given.
            // Any other combination of filters falls through to the round-based path below.
            if (!string.IsNullOrEmpty(sectionLetters) && tableNumber.HasValue && roundNumber.HasValue)
            {
                // We're not in dataserver simulation, and we're monitoring a single table
                int sectionNumber = SectionModelMapping.ConvertToSectionNumber(sectionLetters);
                // Only the data part of the returned tuple is used here, and no score data means
                // an empty result.
                List<ServerScoreData> scoreDatas =
                    (await _service.ReadScoreDataFromServerAsync(sectionNumber, tableNumber.Value,
                                                                 roundNumber.Value)).data;

                if (!scoreDatas.Any())
                {
                    return emptyResults;
                }

                BoardResultListModel results = new();
                foreach (ServerScoreData scoreData in scoreDatas)
                {
                    // Each result gets the current time's ticks as its first constructor value,
                    // read again on every iteration. Every result is recorded with NorthSouth as
                    // its scoring side and Federation as its source, and an empty contract is
                    // stored as null.
                    DateTime timeStamp = DateTime.Now;
                    BoardResultModel boardResult = new(timeStamp.Ticks, 0,
                                                       SectionModelMapping.ConvertToSectionLetters(scoreData.SectionNumber),
                                                       scoreData.TableNumber, scoreData.RoundNumber,
                                                       scoreData.BoardNumber, B3I_ScoringSide.NorthSouth,
                                                       scoreData.Contract.IsEmpty ? null : scoreData.Contract,
                                                       B3I_Source.Federation,
                                                       scoreData.IsSwitched);
                    boardResult.SetContestants(scoreData.PairNs, scoreData.PairEw);
                    results.Add(boardResult);
                }

                if (boardNumber.HasValue)
                {
                    // SingleOrDefault throws if two results share the board number. The catch
                    // block then turns that into an empty list.
                    BoardResultModel selectedResult = results.SingleOrDefault(br => br.BoardId == boardNumber.Value);
                    return selectedResult == null ? emptyResults : new() { TwinnedBoardResult.Create(selectedResult) };
                }

                return new(results.Select(br => TwinnedBoardResult.Create(br)));
            }

            #endregion Monitor functionality

            #region Dataservice functionality

            // We're in another mode, and the rest is handled my GetRoundsAsync. We just pick the results
            RoundListModel selectedRounds = await GetRoundsAsync(sectionLetters, tableNumber, roundNumber, true); // Include boardMode information
            List<TwinnedBoardResult> allResults = [];
            // The board filter is applied after flattening, and a null boardNumber keeps all
            // results.
            IEnumerable<TwinnedBoardResult> twinnedBoardResults =
                    selectedRounds.SelectMany(round => round.BoardModel.BoardResults, (round, result) => result)
                                  .Where(result => !boardNumber.HasValue || result.BoardNumber == boardNumber.Value);
            allResults.AddRange(twinnedBoardResults);
            return allResults;

            #endregion Dataservice functionality

        }
        catch (Exception exception)
        {
            DebugLogger.Error(exception);
            ErrorLogger.Error(exception);
            return emptyResults;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns one BoardModel per selected round, in the order GetRoundsAsync yields them. Refused
    /// access or any exception gives an empty list.
    /// </summary>
    public async Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberId = null,
                                                     int?   roundId       = null)
    {
        if (!await GetServerAccessAsync())
        {
            return new();
        }

        try
        {
            // Unlike the calls in GetFullEventAsync and GetBoardResultsAsync, this call omits the
            // fourth argument to GetRoundsAsync.
            RoundListModel selectedRounds = await GetRoundsAsync(sectionLetterId, tableNumberId, roundId);
            return new(selectedRounds.Select(round => round.BoardModel));
        }
        catch (Exception exception)
        {
            DebugLogger.Error(exception);
            ErrorLogger.Error(exception);
            return new();
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns the PreRound movement of each selected round, one per round. Refused access or any
    /// exception gives an empty list.
    /// </summary>
    public async Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = null,
                                                            int?   roundId        = null)
    {
        if (!await GetServerAccessAsync())
        {
            return new();
        }

        try
        {
            RoundListModel selectedRounds = await GetRoundsAsync(sectionLetterId, tableNumberId, roundId);
            // Only the PreRound moment is projected, so any other movements on a round are not
            // part of this result.
            return new(selectedRounds.Select(round => round.GetMovement(B3I_Moment.PreRound)));
        }
        catch (Exception exception)
        {
            DebugLogger.Error(exception);
            ErrorLogger.Error(exception);
            return new();
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    #endregion IServerCommunication
}
