/*
 * Reads scored board rows from the scoring database and turns them into TwinnedBoardResult lists
 * or event-queue items through Bm2ToBm3Converter. Each public reader opens its own connection,
 * resolves a section mapping or section-number-to-letters dictionary, fetches rows, and converts
 * them once the query is done. GetOrderedReceivedData is the shared path: it builds a SQL query
 * from optional filters, keeps only the highest-ID row per section, table, round and board, and
 * adds comparable results when teams sections exist. FillHandEvaluationValues separately copies
 * per-seat optimum tricks and honour points from a hand record into a HandEvaluation.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Collections.Generic;

using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;

using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        /// <summary>
        /// Fills the HandEvaluation passed in and returns that same instance. OptimumTricks is
        /// keyed by (direction, denomination): twenty entries carry the optimum trick counts for
        /// every seat and strain, and four more use the NotSet denomination as a slot for each
        /// seat's honour-count points.
        /// </summary>
        protected HandEvaluation FillHandEvaluationValues(HandEvaluation newHandEvaluation, 
            BridgeHandrecord currentHandrecord)
         {
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.Clubs), currentHandrecord.OptimalTricksNorthClubs);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.Diamonds), currentHandrecord.OptimalTricksNorthDiamonds);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.Hearts), currentHandrecord.OptimalTricksNorthHearts);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.Spades), currentHandrecord.OptimalTricksNorthSpades);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.NoTrump), currentHandrecord.OptimalTricksNorthNoTrump);

            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.Clubs), currentHandrecord.OptimalTricksSouthClubs);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.Diamonds), currentHandrecord.OptimalTricksSouthDiamonds);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.Hearts), currentHandrecord.OptimalTricksSouthHearts);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.Spades), currentHandrecord.OptimalTricksSouthSpades);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.NoTrump), currentHandrecord.OptimalTricksSouthNoTrump);

            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.Clubs), currentHandrecord.OptimalTricksEastClubs);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.Diamonds), currentHandrecord.OptimalTricksEastDiamonds);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.Hearts), currentHandrecord.OptimalTricksEastHearts);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.Spades), currentHandrecord.OptimalTricksEastSpades);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.NoTrump), currentHandrecord.OptimalTricksEastNoTrump);

            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.Clubs), currentHandrecord.OptimalTricksWestClubs);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.Diamonds), currentHandrecord.OptimalTricksWestDiamonds);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.Hearts), currentHandrecord.OptimalTricksWestHearts);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.Spades), currentHandrecord.OptimalTricksWestSpades);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.NoTrump), currentHandrecord.OptimalTricksWestNoTrump);

            // Honour points sit under HandDenomination.NotSet in the same dictionary as trick
            // counts, so readers must not treat NotSet entries as tricks.
            // GetHonourCountPointsDictionary is called once for each seat.
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.North, Handrecord.HandDenomination.NotSet), currentHandrecord.GetHonourCountPointsDictionary()[PlayerDirection.North]);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.South, Handrecord.HandDenomination.NotSet), currentHandrecord.GetHonourCountPointsDictionary()[PlayerDirection.South]);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.East, Handrecord.HandDenomination.NotSet), currentHandrecord.GetHonourCountPointsDictionary()[PlayerDirection.East]);
            newHandEvaluation.OptimumTricks.Add((Handrecord.HandDirection.West, Handrecord.HandDenomination.NotSet), currentHandrecord.GetHonourCountPointsDictionary()[PlayerDirection.West]);
            return newHandEvaluation;
        }

        public List<TwinnedBoardResult> GetUpdatedBoardResults(bool includeComparableResults)
        {
            using (var connection = GetConnection())
            {
                var sectionMapping = GetSectionEntityMapping(connection, false);

                // The positional true is includeDeleted. Passing sectionMapping selects the
                // internal overload, so the mapping built above is reused and not loaded a second
                // time. newOnly limits rows to those with ExternalUpdate=true.
                var receivedData = GetOrderedReceivedData(connection, true, sectionMapping, newOnly: true);

                // The section-number-to-letters dictionary comes from the same mapping, so the
                // converted results carry section letters that match the rows just read.
                return Bm2ToBm3Converter.ConvertBoardResults(receivedData, sectionMapping.GetSectionNumberToSectionLettersDictionary()).ToList();
            }
        }

        public List<TDCallModel> GetTDCallsFromId(int fromId)
        {
            return new List<TDCallModel>();
        }

        /// <summary>
        /// Looks up one session by GUID and gathers its non-erased rows section by section. An
        /// unknown GUID yields an empty list.
        /// </summary>
        public List<TwinnedBoardResult> GetBoardResults(string eventGuid, bool includeComparableResults)
        {
            var receivedData = new List<ReceivedData>();

            var sectionNumbersToSectionLetters = new Dictionary<int, string>();

            using (var connection = GetConnection())
            {
                // SingleOrDefault returns null when no session matches and throws
                // InvalidOperationException if more than one session has this GUID.
                var currentSession = GetSessionEntities(connection, null, false).SingleOrDefault(s => s.GUID == eventGuid);

                if (currentSession == null)
                {
                    return [];
                }

                // Because the mapping holds only this session, the teams check inside
                // GetOrderedReceivedData considers only this session's sections.
                var sectionMapping = new SectionEntityMapping(new[] { currentSession });

                foreach (var section in currentSession.Sections)
                {
                    // The arguments are includeDeleted false, no start time, ascending order, all
                    // rows rather than only new ones, and a filter on this section's ID.
                    // Deduplication and any comparable-result step run once per section.
                    receivedData.AddRange(GetOrderedReceivedData(connection, false, sectionMapping, null, false, false, section.ID));
                }

                // Captured before the connection closes; the conversion below works from these
                // in-memory collections.
                sectionNumbersToSectionLetters = sectionMapping.GetSectionNumberToSectionLettersDictionary();
            }

            return Bm2ToBm3Converter.ConvertBoardResults(receivedData, sectionNumbersToSectionLetters).ToList();
        }

        /// <summary>
        /// Builds a full queue: every deduplicated row, erased ones included and not only new ones,
        /// plus player-number records. All player items come ahead of the board-result items in the
        /// returned list.
        /// </summary>
        public List<EventQueueItem> GetEventQueueItems()
        {
            // A using declaration, so the connection is disposed when the method returns, after
            // every conversion below has run.
            using var connection = GetConnection();

            var sectionEntityMapping = GetSectionEntityMapping(connection, false);
            var receivedData = GetOrderedReceivedData(connection, true, sectionEntityMapping, newOnly: false);
            var playerNumbers = GetRecords<PlayerNumbers>(connection);
            var twinnedBoardResultEventQueueItems = Bm2ToBm3Converter.ConvertBoardResultsToEventqueueItems(receivedData, sectionEntityMapping).ToList();
            var playersEventQueueItems = Bm2ToBm3Converter.ConvertPlayerNumbersToEventQueueItems(playerNumbers, sectionEntityMapping);

            return playersEventQueueItems.Concat<EventQueueItem>(twinnedBoardResultEventQueueItems).ToList();
        }

        /// <summary>
        /// Reads rows for a section given by its letters. Unlike the session overload, rows come
        /// straight from GetReceivedDataForSection, so there is no highest-ID deduplication, no
        /// Erased filter and no comparable-result step. boardNumbers narrows the boards when
        /// supplied.
        /// </summary>
        public List<TwinnedBoardResult> GetBoardResults(string section, bool includeComparableResults, IEnumerable<int> boardNumbers = null)
        {
            var sectionNumbersToSectionLetters = new Dictionary<int, string>();

            var receivedData = new List<ReceivedData>();

            using (var connection = GetConnection())
            {
                // Get the mapping

                var sectionLettersToNumber = GetSectionLettersToSectionNumberMapping(connection);
                sectionNumbersToSectionLetters = GetSectionNumberToSectionLettersMapping(connection);

                // The letters are translated to the numeric section stored in the table before
                // querying.
                receivedData = GetReceivedDataForSection(connection, sectionLettersToNumber[section], boardNumbers);
            }

            return Bm2ToBm3Converter.ConvertBoardResults(receivedData, sectionNumbersToSectionLetters).ToList();
        }

        /// <summary>
        /// Hands row selection to GetReceivedDataForScoringGroup, which, unlike the other readers,
        /// receives includeComparableResults and the optional board list directly.
        /// </summary>
        public List<TwinnedBoardResult> GetBoardResults(int scoringGroupNumber, bool includeComparableResults, IEnumerable<int> boardNumbers = null)
        {
            var sectionNumbersToSectionLetters = new Dictionary<int, string>();

            var receivedData = new List<ReceivedData>();

            using (var connection = GetConnection())
            {
                sectionNumbersToSectionLetters = GetSectionNumberToSectionLettersMapping(connection);
                receivedData = GetReceivedDataForScoringGroup(connection, scoringGroupNumber, includeComparableResults, boardNumbers);
            }

            return Bm2ToBm3Converter.ConvertBoardResults(receivedData, sectionNumbersToSectionLetters).ToList();
        }

        /// <summary>
        /// Loads a fresh section mapping from the connection and delegates. Calls that pass a
        /// SectionEntityMapping bind to the internal overload instead.
        /// </summary>
        protected List<ReceivedData> GetOrderedReceivedData(DbConnection connection, 
            bool includeDeleted = true, DateTime? startingFrom = null, bool orderDescending = false, bool newOnly = false, int? sectionId = null)
        {
            var sectionMapping = GetSectionEntityMapping(connection, false);
            return GetOrderedReceivedData(connection, includeDeleted, sectionMapping, startingFrom, orderDescending, newOnly, sectionId);
        }

        /// <summary>
        /// Core reader. It builds the query from optional filters and groups rows by section,
        /// table, round and board. Only the highest-ID row of each group survives, and erased
        /// survivors are dropped unless includeDeleted is set. Comparable results are added when
        /// any mapped section uses teams scoring.
        /// </summary>
        internal List<ReceivedData> GetOrderedReceivedData(DbConnection connection,
            bool includeDeleted,
            SectionEntityMapping sectionMapping,
            DateTime? startingFrom = null,
            bool orderDescending = false,
            bool newOnly = false,
            int? sectionId = null)
        {
            var query = ReceivedData.SelectAllQuery;

            // Tracks whether a Where clause exists, so each later filter is joined with And
            // instead. Example: startingFrom set, newOnly true and sectionId 2 give "Where
            // TimeLog>#...# And ExternalUpdate=true And [Section]=2 Order By DateLog,TimeLog ".
            var haveWhere = false;

            if (startingFrom.HasValue)
            {
                // The #-delimited literal is the Access SQL date form; the "G" format follows the
                // current culture.
                query += $"Where TimeLog>#{startingFrom.Value.ToString("G")}# ";
                haveWhere = true;
            }

            if (newOnly)
            {
                query += (haveWhere ? "And" : "Where") + " ExternalUpdate=true ";
                haveWhere = true;
            }

            if(sectionId.HasValue)
            {
                query += $"{(haveWhere ? "And" : "Where")} [Section]={sectionId.Value} ";
            }

            query += $"Order By DateLog,TimeLog ";

            if (orderDescending)
                query += " Desc";

            // GroupBy keeps groups in the order their keys first appear, so the output follows the
            // DateLog/TimeLog position of each board's first row.
            var resultData = ExecuteQuery<ReceivedData>(connection, query)
                .GroupBy(br => new {br.Section, br.Table, br.Round, br.Board});

            var deduplicatedData = new List<ReceivedData>();

            foreach (var boardResults in resultData)
            {
                // The largest ID wins, whatever its DateLog or TimeLog. Example: rows with IDs 10
                // and 14 for section 1, table 3, round 2, board 5 leave only ID 14.
                var boardResult = boardResults.OrderByDescending(gb => gb.ID).First();

                // The Erased test applies to the survivor only. If ID 14 is erased and
                // includeDeleted is false, that board drops out entirely, even though ID 10 was
                // not erased.
                if(includeDeleted || !boardResult.Erased)
                    deduplicatedData.Add(boardResult);
            }

            // Runs only when the mapping has at least one section with the Teams scoring type.
            // AddComparableResults receives the deduplicated list, not the raw rows.
            if(sectionMapping.GetMappingsForScoringType(Section.BwsScoringTypes.Teams).Any())
            {
                AddComparableResults(connection, deduplicatedData);
            }

            return deduplicatedData;
        }

        /// <summary>
        /// Returns rows as queried, with no deduplication, Erased filter or ordering. Example:
        /// section 2 with boards {1, 4} appends "Where [Section]=2 And Board In (1,4) ". A null
        /// boardNumbers returns every row of the section.
        /// </summary>
        protected List<ReceivedData> GetReceivedDataForSection(DbConnection connection, int section, IEnumerable<int> boardNumbers = null)
        {
            var query = ReceivedData.SelectAllQuery;

            query += $"Where [Section]={section} ";

            if (boardNumbers != null)
                query += $"And Board In ({string.Join(",", 
                        boardNumbers.Select(b => b.ToString()))}) ";

            return ExecuteQuery<ReceivedData>(connection, query);
        }
    }
}
