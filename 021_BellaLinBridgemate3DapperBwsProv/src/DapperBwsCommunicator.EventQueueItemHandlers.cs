/*
 * Nested handler classes of DapperBwsCommunicator apply queued events to the scoring database over
 * a DbConnection supplied by the caller, and each one reports the outcome as a
 * CommunicationResult. A board-result deletion does not remove rows; it appends an erased copy of
 * a matching ReceivedData row. Player data and player number events become one-element
 * ParticipationModel batches for AddOrUpdateParticipations, swap events find a participation and
 * call SwapPlayers, and hand record deletion removes HandRecord rows by section and board. Connect
 * and disconnect handlers share UpdateStatus, which writes status 1 or 0 to the Tables row found
 * through the inverse section mapping.
 */
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.DAOCommunicator;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Logging;
using Environment = System.Environment;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : Infrastructure.Interfaces.IBwsReader, Infrastructure.Interfaces.IBwsWriter, ITableManagement, IManageLocalEvents, Infrastructure.Interfaces.IEventManagement
    {
       
        public partial class DeleteBoardResultEventQueueItemHandler : BoardResultBaseEventQueueItemHandler<DeleteBoardResultEventQueueItem>
        {
            /// <summary>
            /// Records a deletion by inserting a new ReceivedData row marked erased, copied from a
            /// row for the same section, table, round and board. The inner catch blocks log and
            /// rethrow, so a failed select or insert reaches the outer catch and becomes
            /// GeneralError, while a missing source row gives BwsFailedToSave. signalUpdate is not
            /// read.
            /// </summary>
            public override CommunicationResult HandleEventQueuItem(DeleteBoardResultEventQueueItem item, DbConnection connection, bool signalUpdate = true)
            {
                
                try
                {
                    var matchingRows = new List<ReceivedData>();
                    // Section letters are turned into a numeric section id before the query is
                    // built, so the lookup is by id and not by letters.
                    var query = ReceivedData.SelectForBoardResultQuery(GetSectionId(item.SectionLetters), item.TableNumber, item.RoundNumber, item.BoardNumber);
                    try
                    {
                        matchingRows = ExecuteQuery<ReceivedData>(connection, query);
                    }
                    catch (Exception e)
                    {
                        CompositeErrorLogger.Error(e);
                        ErrorLogger.Error("Unable to select from receivedDataRecordsToFind");
                        throw;
                    }

                    // Takes the last row in the order the query returned them; an empty result
                    // gives null, which is handled just below.
                    var sourceData = matchingRows.LastOrDefault();
                    if (sourceData == null)
                    {
                        var logText = $"No record found in ReceivedData Section : {item.SectionLetters}, Table: {item.TableNumber}, Round: {item.RoundNumber}, Board: {item.BoardNumber}";
                        CompositeErrorLogger.Error(logText);
                        return CommunicationResult.BwsFailedToSave;
                    }

                    // The copy gets a fresh date and time, the erased flag, an explanatory remark
                    // and Processed set to false. Its ID is reset to 0 rather than keeping the
                    // source row's ID.
                    var erasedCopy = sourceData.Clone();
                    erasedCopy.SetDateAndTime();
                    erasedCopy.Erased = true;
                    erasedCopy.Remarks = "Result erased";
                    erasedCopy.Processed = false;
                    erasedCopy.ID = 0;
                    var insertQuery = ReceivedData.InsertQuery();
                   
                    try
                    {

                        // Dapper binds the insert parameters from the copy's PersistableObject,
                        // not from the ReceivedData instance itself.
                        connection.Execute(insertQuery, erasedCopy.PersistableObject);
                    }
                    catch (Exception e)
                    {
                        CompositeErrorLogger.Error(e);
                        ErrorLogger.Error("Error in saving deleted boardresult " + sourceData.ToString());
                        throw;
                    }
                    
                    // The trace text is built from the erased copy together with a newly created
                    // BridgeContract.
                    DebugLogger.Trace(erasedCopy.LogFileText(item.SectionLetters,new BridgeContract()));
                    return CommunicationResult.Success;
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                    return CommunicationResult.GeneralError;
                }
            }
        }
        public class SetPlayerDataEventQueueItemHandler : EventQueuItemHandler<SetPlayerDataEventQueueItem>
        {
          public SetPlayerDataEventQueueItemHandler(DapperBwsCommunicator dapperBwsCommunicator,Dictionary<string,int> inverseSectionMapping) : base(dapperBwsCommunicator,inverseSectionMapping)
          {
            
          }

          /// <summary>
          /// Wraps the item in a single ParticipationModel and passes it as a one-element array, so
          /// the shared batch method handles the add-or-update choice. Any exception, including one
          /// from the model constructor, is logged and returned as BwsFailedToSave.
          /// </summary>
          public override CommunicationResult HandleEventQueuItem(SetPlayerDataEventQueueItem item, DbConnection connection, bool signalUpdate = true)
          {
              try
              {
                  var record = new ParticipationModel(item);
                  var result = _dapperBwsCommunicator.AddOrUpdateParticipations(connection, new[] { record });
                  return result.GetCommunicationResult();
              }
              catch (Exception e)
              {
                  CompositeErrorLogger.Error(e);
                  return CommunicationResult.BwsFailedToSave;
              }
          }
        }

        public class SetPlayerNumberEventQueueItemHandler : EventQueuItemHandler<SetPlayerNumberEventQueueItem>
        {
            public SetPlayerNumberEventQueueItemHandler(DapperBwsCommunicator dapperBwsCommunicator,Dictionary<string,int> inverseSectionMapping) : base(dapperBwsCommunicator,inverseSectionMapping)
            {         
            }

            public override CommunicationResult HandleEventQueuItem(SetPlayerNumberEventQueueItem item, DbConnection connection, bool signalUpdate = true)
            {
                try
                {
                    
                    // When external player data is enabled, the player is copied in first, using
                    // the player number converted with ToInteger. The participation is only
                    // written after that copy.
                    if(_dapperBwsCommunicator._useExternalPlayerData())
                    {
                        _dapperBwsCommunicator.CopyExternalPlayer(item.PlayerNumber.ToInteger());
                    }
                    var record = new ParticipationModel(item);
                    var result = _dapperBwsCommunicator.AddOrUpdateParticipations(connection, new[] { record });
                    return result.GetCommunicationResult();
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                    return CommunicationResult.BwsFailedToSave;
                }
            }
        }

        public class SetHandrecordEventQueueItemHandler : EventQueuItemHandler<SetHandRecordBoardEventQueueItem>
        {
            public SetHandrecordEventQueueItemHandler(Dictionary<string, int> inverseSectionMapping, DapperBwsCommunicator dapperBwsCommunicator) : base(dapperBwsCommunicator,inverseSectionMapping)
            {
            }

            /// <summary>
            /// Does nothing with the connection and always reports Unkonwn for hand record set
            /// events.
            /// </summary>
            public override CommunicationResult HandleEventQueuItem(SetHandRecordBoardEventQueueItem item, DbConnection connection, bool signalUpdate = true)
            {
                return CommunicationResult.Unkonwn;
            }
        }

        public class SwapPlayerEventQueueItemHandler : EventQueuItemHandler<SwapPlayersEventQueueItem>
        {
            public SwapPlayerEventQueueItemHandler(DapperBwsCommunicator dapperBwsCommunicator,Dictionary<string, int> inverseSectionMapping) : base(dapperBwsCommunicator,inverseSectionMapping)
            {
            }

            /// <summary>
            /// There is no try/catch here, so exceptions from the lookup or the swap reach the
            /// caller instead of being turned into a CommunicationResult.
            /// </summary>
            public override CommunicationResult HandleEventQueuItem(SwapPlayersEventQueueItem item, DbConnection connection, bool signalUpdate = true)
           
            {
                var winnerType = _dapperBwsCommunicator.GetWinnersForSection(connection,item.SectionLetters);
                // The search key uses the item's section letters, table and round. A ScoringSide
                // of NorthSouth maps to the NorthSouth direction and any other value maps to
                // EastWest.
                var toFind = new ParticipationModel
                {
                    SectionLetterId = item.SectionLetters,
                    TableNumberId = item.TableNumber,
                    RoundId = item.RoundNumber,
                    Position =
                        item.ScoringSide == B3I_ScoringSide.NorthSouth
                            ? B3I_Direction.NorthSouth
                            : B3I_Direction.EastWest
                };
                var sectionId = GetSectionId(item.SectionLetters);
                // If no participation is found, the handler stops with BwsFailedToSave. Otherwise
                // the swap uses the table, round and scoring side of the found participation
                // rather than those on the item, along with the winners type read for the section.
                var participation = _dapperBwsCommunicator.FindParticipationForRoundOne(connection,toFind,sectionId,winnerType);
                if (participation == null) return CommunicationResult.BwsFailedToSave;
                if(!_dapperBwsCommunicator.SwapPlayers(connection,sectionId,participation.TableNumberId, participation.RoundId, participation.ScoringSide, winnerType)) return CommunicationResult.BwsFailedToSave;
                return CommunicationResult.Success;
            }
        }
        public class DeleteHandrecordEventQueueItemHandler : EventQueuItemHandler<DeleteHandRecordBoardEventQueueItem>
        {
            public DeleteHandrecordEventQueueItemHandler(Dictionary<string, int> inverseSectionMapping, DapperBwsCommunicator dapperBwsCommunicator) : base(dapperBwsCommunicator,inverseSectionMapping)
            {
            }

            public override CommunicationResult HandleEventQueuItem(DeleteHandRecordBoardEventQueueItem item, DbConnection connection, bool signalUpdate = true)
            {
                try
                {
                    // Convert.ToInt16 throws OverflowException for an id outside the short range.
                    // That exception is raised before the inner try, so the outer catch returns
                    // BwsFailedToSave.
                    var sectionId = Convert.ToInt16(GetSectionId(item.SectionLetters));
                    // Section id and board number are written straight into the SQL text; both are
                    // numeric at this point.
                    var query = $"Delete From HandRecord where [Section] = {sectionId} And Board = {item.BoardNumber}";

                    try
                    {
                        var deletedRows = connection.Execute(query);
                        // Deleting zero rows is only logged as a warning to both loggers, and the
                        // handler still goes on to return Success.
                        if (deletedRows == 0)
                        {
                            DebugLogger.Warn($"Handrecord not found. Section {item.SectionLetters}, Board {item.BoardNumber}");
                            ErrorLogger.Warn($"Handrecord not found. Section {item.SectionLetters}, Board {item.BoardNumber}");
                        }
                    }
                    catch (Exception e)
                    {
                        DebugLogger.Error(e);
                        ErrorLogger.Error(e);
                        ErrorLogger.Error($"Error in deleting handrecord {item.SectionLetters} {item.BoardNumber}");
                        // A failed delete returns BwsFailedToSave directly from the inner catch,
                        // so no trace line is written for it.
                        return CommunicationResult.BwsFailedToSave;
                    }
                   
                    // A Handrecord with only Board set is built solely to produce the trace text
                    // for the deletion, with the flag passed as true.
                    var deletedHandrecord = new Handrecord();
                    deletedHandrecord.Board = item.BoardNumber;
                    DebugLogger.Trace(deletedHandrecord.LogFileText(item.SectionLetters,true));
                    
                    
    
                    return CommunicationResult.Success;
                }
                catch (Exception e)
                {
                    DebugLogger.Error(e);
                    ErrorLogger.Error(e);
                    return CommunicationResult.BwsFailedToSave;
                }
            }
        }
        /// <summary>
        /// Base for the connection status handlers, which do not take the communicator or a
        /// signalUpdate flag. It holds only the section-letter-to-id mapping that UpdateStatus
        /// needs.
        /// </summary>
        public abstract class ConnectDisconnectEventQueueItemHandler<TEventQueueItem>
        {
            protected readonly Dictionary<string, int> _inverseSectionMapping;

            public abstract CommunicationResult HandleEventQueuItem(TEventQueueItem item, DbConnection connection);

            public ConnectDisconnectEventQueueItemHandler(Dictionary<string,int> inverseSecionMapping)
            {
                _inverseSectionMapping = inverseSecionMapping;
            }
            /// <summary>
            /// Looks up the section id in the mapping and sets Status on the matching Tables row.
            /// Letters missing from the mapping throw KeyNotFoundException, and that and any
            /// database error are caught here and returned as BwsFailedToSave. The count of updated
            /// rows is not checked, so a table with no row still yields Success.
            /// </summary>
            public CommunicationResult UpdateStatus(EventQueueItem item, short newStatus,DbConnection connection)
            {
                try
                {
                    var sectionId = Convert.ToInt16(_inverseSectionMapping[item.SectionLetters]);
                    // The status and ids are interpolated into the SQL text; the section id was
                    // narrowed to short above, so an out-of-range id fails before the update runs.
                    var query = $"Update Tables Set Status = {newStatus.ToString()}  Where Section = {sectionId} And Table = {item.TableNumber}";
                    connection.Execute(query);
                    DebugLogger.Trace(GetLogText(item,newStatus));
                    return CommunicationResult.Success;
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                    return CommunicationResult.BwsFailedToSave;
                }
            }

            private string GetLogText(EventQueueItem item, short newStatus)
            {
                return Bridgemate3Support.GetConnectionLogText(item, newStatus);
            }
        }
        public class DisconnectEventQueueItemHandler : ConnectDisconnectEventQueueItemHandler<DisconnectEventQueueItem>
        {
            public DisconnectEventQueueItemHandler(Dictionary<string,int> inverseSecionMapping) : base(inverseSecionMapping)
            {
            }

            public override CommunicationResult HandleEventQueuItem(DisconnectEventQueueItem item, DbConnection connection)
            {
                try
                {
                    // A disconnect writes status 0. UpdateStatus already catches its own errors,
                    // so this catch only sees exceptions thrown outside it.
                    return UpdateStatus(item, 0,connection);
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                    return CommunicationResult.GeneralError;
                }

              
            }
        }

        public class ConnectEventQueueItemHandler : ConnectDisconnectEventQueueItemHandler<ConnectEventQueueItem>
        {
            public ConnectEventQueueItemHandler(Dictionary<string,int> inverseSecionMapping) : base(inverseSecionMapping)
            {
            }

            public override CommunicationResult HandleEventQueuItem(ConnectEventQueueItem item, DbConnection connection)
            {
                try
                {
                    // A connect writes status 1 through the same UpdateStatus path as disconnect,
                    // differing only in the value.
                    return UpdateStatus(item, 1, connection);
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                    return CommunicationResult.GeneralError;
                }
            }
        }
    }
}
