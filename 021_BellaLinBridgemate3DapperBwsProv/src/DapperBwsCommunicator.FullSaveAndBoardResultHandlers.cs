/*
 * Writes to the Bridgemate scoring database through Dapper on OleDb connections. It switches the
 * offline flag of tables, registers or unregisters a local section for hybrid play, and bulk-saves
 * a whole Bridgemate2BwsModel into a database file. It also defines the handler hierarchy that
 * applies queued board-result events. Section letters are turned into numeric section ids through
 * a letters-to-id mapping before any table or result row is touched. SaveFullSessions inserts
 * parents before children (sessions, sections, tables, round data, player names, player numbers,
 * received results, hand records, hand evaluations) and stops at the first stage that throws.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using Dapper;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using System.Data;
using System.Data.Common;

using BellaLin.Framework.Net5.Extensions;
using System.Data.Common;
using System.Data;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{         

	/// <summary>
	/// Both interface entry points delegate to SetBridgemateConnectionMode and differ only in the
	/// flag they pass.
	/// </summary>
	async Task<ResultCode> ITableManagement.SetBridgemateToOffline(string section, Int32 tableNumber)
	{
		return await SetBridgemateConnectionMode(section, tableNumber, true);
	}

	async Task<ResultCode> ITableManagement.ResetBridgemateConnectionMode(string section, Int32 tableNumber)
	{
		return await SetBridgemateConnectionMode(section, tableNumber, false);
	}

	/// <summary>
	/// Opens and disposes its own connection. It maps the section letter to its id on that
	/// connection, then runs one UPDATE on the single table row. The result is OK when at least one
	/// row changed, INTERNAL_ERROR when no row matched (for example an unknown table number), and
	/// ERROR when an exception was logged.
	/// </summary>
	private async Task<ResultCode> SetBridgemateConnectionMode(string section, Int32 tableNumber, bool setToOffline)
	{
		ResultCode returnCode;
		try
		{
			using (var cn = GetConnection())
			{
				var sectionLettersToSectionIdMapping = GetSectionLettersToSectionNumberMapping(cn);
				// Values are interpolated into the SQL text rather than passed as parameters, and
				// the flag is written as the literal True or False. The section id comes from
				// SafeGet, so what an unknown letter yields depends on SafeGet.
				var queryStr = $"Update [{Tables.TableName}] Set {Tables.OfflineModeFieldName}={(setToOffline ? "True" : "False")} "
					+ $"Where [{Tables.SectionFieldName}]={sectionLettersToSectionIdMapping.SafeGet(section)} And "
					+ $"[{Tables.TableNumberFieldName}]={tableNumber} ";
				var result = await cn.ExecuteAsync(queryStr);
				returnCode = result > 0 ? ResultCode.OK : ResultCode.INTERNAL_ERROR;
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			returnCode = ResultCode.ERROR;
		}

		return returnCode;
	}

	/// <summary>
	/// Synchronous variant that sets every table of the section offline on a connection owned and
	/// disposed by the caller. It returns OK if any table row in that section was updated.
	/// </summary>
	private ResultCode SetBridgematesToOfflineMode(string section, OleDbConnection connection)
	{
		ResultCode returnCode;
		try
		{
			var sectionLettersToSectionIdMapping = GetSectionLettersToSectionNumberMapping(connection);
			var queryStr = $"Update [{Tables.TableName}] Set {Tables.OfflineModeFieldName}=True "
				+ $"Where [{Tables.SectionFieldName}]={sectionLettersToSectionIdMapping.SafeGet(section)}";
			var result = connection.Execute(queryStr);
			returnCode = result > 0 ? ResultCode.OK : ResultCode.INTERNAL_ERROR;
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			returnCode = ResultCode.ERROR;
		}

		return returnCode;
	}
	/// <summary>
	/// These static loggers are shared by all instances and by the nested handlers.
	/// CompositeErrorLogger is built from the error and debug loggers, so errors logged through it
	/// reach both.
	/// </summary>
	protected static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService NameLogger = LoggingProvider.GetLogger("NameLogger");
	protected static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
	protected static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
	protected static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService PerformanceLogger = LoggingProvider.GetLogger("PerformanceLogger");
	protected static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService CompositeErrorLogger = new CompositeLogger(ErrorLogger, DebugLogger);

	/// <summary>
	/// Wraps the one section into a single-element tuple array for MarkSectionsForHybridPlay, and
	/// the work runs synchronously. Exceptions are logged and rethrown, not turned into false.
	/// </summary>
	public async Task<Boolean> RegisterLocalSectionForHybridPlay(string sectionLetter, string onlineSessionGuid, Int32 roundDuration)
	{
		try
		{
			var parameter = new[] { (onlineSessionGuid, sectionLetter, roundDuration) };
			await Task.CompletedTask;
			return MarkSectionsForHybridPlay(parameter);
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			throw;
		}
	}

	/// <summary>
	/// Same pattern as registration, delegating to UnmarkSessionForCloudUpload with exceptions
	/// logged and rethrown.
	/// </summary>
	public async Task<Boolean> UnregisterLocalSectionForHybridPlay(string sectionLetter)
	{
		try
		{
			await Task.CompletedTask;
			return UnmarkSessionForCloudUpload(sectionLetter);
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			throw;
		}
	}


	/// <summary>
	/// Static, so it needs no instance and opens its own connection to fullDbPath. Each stage has
	/// its own try block that logs the error and returns false. No transaction is used, so rows
	/// inserted by earlier stages stay in the file after a later failure. It returns true only when
	/// every stage completes.
	/// </summary>
	public static bool SaveFullSessions(Bridgemate2BwsModel bm2Model, string fullDbPath)
	{
		if (bm2Model == null)
		{
			throw new ArgumentNullException(nameof(bm2Model));
		}

		if (string.IsNullOrWhiteSpace(fullDbPath))
		{
			throw new ArgumentNullException(nameof(fullDbPath));
		}

		using var cn = GetConnection(fullDbPath);

		try
		{
			var insertSql = Session.InsertQuery();
			// One Execute per session row; sections follow only after all sessions are stored.
			foreach (var session in bm2Model.Sessions)
			{
				cn.Execute(insertSql, session.PersistableObject());
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			var insertSql = Section.InsertQuery();
			foreach (var session in bm2Model.Sessions)
			{
				foreach (var section in session.Sections)
				{
					cn.Execute(insertSql, section.PersistableObject());
				}
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			var insertSql = Tables.InsertQuery();
			foreach (var session in bm2Model.Sessions)
			{
				foreach (var section in session.Sections)
				{
					foreach (var table in section.SectionTables)
					{
						cn.Execute(insertSql, table.PersistableObject());
					}
				}
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			var insertSql = RoundData.InsertQuery();
			// Flattens the seatings of every table of every section of every session. For example,
			// 2 sessions with 3 sections each, 4 tables per section and 7 seatings per table give
			// 168 rows. Passing the enumerable to Execute makes Dapper run the insert once per
			// item.
			var seatings = bm2Model.Sessions.SelectMany(session => session.Sections,
					(session, section) => new { session, section })
				.SelectMany(b => b.section.SectionTables, (b, table) => new { b, table })
				.SelectMany(b => b.table.Seatings, (b, seating) => seating)
				.ToList();
			cn.Execute(insertSql, seatings.Select(r=> r.PersistableObject()));
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			// Player names, received results, hand records and hand evaluations are skipped when
			// their collection is empty.
			if (bm2Model.Players.Any())
			{
				var insertStr = PlayerNames.Ast_InsertQuery();
				cn.Execute(insertStr, bm2Model.Players.Select(pn => pn.Ast_PersistableObject()));
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			// Player numbers are collected per section across all sessions before the single
			// insert call.
			var playerNumbers = bm2Model.Sessions
				.SelectMany(session => session.Sections,
					(session, section) => new { session, section })
				.SelectMany(b => b.section.PlayerNumbers, (b, pn) => pn).ToList();
			if (playerNumbers.Any())
			{
				var insertStr = PlayerNumbers.Ast_InsertQuery();
				cn.Execute(insertStr, playerNumbers.Select(pn => pn.Ast_PersistableObject()));
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			if (bm2Model.OrderedBoardResults.Any())
			{
				var insertStr = ReceivedData.InsertQuery();
				foreach (var boardResult in bm2Model.OrderedBoardResults)
				{
					cn.Execute(insertStr, boardResult.PersistableObject);
				}
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			if (bm2Model.Handrecords.Any())
			{
				var insertStr = Handrecord.Ast_InsertQuery();
				cn.Execute(insertStr, bm2Model.Handrecords.Select(hr => hr.Ast_PersistableObject()));
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			if (bm2Model.HandEvaluations.Any())
			{
				// The INSERT statement is built from the table name and its field list instead of
				// a prebuilt query on the entity.
				var insertStr = InsertQuery(HandEvaluation.TableName, HandEvaluation.FieldNamesList());
				cn.Execute(insertStr, bm2Model.HandEvaluations.Select(he => he.PersistableObject));
			}
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		return true;
	}


	#region Event management
	/// <summary>
	/// Generic base for queued event handlers. It keeps the communicator and the letters-to-id
	/// mapping, and a null mapping is rejected at construction.
	/// </summary>
	public abstract class EventQueuItemHandler<TEventQueueItem>
	{
		protected DapperBwsCommunicator _dapperBwsCommunicator;
		private readonly Dictionary<string, int> _inverseSectionMapping;

		public EventQueuItemHandler(DapperBwsCommunicator dapperBwsCommunicator, Dictionary<string, int> inverseSectionMapping)
		{
			_dapperBwsCommunicator = dapperBwsCommunicator;
			_inverseSectionMapping = inverseSectionMapping ?? throw new ArgumentNullException(nameof(inverseSectionMapping));
		}

		/// <summary>
		/// Implementations work on a connection supplied by the caller and report the outcome as a
		/// CommunicationResult.
		/// </summary>
		public abstract CommunicationResult HandleEventQueuItem(TEventQueueItem item, DbConnection connection, Boolean signalUpdate = true);

		/// <summary>
		/// An unknown letter is logged and raised as ArgumentException. The save handler catches it
		/// and returns EXCEPTION.
		/// </summary>
		protected int GetSectionId(string sectionLetters)
		{
			if (_inverseSectionMapping.ContainsKey(sectionLetters))
			{
				return _inverseSectionMapping[sectionLetters];
			}

			var errorString = "No section found with letter " + sectionLetters;
			CompositeErrorLogger.Error(errorString);
			throw new ArgumentException(errorString);
		}

	}
	#region BoardResult
	public abstract class BoardResultBaseEventQueueItemHandler<TEventQueueItem> : EventQueuItemHandler<TEventQueueItem>
	{
		public BoardResultBaseEventQueueItemHandler(DapperBwsCommunicator dapperBwsCommunicator, Dictionary<string, int> inverseSectionMapping) : base(dapperBwsCommunicator, inverseSectionMapping) { }
	}

	public class SaveBoardResultEventQueuItemHandler : BoardResultBaseEventQueueItemHandler<SaveBoardResultEventQueueItem>
	{
		public SaveBoardResultEventQueuItemHandler(DapperBwsCommunicator dapperBwsCommunicator, Dictionary<string, int> inverseSectionMapping) : base(dapperBwsCommunicator, inverseSectionMapping) { }

		public override CommunicationResult HandleEventQueuItem(SaveBoardResultEventQueueItem item, DbConnection connection, bool signalUpdate = true)
		{
			if (item == null)
			{
				return CommunicationResult.NO_VALID_INPUT;
			}

			try
			{
				var sectionId = GetSectionId(item.SectionLetters);
				var receivedData = new ReceivedData(item, sectionId);
				string query;
				// A positive id from a v2.2 Bridgemate source updates that existing row. Id 0 or
				// any other source inserts a new row.
				if (item.Id > 0 && item.Source == B3I_Source.bridgemate__v2_2)
				{
					query = ReceivedData.UpdateQuery(item.Id);
				}
				else
				{
					query = ReceivedData.InsertQuery();
				}
				int failedAttempts = 0;
				const int nrOfTries = 3;
				bool saved = false;
				// Up to three attempts. After the first failure it sleeps 100 ms and after the
				// second 200 ms, blocking the calling thread. The third failure rethrows to the
				// outer catch, which returns EXCEPTION.
				while (failedAttempts < nrOfTries && !saved)
				{
					try
					{
						connection.Execute(query, receivedData.PersistableObject);
						saved = true;
					}
					catch (Exception ex)
					{
						failedAttempts++;
						DapperBwsCommunicator.CompositeErrorLogger.Error(ex);
						DapperBwsCommunicator.ErrorLogger.Error($"Error in saving boardresult {receivedData.ToString()}. Retries: {failedAttempts}");
						if (failedAttempts == nrOfTries)
						{
							throw;
						}
						Thread.Sleep(failedAttempts*100);
					}
				}
				// The trace line is written only after a successful save.
				DapperBwsCommunicator.DebugLogger.Trace(receivedData.LogFileText(item.SectionLetters, item.Contract));
			}
			catch (Exception ex)
			{
				DapperBwsCommunicator.CompositeErrorLogger.Error(ex);
				return CommunicationResult.EXCEPTION;
			}

			return CommunicationResult.SUCCESS;
		}

		private string SolveNSEWProblem(string query, string value_NS_EW)
		{
			query = query.Replace("@NS/EW", "'" + value_NS_EW?.Replace("'", "''") + "'");
			return query;
		}
	}

	public partial class DeleteBoardResultEventQueueItemHandler : BoardResultBaseEventQueueItemHandler<DeleteBoardResultEventQueueItem>
	{
		/// <summary>
		/// Construction only forwards the communicator and mapping to the base, which rejects a
		/// null mapping.
		/// </summary>
		public DeleteBoardResultEventQueueItemHandler(DapperBwsCommunicator dapperbwscommunicator, Dictionary<string, int> inverseSectionMapping) : base(dapperbwscommunicator, inverseSectionMapping) { }
	}
}
#endregion BoardResult
#endregion Event management
