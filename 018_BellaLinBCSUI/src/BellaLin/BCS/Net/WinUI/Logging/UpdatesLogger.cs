/*
 * Turns per-server update results into log entries and keeps each connected server's error flag
 * current. Each public override takes a batch of ServerUpdatedResult values and walks their
 * sections and tables to build messages. The server list passed to the constructor is the shared
 * state: table updates look up the matching server and set HasError when any table fails, while a
 * non-failed name update clears it again. The flag therefore reflects whichever of these methods
 * last touched that server. AddLogs is the common path for the table update kinds, and GetServer
 * matches a result to a server by its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BM3Infrastructure.Enums;

using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.WinUI.Logging
{
    internal class UpdatesLogger : UpdatesLoggerBase
    {
        #region Fields

        /// <summary>
        /// Receives every message; each call passes a source, derived from the result's server type
        /// except in LogNameUpdates, and a category.
        /// </summary>
        private readonly ILoggingService<B3I_Source, LogCategory> Logger;
        private readonly List<IBridgemateServer> Servers;

        #endregion

        #region Constructors

        public UpdatesLogger(ILoggingService<B3I_Source, LogCategory> logger, IEnumerable<IBridgemateServer> servers)
        {
            this.Logger = logger;
            // Copied into a list once, so servers that the caller's sequence would yield after
            // construction are never matched by GetServer.
            this.Servers = servers.ToList();
        }

        #endregion

        #region Public Methods

        public override void LogTableDomainUpdates(List<ServerUpdatedResult> updateTableDomainResults)
        {
            // An empty batch produces no log entries and changes no server's error flag.
            if (!updateTableDomainResults.Any())
            {
                return;
            }

            foreach (ServerUpdatedResult updateResult in updateTableDomainResults)
            {
                var source = updateResult.ServerType.ToSource();
                // A missing server is logged as an error but processing continues; AddLogs then
                // still logs each table and only skips touching HasError.
                var server = this.GetServer(updateResult.ServerType);
                if (server is null)
                {
                    this.Logger.Error(source, LogCategory.Draw, $"For server {updateResult.ServerType} there are movement updates but no such server is connected.");
                }

                // Each call picks one subset of sections and the per-table flag that says how that
                // table fared, so a single table can be logged up to four times, once per update
                // kind.
                AddLogs(updateResult, server, source, () => updateResult.MovementUpdatedTables(), t => t.HasUpdatedRounds, "Movements update");
                AddLogs(updateResult, server, source, () => updateResult.SettingsUpdatedTables(), t => t.HasSettingsUpdate, "Settings update");
                AddLogs(updateResult, server, source, () => updateResult.ResettedTables(), t => t.WasReset, "Reset");
                AddLogs(updateResult, server, source, () => updateResult.RemovedTables(), t => t.WasDeleted, "Delete");
            }
        }

        public override void LogNameUpdates(IEnumerable<ServerUpdatedResult> nameUpdateResults)
        {
            foreach (ServerUpdatedResult nameResult in nameUpdateResults)
            {
                IBridgemateServer? server = this.GetServer(nameResult.ServerType);
                // Only Failure and CommunicationFailed count as errors here; any other result
                // code, including ones not shown, clears the server's error flag.
                if (nameResult.ResultCode == ResultCode.Failure || nameResult.ResultCode == ResultCode.CommunicationFailed)
                {
                    this.Logger.Error(nameResult.ServerType.ToSource(), LogCategory.Local, $"Updated names produced error for server {nameResult.ServerType}.");
                }
                else
                {
                    if (server != null)
                    {
                        server.HasError = false;
                    }
                }

                // Sections are logged in order of their letters, one Info entry per section.
                foreach (var section in nameResult.UpdatedSections.OrderBy(s => s.SectionLetters))
                {
                    // Fewer than two updated rounds, including none, reads as singular: one round
                    // gives "round", two give "rounds".
                    Func<TableInfo, string> roundDescriptor = t => t.UpdatedRounds.Count < 2 ? "round" : "rounds";
                    var tableDescriptors = section.Tables.OrderBy(t => t.TableNumber).Select(t => $"{section.SectionLetters}{t.TableNumber} {roundDescriptor(t)}:{string.Join(", ", t.UpdatedRounds)})");
                    // Count() enumerates the lazy tableDescriptors query, and string.Join
                    // enumerates it again, so the descriptions are built twice.
                    Func<IEnumerable<string>, string> tableDescriptor = i => i.Count() < 2 ? "table" : "tables";
                    this.Logger.Info(B3I_Source.Server, LogCategory.Keyboard, $"{nameResult.ServerType} updated participations for {tableDescriptor(tableDescriptors)} {string.Join(", ", tableDescriptors)}");
                }
            }
        }

        public override void LogHandrecordUpdates(IEnumerable<ServerUpdatedResult> handRecordUpdateResults)
        {
            foreach (ServerUpdatedResult updateResult in handRecordUpdateResults)
            {
                // The singular or plural choice counts every updated section, while the joined
                // list keeps only sections with HasUpdatedHandrecords; with one section updated
                // the word is "section".
                var sectionDescriptor = updateResult.UpdatedSections.Count == 1 ? "section" : "sections";
                string sections = string.Join(",", updateResult.UpdatedSections.Where(s => s.HasUpdatedHandrecords).Select(s => s.SectionLetters));
                // Success decides between one Info entry and one Error entry per result, and both
                // list the same sections.
                if (updateResult.Success)
                {
                    var message = $"New handrecords for {sectionDescriptor} {sections}.";
                    this.Logger.Info(updateResult.ServerType.ToSource(), LogCategory.Deal, message);
                }
                else
                {
                    var message = "Update of new handrecords failed for " + sections + ".";
                    this.Logger.Error(updateResult.ServerType.ToSource(), LogCategory.Deal, message);
                }
            }
        }

        public override void LogExternalBoardResults(IEnumerable<ServerUpdatedResult> externalUpdateResults)
        {
            foreach (var updateResult in externalUpdateResults)
            {
                if (updateResult.Success)
                {
                    // Only sections that report updated board results are logged, one message per
                    // section listing each table with its boards in brackets, such as "3 (1, 2)".
                    foreach (var section in updateResult.UpdatedSections.Where(s => s.HasUpdatedBoardResults))
                    {
                        string message = $"Boardresults from scoring program for section {section.SectionLetters}.{Environment.NewLine}   tables:";
                        var tableMessages = new List<string>();
                        foreach (var table in section.Tables)
                        {
                            string boards = string.Join(", ", table.UpdatedBoardResults);
                            tableMessages.Add($"{table.TableNumber} ({boards})");
                        }

                        message += string.Join(", ", tableMessages);
                        this.Logger.Info(updateResult.ServerType.ToSource(), LogCategory.Network, message);
                    }
                }
                else
                {
                    // On failure every updated section is named, whether or not it had board
                    // results.
                    var failureMessage = "Update of new boardresults failed for " + string.Join(", ", updateResult.UpdatedSections.Select(s => s.SectionLetters)) + ".";
                    this.Logger.Error(updateResult.ServerType.ToSource(), LogCategory.Deal, failureMessage);
                }
            }
        }

        /// <summary>
        /// Call status updates are accepted and produce no log entries.
        /// </summary>
        public override void LogExternalTdCallStatusUpdates(IEnumerable<ServerUpdatedResult> externalUpdateResults)
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shared worker for the four table update kinds. getSections picks which sections to walk
        /// and getUpdateResult reads the relevant outcome for each table. Failed logs an error and
        /// sets HasError on the server. SuccessfullyUpdated logs deleted and new rounds when there
        /// are any. Added logs the round and board counts. Any other outcome writes nothing.
        /// </summary>
        private void AddLogs(ServerUpdatedResult updateResult, IBridgemateServer? server, B3I_Source source, Func<IEnumerable<SectionInfo>> getSections, Func<TableInfo, TableInfo.TableUpdateResult> getUpdateResult, string updateDescription)
        {
            foreach (var section in getSections())
            {
                foreach (var table in section.Tables)
                {
                    string tableDescriptor = $" table {section.SectionLetters}{table.TableNumber}";
                    var tableResult = getUpdateResult(table);
                    if (tableResult == TableInfo.TableUpdateResult.Failed)
                    {
                        this.Logger.Error(source, LogCategory.System, updateDescription + " " + tableDescriptor + " produced an error.");
                        if (server != null)
                        {
                            // The flag is only ever raised here; clearing it is left to
                            // LogNameUpdates.
                            server.HasError = true;
                        }
                    }
                    else if (tableResult == TableInfo.TableUpdateResult.SuccessfullyUpdated)
                    {
                        string deleteResult = "";
                        // The round lists are optional parts of the message and are appended,
                        // tab-separated, only when the table has rounds of that kind.
                        if (table.DeletedRounds.Any())
                        {
                            // One deleted round reads as "round", more as "rounds".
                            string descriptor = table.DeletedRounds.Count == 1 ? "round" : "rounds";
                            deleteResult = "deleted " + descriptor + ": " + table.DeletedRounds.ConstructRangeDescription(false);
                        }

                        var newRounds = "";
                        if (table.UpdatedRounds.Any())
                        {
                            string descriptor = table.UpdatedRounds.Count == 1 ? "round" : "rounds";
                            newRounds = "new movement for " + descriptor + ": " + table.UpdatedRounds.ConstructRangeDescription(false);
                        }

                        string message = updateDescription + " " + tableDescriptor + " successful.";
                        if (!deleteResult.IsNullOrWhiteSpace())
                        {
                            message = message + "\t" + deleteResult;
                        }

                        if (!newRounds.IsNullOrWhiteSpace())
                        {
                            message = message + "\t   " + newRounds;
                        }

                        this.Logger.Info(source, LogCategory.Draw, message);
                    }
                    else if (tableResult == TableInfo.TableUpdateResult.Added)
                    {
                        // The counts drive plural wording, so one round and four boards give "1
                        // round, 4 boards".
                        var roundsDescriptor = table.NumberOfRounds == 1 ? "round" : "rounds";
                        var boardsDescriptor = table.NumberOfBoards == 1 ? "board" : "boards";
                        var message = $"Table {section.SectionLetters}{table.TableNumber} added for {updateResult.ServerType} ({table.NumberOfRounds} {roundsDescriptor}, {table.NumberOfBoards} {boardsDescriptor})";
                        this.Logger.Info(source, LogCategory.Draw, message);
                    }
                }
            }
        }

        private IBridgemateServer? GetServer(ServerInfo.BridgemateServerType serverType)
        {
            // SingleOrDefault returns null when no server has this type and throws if two or more
            // do, so server types must be unique in the list.
            return this.Servers.SingleOrDefault(s => s.ServerType == serverType);
        }

        #endregion
    }
}
