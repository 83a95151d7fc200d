/*
 * Writes event-queue changes from the scoring side into a BWS database through Dapper, over a
 * connection opened per call with GetConnection. Most operations first build a
 * section-letter-to-section-number mapping from that connection. They then either run SQL directly
 * or hand the item to a per-type handler object. Player writes are followed by a participation
 * lookup, so callers learn every seat that shares the affected player identity.
 * HandleEventQueueItem dispatches on the item type and saves hand records after its connection is
 * disposed. It also recomputes checksums when a board result changed or a checksum repair is
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using System.Data.Common;
using System.Data.OleDb;
using BellaLin.Bridgemate3.DapperBwsProvider.Access;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    /// <summary>
    /// Sets the SuspiciousContract flag on the matching ReceivedData row for each board result, and
    /// reports the summed row count as updated records. Rows whose flag is already 2 are never
    /// touched, because of the final filter.
    /// </summary>
    public SaveRecordsResult UpdateSuspiciousContracts(IEnumerable<BoardResultModel> boardResults)
    {
        // Starts empty so the local query builder can capture it. It is replaced with the real
        // mapping before the first query is built.
        var mapping = new Dictionary<string, int>();

        string GetQuery(BoardResultModel boardResult)
        {
            var sectionNumber = mapping.SafeGet(boardResult.SectionLetterId);
            // HasSuspiciousResult takes precedence: a result with both flags true gets 1. Only
            // allayed gives 2, and neither gives 0.
            var suspicionDecision = boardResult.HasSuspiciousResult ? 1 : boardResult.HasSuspicionBeenAllayed ? 2 : 0;
            // Values are interpolated into the statement text, so every board produces its own SQL
            // string with no parameters.
            return
            $"Update {ReceivedData.TableName} " +
            $"Set {nameof(ReceivedData.SuspiciousContract)}={suspicionDecision} " +
            $"Where [{nameof(ReceivedData.Section)}]={sectionNumber} " +
            $"And [{nameof(ReceivedData.Table)}]={boardResult.TableNumberId} " +
            $"And {nameof(ReceivedData.Round)}={boardResult.RoundId} " +
            $"And {nameof(ReceivedData.Board)}={boardResult.BoardId} " +
            $"And {nameof(ReceivedData.SuspiciousContract)}<>2";
        }

        // An exception part way through the loop logs and returns Success=false. Statements
        // already executed stay applied, since no transaction wraps the loop.
        try
        {
            using (var connection = GetConnection())
            {
                mapping = GetSectionLettersToSectionNumberMapping(connection);
                var rowsAffected = 0;

                // One UPDATE runs per board result. If two rows match one board, both count, so
                // rowsAffected can exceed the number of inputs.
                foreach (var boardResult in boardResults)
                {
                    var query = GetQuery(boardResult);
                    rowsAffected += connection.Execute(query);
                }

                // This method only updates, so the inserted count is fixed at 0.
                return new SaveRecordsResult
                {
                    Success = true,
                    NumberOfInsertedRecords = 0,
                    NumberOfUpdatedRecords = rowsAffected
                };
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return new SaveRecordsResult { Success = false };
        }
    }

    /// <summary>
    /// Returns the rows holding the lowest and highest ID. An empty table yields an empty list, and
    /// a null connection or any exception also yields an empty list after logging. The query has no
    /// ORDER BY, so the order of the two rows is whatever the database returns.
    /// </summary>
    public static List<ReceivedData> GetFirstAndLastResult(DbConnection connection)
    {
        try
        {
            if (connection == null)
            {
                CompositeErrorLogger.Error("No connection could be established.");
                return new List<ReceivedData>();
            }

            // The $$ raw string keeps single braces literal and interpolates only the doubled
            // ones.
            var query = $$"""
                                  {{ReceivedData.SelectAllQuery}} 
                                              Where {{nameof(ReceivedData.ID)}} =  (Select MIN({{nameof(ReceivedData.ID)}} ) FROM  {{ReceivedData.TableName}} ) 
                                              OR {{nameof(ReceivedData.ID)}}  = (SELECT Max({{nameof(ReceivedData.ID)}} ) FROM  {{ReceivedData.TableName}})
                                  """;

            var result = ExecuteQuery<ReceivedData>(connection, query);

            if (result.Count() == 1)
            {
                // with a single record the first and last result are the same, so return it twice.
                result.Add(result[0]);
            }

            return result.ToList();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }

        return new List<ReceivedData>();
    }

    /// <summary>
    /// Writes a player number with update signalling on. On success, it returns the participations
    /// linked to that player, read on the same connection after the handler ran. A non-success code
    /// is returned as a failure with no participations.
    /// </summary>
    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerNumberEventQueueItem item)
    {
        using (var connection = GetConnection())
        {
            const bool signalUpdate = true;
            var setPlayerEventQueueItemHandler =
                new SetPlayerNumberEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection));
            var communicationResult = setPlayerEventQueueItemHandler.HandleEventQueuItem(item, connection, signalUpdate);
            if (communicationResult != CommunicationResult.Success)
            {
                return PlayerWriteResult.Failure(communicationResult);
            }
            var participations = GetExpandedParticipationsForPlayer(connection, item);
            return PlayerWriteResult.From(communicationResult, participations);
        }
    }

    /// <summary>
    /// When both first and last name are blank, the item is converted to a number-only item and
    /// goes through the player-number handler. Otherwise the full player-data handler writes it.
    /// Both paths then share the same failure and participation steps.
    /// </summary>
    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerDataEventQueueItem item)
    {
        using (var connection = GetConnection())
        {
            const bool signalUpdate = true;
            CommunicationResult communicationResult;
            
            if (item.LastName.IsNullOrWhiteSpace() && item.FirstName.IsNullOrWhiteSpace())
            {
                // Fallback to hack setting
                var playerNumberItem = new SetPlayerNumberEventQueueItem(item);
                    communicationResult = new SetPlayerNumberEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(playerNumberItem, connection, signalUpdate);
            }
            else
            {
                communicationResult = new SetPlayerDataEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item, connection, signalUpdate);
            }
            
            if (communicationResult != CommunicationResult.Success)
            {
                return PlayerWriteResult.Failure(communicationResult);
            }
            var participations = GetExpandedParticipationsForPlayer(connection, item);
            return PlayerWriteResult.From(communicationResult, participations);
        }
    }

    /// <summary>
    /// Clears a seat by writing a single space into Number and Name and resetting the Updated and
    /// Processed flags on the PlayerNumber row for that section, table and direction. The
    /// participations returned are the ones read before the clear.
    /// </summary>
    public PlayerWriteResult RemovePlayerFromSeat(SetPlayerNumberEventQueueItem item)
    {
        var logPrefix = $"Bws.{nameof(RemovePlayerFromSeat)}({item})";
        NameLogger.Debug(logPrefix);

        // Round 0 and round 1 both pass. Any later round fails without opening a connection.
        if (item.RoundNumber > 1)
        {
            //May not happen, because the game is reset to the first round
            return PlayerWriteResult.Failure(CommunicationResult.RemovePlayerOnlyInFirstRound);
        }

        try
        {
            using (var connection = GetConnection())
            {
                var sectionMapping = GetSectionLettersToSectionNumberMapping(connection);
                var sectionNumber = sectionMapping.SafeGet(item.SectionLetters);

                // An unmapped section gets the same first-round failure code as a later round.
                if (sectionNumber == 0)
                {
                    // May only happen if BWS not in setup game.
                    return PlayerWriteResult.Failure(CommunicationResult.RemovePlayerOnlyInFirstRound);
                }
                
                // Keeps only participations that have a name or a non-generated number. If none
                // remain, e.g. a seat holding only a generated number and no name, nothing is
                // written and success is returned with an empty list.
                var currentParticipations = GetExpandedParticipationsForPlayer(connection, item).Where(p => !p.CompositeName.IsNullOrWhiteSpace() || !p.HasGeneratedNumber).ToList();
                if (!currentParticipations.Any())
                {
                    return PlayerWriteResult.From(CommunicationResult.Success, []);
                }

                // Section and table are interpolated, and the direction is quoted as a string
                // literal from ConvertToBwsDirection. Number and Name are bound as Dapper
                // parameters.
                var sql =
                    $"Update [{PlayerNumberRecord.TableName}] Set [Number]=@Number, [{nameof(PlayerNumberRecord.Name)}]=@Name, " +
                    $"[{nameof(PlayerNumberRecord.Updated)}]=False, [{nameof(PlayerNumberRecord.Processed)}]=False " +
                    $"Where [{nameof(PlayerNumberRecord.Section)}]={sectionNumber} " +
                    $"And [{nameof(PlayerNumberRecord.Table)}]={item.TableNumber} " +
                    $"And {nameof(PlayerNumberRecord.Direction)}='{ConvertToBwsDirection(item.Position)}'";

                var rowsAffected = connection.Execute(sql, new { Number = " ", Name = " " });
                NameLogger.Debug($"{logPrefix}: {rowsAffected} {PlayerNumberRecord.TableName} row(s) marked as cleared.");
                // Zero affected rows, e.g. no PlayerNumber row exists for that seat, is reported
                // as DatabaseWriteError.
                return rowsAffected > 0
                    ? PlayerWriteResult.From(CommunicationResult.Success, currentParticipations)
                    : PlayerWriteResult.Failure(CommunicationResult.DatabaseWriteError);
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return PlayerWriteResult.Failure(CommunicationResult.DatabaseQueryError);
        }
    }

    /// <summary>
    /// Finds the participations that belong to the player named by the item, within the item's
    /// section. A real (non-generated) player number is matched directly across the section.
    /// Otherwise the seat's current occupant is found and all participations sharing that
    /// occupant's number are returned. Any exception is logged and gives an empty list.
    /// </summary>
    private List<ParticipationModel> GetExpandedParticipationsForPlayer(DbConnection connection, SetPlayerDataBaseEventQueueItem item)
    {
        try
        {
            var participations = GetExpandedParticipationsForSection(connection, item.SectionLetters);
            if (!item.PlayerNumber.IsNullOrWhiteSpace() && !item.HasGeneratedKey)
            {
                // trying to bring in other tables where the same named player is assigned.
                // but only when the key is not generated because otherwise it is a meaningless key.
                var samePlayerNumber = participations.Where(p => p.PlayerNumberId == item.PlayerNumber).ToList();
                // Example: PlayerNumber "123" is seated at tables 2 and 5. Both participations are
                // returned, and the table, round and position of the item are not consulted.
                if (samePlayerNumber.Any())
                {
                    // if we found any participations for the same name, return those and do not look up the seated player
                    return samePlayerNumber;
                }
            }
            // Round numbers below 1 are treated as round 1, e.g. RoundNumber 0 looks up round 1.
            var currentRound = Math.Max(1, item.RoundNumber);
            // The first participation matching table, round and position is taken as the seated
            // player.
            var seatedParticipation = participations.FirstOrDefault(p => p.TableNumberId == item.TableNumber && p.RoundId == currentRound && p.Position == item.Position);
            if (seatedParticipation == null)
            {
                // no participations for this table position
                return new List<ParticipationModel>();
            }
            // for all participations with this player, expand these participations with all tables where the player identity is used. 
            return participations.Where(p => p.PlayerNumberId == seatedParticipation.PlayerNumberId).ToList();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        return new List<ParticipationModel>();
    }

    /// <summary>
    /// Delegates to the HandlePlayerEventQueueItemsOneByOne extension and returns its
    /// request/result pairs.
    /// </summary>
    public List<(SetPlayerDataEventQueueItem request, PlayerWriteResult result)> HandlePlayerEventQueueItems(IReadOnlyList<SetPlayerDataEventQueueItem> items) => this.HandlePlayerEventQueueItemsOneByOne(items);



    /// <summary>
    /// Dispatches one queue item to its handler and returns the handler's result code. A null
    /// connection returns DatabaseConnectionError before any handler runs or any checksum step. The
    /// hand-record and checksum flags are set inside the switch and acted on only after the
    /// connection is disposed.
    /// </summary>
    public CommunicationResult HandleEventQueueItem(EventQueueItem item, bool signalUpdate = true)
    {
        CommunicationResult result;
        var needsHandrecordHandling = false;
        var needsChecksumHandling = false;
        using (var connection = GetConnection())
        {
            if (connection == null)
            {
                return CommunicationResult.DatabaseConnectionError;
            }
            switch (item.Type)
            {
                case EventQueueItemType.Connect:
                    result = new ConnectEventQueueItemHandler(GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as ConnectEventQueueItem, connection);
                    break;
                case EventQueueItemType.Disconnect:
                    result = new DisconnectEventQueueItemHandler(GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as DisconnectEventQueueItem, connection);
                    break;
                case EventQueueItemType.SaveBoardResult:
                    // Only the two board-result cases pass the signalUpdate argument through and
                    // mark checksums for recalculation. The other handlers below are called with
                    // true.
                    result = new SaveBoardResultEventQueuItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as SaveBoardResultEventQueueItem, connection, signalUpdate);
                    needsChecksumHandling = true;
                    break;
                case EventQueueItemType.DeleteBoardResult:
                    result = new DeleteBoardResultEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as DeleteBoardResultEventQueueItem, connection, signalUpdate);
                    needsChecksumHandling = true;
                    break;
                case EventQueueItemType.SetPlayerNumber:
                    result = new SetPlayerNumberEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as SetPlayerNumberEventQueueItem, connection, true);
                    break;
                case EventQueueItemType.SetPlayerName:
                    // This exception is not caught here and leaves the method. The using block
                    // still disposes the connection.
                    throw new NotSupportedException("SetPlayerName event is obsolete");
                case EventQueueItemType.SetPlayerData:
                    // An item typed SetPlayerData but of another class gets the
                    // RemovePlayerOnlyInFirstRound code without any write.
                    if (item is not SetPlayerDataEventQueueItem playerData)
                    {
                        result = CommunicationResult.RemovePlayerOnlyInFirstRound;
                    }
                    else if (playerData.LastName.IsNullOrWhiteSpace() && playerData.FirstName.IsNullOrWhiteSpace())
                    {
                        var playerNumberItem = new SetPlayerNumberEventQueueItem(playerData);
                            result = new SetPlayerNumberEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(playerNumberItem, connection, true);
                    }
                    else
                    {
                        result = new SetPlayerDataEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(playerData, connection, true);
                    }
                    break;
                case EventQueueItemType.SetHandRecordBoard:
                    needsHandrecordHandling = true;
                    // This placeholder is always overwritten by the hand-record save after the
                    // using block.
                    result = default;
                    break;
                case EventQueueItemType.DeleteHandrecord:
                    result = new DeleteHandrecordEventQueueItemHandler(GetSectionLettersToSectionNumberMapping(connection), this).HandleEventQueuItem(item as DeleteHandRecordBoardEventQueueItem, connection, true);
                    break;
                case EventQueueItemType.SwapPlayer:
                    result = new SwapPlayerEventQueueItemHandler(this, GetSectionLettersToSectionNumberMapping(connection)).HandleEventQueuItem(item as SwapPlayersEventQueueItem, connection, true);
                    break;
                default:
                    // Unrecognised types write nothing. Checksums can still be recomputed below if
                    // a repair is pending.
                    result = CommunicationResult.UnknownEventQueueItemType;
                    break;
            }
        }

        if (needsHandrecordHandling)
        {
            result = HandleHandrecordEventQueueItem(item as SetHandRecordBoardEventQueueItem);
        }
        // Because of the short-circuit, TryRepairChecksumWrite is only called when no board result
        // changed. SetCheckSums runs whether or not the handler succeeded.
        if (needsChecksumHandling || this.TryRepairChecksumWrite())
        {
            SetCheckSums();
        }

        return result;

        // Saves the single hand record by wrapping it and its section letters into one-element
        // lists for AddOrUpdateHandrecords. It returns Success or DatabaseWriteError.
        CommunicationResult HandleHandrecordEventQueueItem(SetHandRecordBoardEventQueueItem eqItem)
        {
            // If the item is not a SetHandRecordBoardEventQueueItem, eqItem is null and the first
            // access throws inside this try. That case ends as a logged DatabaseWriteError.
            try
            {
                var handrecords = new List<BridgeHandrecord>();
                var sectionLetterIds = new List<string>();

                // Copies the queue item's board number onto its hand record before saving,
                // changing the record object the item holds.
                eqItem.HandRecord.BoardNumber = eqItem.BoardNumber;

                sectionLetterIds.Add(item.SectionLetters);
                handrecords.Add(eqItem.HandRecord);

                var saveResult = AddOrUpdateHandrecords(sectionLetterIds, handrecords, item.Source);

                return saveResult.Success ? CommunicationResult.Success : CommunicationResult.DatabaseWriteError;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }

            return CommunicationResult.DatabaseWriteError;
        }
    }
}
