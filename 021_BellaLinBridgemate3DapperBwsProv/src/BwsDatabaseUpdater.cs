/*
 * Brings an Access .bws database reached through OleDb up to the schema the rest of the program
 * expects. Update first checks that the file opens; if it does not, DAO repairs it into a sibling
 * backup file, which is then copied back. It then runs one check-and-repair step per table and
 * finally creates two indexes. Each step reads the OleDb schema collections to learn whether a
 * table, column or index exists, and issues Create Table, Alter Table Add Column, Update or Create
 * Index through Dapper only for what is absent. Helpers keep the caller's connection state by
 * closing only connections they opened, and most failures are logged and turned into false rather
 * than thrown.
 */
using BellaLin.Bridgemate3.DAOCommunicator;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using Dapper;
using System.Data;
using System.Data.OleDb;
using System.IO;
using static System.String;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public static class BwsDatabaseUpdater
{
	/// <summary>
	/// Errors go to CompositeErrorLogger, which forwards to both the error and debug logs;
	/// DebugLogger alone carries the "will be created" trace lines.
	/// </summary>
	private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
	private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
	private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(ErrorLogger, DebugLogger);

	/// <summary>
	/// Jet column type names spliced straight into DDL; they also pick which default-filling Update
	/// CheckAndAddFieldToTable runs and how settings defaults are cast.
	/// </summary>
	public const string dbBit = "bit";
	public const string dbText = "text";
	public const string dbSmallInt = "smallint";
	public const string dbInteger = "integer";
	public const string dbDateTime = "datetime";
	/// <summary>
	/// ID written by InsertDefaultSession for the session it adds.
	/// </summary>
	private const int DefaultSessionId = 1;
	/// <summary>
	/// Length of a GUID printed as hex without dashes; a session GUID of any other length, or null,
	/// is replaced.
	/// </summary>
	private const int GuidLength = 32;

	/// <summary>
	/// Returns false when a table step fails, and throws InvalidOperationException when the file
	/// cannot be opened even after a repair. The &amp;&amp; chain stops at the first failing step,
	/// so later tables stay unchecked and SetIndexFields is skipped. Session must come before
	/// Section, because the Section step reads the session IDs to re-attach sections.
	/// </summary>
	public static bool Update(string fullDbPath)
	{
		using var conn = DapperBwsCommunicator.GetConnection(fullDbPath);

		if(!CheckAndRepairDatabaseIntegrity(fullDbPath, conn))
		{
			throw new InvalidOperationException($"The database file '{fullDbPath}' is corrupt and could not be repaired.");
		}

		var success =
				 CheckAndRepairClientsTable(conn)
			  && CheckAndRepairSessionTable(conn)
			  && CheckAndRepairSectionTable(conn)
			  && CheckAndRepairTablesTable(conn)
			  && CheckAndRepairRoundDataTable(conn)
			  && CheckAndRepairSettingsTable(conn)
			  && CheckAndRepairPlayerNamesTable(conn)
			  && CheckAndRepairPlayernumbersTable(conn)
			  && CheckAndRepairReceivedDataTable(conn)
			  && CheckAndRepairHandEvaluationTable(conn)
			;

		if(success)
		{
			SetIndexFields(conn, fullDbPath);
		}

		return success;
	}

	/// <summary>
	/// Looks the name up in the OleDb Tables schema collection through a DataTable.Select filter.
	/// Any exception is logged and reported as false, so callers go on to create the table.
	/// </summary>
	private static bool HasTable(OleDbConnection connection, string tableName)
	{
		if(connection is null)
		{
			throw new ArgumentNullException(nameof(connection));
		}

		var openConnection = connection.State == ConnectionState.Open; // Preserve current connection state
		try
		{
			if(!openConnection) // Preserve current connection state
			{
				connection.Open();
			}

			var tables = connection.GetSchema(OleDbMetaDataCollectionNames.Tables);
			var rows = tables.Select($"TABLE_NAME='{tableName}'");
			return rows.Any();
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		finally
		{
			if(!openConnection) // Preserve current connection state
			{
				connection.Close();
			}
		}
	}
	/// <summary>
	/// Column names are compared case-insensitively by upper-casing both sides, so "strid" matches
	/// "Strid". Errors also give false, which makes CheckAndAddFieldToTable attempt to add the
	/// column.
	/// </summary>
	private static bool HasField(OleDbConnection connection, string tableName, string fieldName)
	{
		if(connection is null)
		{
			throw new ArgumentNullException(nameof(connection));
		}

		var openConnection = connection.State == ConnectionState.Open; // Preserve current connection state
		try
		{
			if(!openConnection) // Preserve current connection state
			{
				connection.Open();
			}

			var columns = connection.GetSchema(OleDbMetaDataCollectionNames.Columns);
			var columnsOfTable = columns.Select($"TABLE_NAME='{tableName}'").ToList();
			var matchingColumns = columnsOfTable.Where(row => row.Field<string>("COLUMN_NAME").ToUpper() == fieldName.ToUpper()).ToList();

			if(!matchingColumns.Any())
			{
				DebugLogger.Debug($"No '{fieldName}' field in table {tableName}. The field will be created. ");
			}

			return matchingColumns.Any();
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		finally
		{
			if(!openConnection) // Preserve current connection state
			{
				connection.Close();
			}
		}
	}

	/// <summary>
	/// Opens the connection before the try, so an Open failure propagates to the caller. A schema
	/// error is logged and counted as "index exists", so SetIndexFields then issues no Create
	/// Index.
	/// </summary>
	private static bool HasIndex(OleDbConnection connection, string tableName, string indexName)
	{
		var openConnection = connection.State == ConnectionState.Open; // Preserve current connection state
		if(!openConnection) // Preserve current connection state
		{
			connection.Open();
		}

		// Restrictions follow the OleDb Indexes collection order: catalog, schema, index name,
		// type, table name.
		try
		{
			// If the index exists, the schema table holds one row for each field in the index.
			DataTable indexTable = connection.GetSchema(OleDbMetaDataCollectionNames.Indexes,
				new[] { null, null, indexName, null, tableName });
			return indexTable.Rows.Count > 0;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return true;
		}
		finally
		{
			if(!openConnection) // Preserve current connection state
			{
				connection.Close();
			}
		}
		
	}
	/// <summary>
	/// Probes with an Open/Close pair; if that throws, the file is repaired and probed again. A
	/// second Open failure after a reported success lands in the inner catch and yields false, as
	/// does every result other than Success.
	/// </summary>
	private static bool CheckAndRepairDatabaseIntegrity(string fullDbPath, OleDbConnection connection)
	{
		try
		{
			connection.Open();
			connection.Close();
			return true;
		}
		catch(Exception e)
		{
			CompositeErrorLogger.Error($"The database file '{fullDbPath}' could not be opened with errormessage '{e.Message}'. A repair action will be undertaken.");
			try
			{
				var result = RepairBWSDatabase(fullDbPath, true);
				switch(result)
				{
					case DatabaseRestoreResult.Success:
						connection.Open();
						connection.Close();
						CompositeErrorLogger.Info("Reparation succeeded.");
						return true;
					case DatabaseRestoreResult.CouldNotRemoveOldBackupFile:
						CompositeErrorLogger.Error($"Could not repair database because an old back-up file could not be replaced.");
						return false;
					case DatabaseRestoreResult.CouldNotCopyBackRepairedFile:
						CompositeErrorLogger.Error($"The database was repaired, but could not be copied back to its original location.");
						return false;
					case DatabaseRestoreResult.Error:
						CompositeErrorLogger.Error($"Repair failed for an unknown reason.");
						return false;
					default:
						return false;
				}
			}
			catch(Exception ex)
			{
				CompositeErrorLogger.Error($"Repair failed: '{ex}'");
				return false;
			}
		}
	}

	/// <summary>
	/// RepairBWSDatabase never returns NotSet; it is the zero value and falls to the default branch
	/// of the switch.
	/// </summary>
	public enum DatabaseRestoreResult
	{
		NotSet = 0,
		Success,
		CouldNotRemoveOldBackupFile,
		CouldNotCopyBackRepairedFile,
		Error
	}

	/// <summary>
	/// DAO writes a repaired copy to dbbk.bws beside the database, which is then copied over the
	/// original with overwrite. A leftover dbbk.bws must be deleted first; if that fails nothing is
	/// repaired. silentRun is only logged here.
	/// </summary>
	private static DatabaseRestoreResult RepairBWSDatabase(string fullPath, bool silentRun = false)
	{
		DebugLogger.Debug($"{nameof(RepairBWSDatabase)}({nameof(fullPath)}: {fullPath}{nameof(silentRun)}: {silentRun})");
		try
		{
			var backupDir = Path.GetDirectoryName(fullPath);
			// Path.GetDirectoryName gives null for a root path; the backup name is then relative
			// to the working directory.
			var backupFile = Path.Combine(backupDir ?? Empty, "dbbk.bws");

			if(File.Exists(backupFile))
			{
				try
				{ File.Delete(backupFile); } // The back-up may be read-only
				catch(Exception ex)
				{
					CompositeErrorLogger.Error(ex);
					return DatabaseRestoreResult.CouldNotRemoveOldBackupFile;
				}
			}
			// Exceptions from the DAO repair reach the outer catch and give Error.
			var dao = new DAOCommunicator.DAOCommunicator();
			dao.RepairDatabase(fullPath, backupFile);
			try
			{
				File.Copy(backupFile, fullPath, true);
			}
			catch(Exception ex)
			{
				CompositeErrorLogger.Error(ex);
				return DatabaseRestoreResult.CouldNotCopyBackRepairedFile;
			}

			return DatabaseRestoreResult.Success;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex.Message);
			return DatabaseRestoreResult.Error;
		}
	}

	/// <summary>
	/// Runs after every successful Update and returns quietly when the path no longer names a file.
	/// With Ignore Null leaves rows with null key values out of each index.
	/// </summary>
	private static void SetIndexFields(OleDbConnection connection, string dbFullPath)
	{
		DebugLogger.Debug($"EnterSetIndexFields");
		if(!File.Exists(dbFullPath))
		{
			return;
		}

		string playerNameIndexSql = "Create Index PlayerNameId On PlayerNames (ID) With Ignore Null ";
		string receivedDataIndexSql = "Create Index ReceivedDataIndex On ReceivedData ([Section],[Table],Round) With Ignore Null ";

		// The names checked must match those in the Create Index statements, or creation is
		// attempted again on every run; Create Index failures are not caught here and propagate
		// out of Update.
		if(!HasIndex(connection, PlayerNameFields.TableName, "PlayerNameId"))
		{
			connection.Execute(playerNameIndexSql);
		}

		if(!HasIndex(connection, ReceivedDataFields.TableName, "ReceivedDataIndex"))
		{
			connection.Execute(receivedDataIndexSql);
		}
	}

	/// <summary>
	/// An existing table only gets ShutdownBPCNow added when absent. A missing one is created with
	/// an autoincrement ID and seeded with a single row for this machine with ShutdownBPCNow set to
	/// 0.
	/// </summary>
	public static bool CheckAndRepairClientsTable(OleDbConnection connection)
	{
		try
		{
			if(HasTable(connection, ClientFields.TableName))
			{
				CheckAndAddFieldToTable(connection, ClientFields.TableName, ClientFields.ShutdownBPCNow, dbBit);
				return true;
			}
			DebugLogger.Debug($"No {ClientFields.TableName} table present. The table will be created.");
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			string sql = $"Create Table  [{ClientFields.TableName}] ([{EntityConstants.IdField}] AUTOINCREMENT  PRIMARY KEY  " +
			              $", [{ClientFields.Computer}] TEXT" +
			              $", [{ClientFields.ShutdownBPCNow}] INTEGER NOT NULL);";

			connection.Execute(sql);

			sql = $"Insert into [{ClientFields.TableName}] (" +
			      $"[{ClientFields.Computer}], " +
			      $"[{ClientFields.ShutdownBPCNow}]) Values (" +
			      $"@Computer, " +
			      $"0" +
			      $");";
			// Dapper binds the anonymous object's Computer property to @Computer, so the machine
			// name travels as a parameter rather than inside the SQL text.
			connection.Execute(sql, new { Computer = Environment.MachineName });
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only creates the table when absent; columns of an existing table are not checked. Creation
	/// gives 27 numeric columns: section, board, one column per seat and strain from spades to
	/// no-trump, each seat's HCP and OptimumTricks.
	/// </summary>
	public static bool CheckAndRepairHandEvaluationTable(OleDbConnection connection)
	{
		bool hasHandEvaluationTable;
		try
		{
			hasHandEvaluationTable = HasTable(connection, HandEvaluationFields.TableName);
			if(!hasHandEvaluationTable)
			{
				DebugLogger.Debug($"No {HandEvaluationFields.TableName} table present. The table will be created.");
			}
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			if(!hasHandEvaluationTable)
			{
				var sql = $"Create Table  [{HandEvaluationFields.TableName}] ([{HandEvaluationFields.Section}] integer,  [{HandEvaluationFields.Board}] integer,  [{HandEvaluationFields.NorthSpades}] integer" +
						  $", [{HandEvaluationFields.NorthHearts}] integer, [{HandEvaluationFields.NorthDiamonds}] integer, [{HandEvaluationFields.NorthClubs}] integer, [{HandEvaluationFields.NorthNoTrump}] integer" +
						  $", [{HandEvaluationFields.EastSpades}] {dbSmallInt}, [{HandEvaluationFields.EastHearts}] integer, [{HandEvaluationFields.EastDiamonds}] integer, [{HandEvaluationFields.EastClubs}] integer, [{HandEvaluationFields.EastNoTrump}] integer" +
						  $", [{HandEvaluationFields.SouthSpades}] {dbSmallInt}, [{HandEvaluationFields.SouthHearts}] integer, [{HandEvaluationFields.SouthDiamonds}] integer, [{HandEvaluationFields.SouthClubs}] integer, [{HandEvaluationFields.SouthNoTrump}] integer" +
						  $", [{HandEvaluationFields.WestSpades}] {dbSmallInt}, [{HandEvaluationFields.WestHearts}] integer, [{HandEvaluationFields.WestDiamonds}] integer, [{HandEvaluationFields.WestClubs}] integer, [{HandEvaluationFields.WestNoTrump}] integer" +
						  $", [{HandEvaluationFields.NorthHCP}] integer, [{HandEvaluationFields.EastHCP}] integer, [{HandEvaluationFields.SouthHCP}] integer, [{HandEvaluationFields.WestHCP}] integer, [{HandEvaluationFields.OptimumTricks}] integer) ";
				connection.Execute(sql);
			}

			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	/// <summary>
	/// Needs the Session table present and already repaired, because its IDs decide whether every
	/// section's Session value is valid. If the column is missing, or any row holds null or an
	/// unknown ID, the column is added if needed. The Update has no Where clause, so it sets every
	/// section to the lowest session ID; for IDs 3, 1 and 7 that is 1.
	/// </summary>
	public static bool CheckAndRepairSectionTable(OleDbConnection connection)
	{
		try
		{
			var sessionIds = DapperBwsCommunicator.ExecuteQuery<int>(connection, $"Select [{SessionFields.Id}] From [{SessionFields.TableName}]");
			bool hasSessionField = HasField(connection, SectionFields.TableName, SectionFields.Session);
			bool sessionsAreOk = false;
			if(hasSessionField)
			{
				var sql = $"Select [{SectionFields.Session}] From [{SectionFields.TableName}]";
				sessionsAreOk = DapperBwsCommunicator
					.ExecuteQuery<int?>(connection, sql)
					.All(fk => fk.HasValue && sessionIds.Contains(fk.Value));
			}
			if(!hasSessionField || !sessionsAreOk)
			{
				// An empty Session table leaves no ID to attach to, so the step fails and Update
				// stops here.
				if(sessionIds.Count == 0)
				{
					CompositeErrorLogger.Error("Sections cannot be attached to a session: the Session table is empty.");
					return false;
				}
				if(!hasSessionField)
				{
					DebugLogger.Debug($"No {SectionFields.Session} field present in the {SectionFields.TableName}  table. The field will be created.");
					AddFieldToTable(connection, SectionFields.TableName, SectionFields.Session, dbInteger);
				}

				var firstSessionId = sessionIds.Min();
				CompositeErrorLogger.Warn($"Sections without a valid session were found. They will be attached to session {firstSessionId}.");
				var sql = $"Update [{SectionFields.TableName}] Sec Set [{SectionFields.Session}] = {firstSessionId} ";
				DapperBwsCommunicator.ExecuteScalar(connection, sql);
			}

			// Further columns are added only when missing; ScoringType and Winners get 1 in
			// existing rows, OnlineEventRoundDuration gets 0 and Not Null.
			CheckAndAddFieldToTable(connection, SectionFields.TableName, SectionFields.EWMoveBeforePlay, dbSmallInt);
			CheckAndAddFieldToTable(connection, SectionFields.TableName, SectionFields.ScoringType, dbSmallInt, defaultintValue: 1);
			CheckAndAddFieldToTable(connection, SectionFields.TableName, SectionFields.Winners, dbSmallInt, defaultintValue: 1);
			CheckAndAddFieldToTable(connection, SectionFields.TableName, SectionFields.OnlineEventGUID, dbText);
			CheckAndAddFieldToTable(connection, SectionFields.TableName, SectionFields.OnlineEventRoundDuration, dbSmallInt, notNull: true, defaultintValue: 0);

			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}


	/// <summary>
	/// ReceivedData, like RoundData, Settings, Tables, PlayerNumbers and Section, is only extended
	/// here, never created. CheckAndAddFieldToTable logs and swallows its own errors, so these
	/// steps return true even when a column could not be added.
	/// </summary>
	public static bool CheckAndRepairReceivedDataTable(OleDbConnection connection)
	{
		try
		{
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.Processed, dbBit);
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.Processed1, dbBit);
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.Processed2, dbBit);
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.Processed3, dbBit);
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.Processed4, dbBit);

			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, "ExternalUpdate", dbBit);
			CheckAndAddFieldToTable(connection, ReceivedDataFields.TableName, ReceivedDataFields.SuspiciousContract, dbSmallInt);
			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	public static bool CheckAndRepairRoundDataTable(OleDbConnection connection)
	{
		try
		{
			CheckAndAddFieldToTable(connection, RoundDataFields.TableName, RoundDataFields.CustomBoards, dbText);
			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	/// <summary>
	/// Settings first gets Section and AutoShutdownbpc, then one column per entry of
	/// FieldConverter.AllBm3Fields.
	/// </summary>
	public static bool CheckAndRepairSettingsTable(OleDbConnection connection)
	{
		try
		{
			CheckAndAddFieldToTable(connection, SettingsFields.TableName, BM2Fields.Section, dbInteger);

			CheckAndAddFieldToTable(connection, SettingsFields.TableName, BM3Fields.AutoShutdownbpc, dbBit, defaultBoolValue: false);
			foreach(var fieldDef in FieldConverter.AllBm3Fields)
			{
				var stringField =  fieldDef.FlexType == dbText;
				var boolField = fieldDef.FlexType == dbBit;

				// Each default is cast by FlexType: text to string, bit to bool, anything else to
				// int. A DefaultValue of another runtime type throws InvalidCastException, ending
				// the loop; the method then returns false with the remaining fields unchecked.
				CheckAndAddFieldToTable(connection, 
					SettingsFields.TableName, 
					fieldDef.Bm3Name, 
					fieldDef.FlexType, 
					defaultintValue: (stringField||boolField) ? null : (int)fieldDef.DefaultValue, 
					defaultStringValue: stringField? (string)fieldDef.DefaultValue : null, 
					defaultBoolValue: !boolField ? null : (bool)fieldDef.DefaultValue);
			}

			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	public static bool CheckAndRepairTablesTable(OleDbConnection connection)
	{
		try
		{
			// Group gets 0 written into existing rows; OfflineMode is added Not Null with no
			// default value.
			CheckAndAddFieldToTable(connection, TablesFields.TableName, TablesFields.Group, dbSmallInt, notNull: true, defaultintValue: 0);
			CheckAndAddFieldToTable(connection, TablesFields.TableName, TablesFields.OfflineMode, dbBit, notNull: true);
			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	public static bool CheckAndRepairPlayernumbersTable(OleDbConnection connection)
	{
		try
		{
			// Timelog uses dbDateTime, for which CheckAndAddFieldToTable has no default-filling
			// branch; Round gets 0 in existing rows.
			CheckAndAddFieldToTable(connection, PlayerNumbersFields.TableName, PlayerNumbersFields.Name, dbText);
			CheckAndAddFieldToTable(connection, PlayerNumbersFields.TableName, PlayerNumbersFields.Round, dbSmallInt, defaultintValue: 0);
			CheckAndAddFieldToTable(connection, PlayerNumbersFields.TableName, PlayerNumbersFields.Updated, dbBit);
			CheckAndAddFieldToTable(connection, PlayerNumbersFields.TableName, PlayerNumbersFields.Processed, dbBit);
			CheckAndAddFieldToTable(connection, PlayerNumbersFields.TableName, PlayerNumbersFields.Timelog, dbDateTime);

			return true;
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
	}

	/// <summary>
	/// An existing table only gains Strid. A missing one is created with a plain integer ID (no
	/// autoincrement or key), Name and Strid, and left empty; SetIndexFields later indexes ID.
	/// </summary>
	public static bool CheckAndRepairPlayerNamesTable(OleDbConnection connection)
	{
		try
		{
			if(!HasTable(connection, PlayerNameFields.TableName))
			{
				DebugLogger.Debug($"No {PlayerNameFields.TableName} table present. The table will be created.");
			}
			else
			{
				CheckAndAddFieldToTable(connection, PlayerNameFields.TableName, PlayerNameFields.Strid, dbText);

				return true;
			}
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		try
		{
			string sql = $"Create Table  [{PlayerNameFields.TableName}] ([{EntityConstants.IdField}]  {dbInteger}  " +
			             $", [{PlayerNameFields.Name}] {dbText}" +
			             $", [{PlayerNameFields.Strid}] {dbText}); ";
			connection.Execute(sql);
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// For an existing table, an empty one gets the default session; otherwise each row is checked,
	/// a GUID that is null or not 32 characters is replaced, and a Date equal to default(DateTime)
	/// is set to today at midnight. A missing table is created and given the default session.
	/// </summary>
	public static bool CheckAndRepairSessionTable(OleDbConnection connection)
	{
		try
		{
			if(HasTable(connection, SessionFields.TableName))
			{
				var sessions = connection.Query<Session>($"Select * From [{SessionFields.TableName}]").ToList();
				if(sessions.Count == 0)
				{
					CompositeErrorLogger.Warn("The Session table holds no session. A default session will be added.");
					InsertDefaultSession(connection);
					// Returns before the per-row checks because the only row is the default
					// session just inserted.
					return true;
				}

				foreach(var session in sessions)
				{
					if(session.GUID is null || session.GUID.Length != GuidLength)
					{
						var guidText = session.GUID.IsNullOrEmpty() ?  "null" : session.GUID;
						CompositeErrorLogger.Warn("Invalid session guid: " + guidText + ". Random guid will be assigned.");
						var sql = $"Update [{SessionFields.TableName}] Set [{SessionFields.GUID}]='{Guid.NewGuid().ToUpperCaseUndashedString()}' " +
						          $"Where {SessionFields.Id}={session.ID}";
						connection.Execute(sql);
					}
					if(session.Date == default)
					{
						CompositeErrorLogger.Warn($"Session {session.ID} has no date. Today's date will be assigned.");
						var now = DateTime.Now;
						var sql = $"Update [{SessionFields.TableName}] Set [{SessionFields.Date}]={DateLiteral(now.Date)} " + 
						          $"Where {SessionFields.Id}={session.ID}";
						connection.Execute(sql);
					}
				}

				return true;
			}
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}

		try
		{
			var sql = $"Create Table  [{SessionFields.TableName}] ([{EntityConstants.IdField}]  {dbInteger}  " +
					  $", [{SessionFields.Name}] {dbText}" +
					  $", [{SessionFields.Status}] {dbText}" +
					  $", [{SessionFields.ShowInApp}] {dbBit}" +
					  $", [{SessionFields.GUID}] {dbText}" +
					  $", [{SessionFields.Date}] {dbDateTime}" +
					  $", [{SessionFields.Time}] {dbDateTime}" +
					  $", [{SessionFields.PairsMoveAcrossField}] {dbBit}" +
					  $", [{SessionFields.EWReturnHome}] {dbBit} ); ";
			connection.Execute(sql);
			InsertDefaultSession(connection);
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Writes ID 1, Status 0, today's date at midnight in Date and the current moment in Time;
	/// ShowInApp and the other columns stay unset.
	/// </summary>
	private static void InsertDefaultSession(OleDbConnection connection)
	{
		var now = DateTime.Now;

		var insert = $"Insert into [{SessionFields.TableName}] " +
					 $"([{SessionFields.Id}], [{SessionFields.Status}], [{SessionFields.Name}], " +
					 $"[{SessionFields.GUID}], [{SessionFields.Date}], [{SessionFields.Time}]) " +
					 $"Values " +
					 $"({DefaultSessionId}, 0, 'Default session', " +
					 $"'{Guid.NewGuid().ToUpperCaseUndashedString()}', {DateLiteral(now.Date)}, {DateLiteral(now)}) ";
		connection.Execute(insert);
	}

	/// <summary>
	/// Wraps the value in # signs, the Jet date literal form, as year-month-day then 24-hour time;
	/// DateLiteral(now.Date) therefore ends in 00:00:00.
	/// </summary>
	private static string DateLiteral(DateTime moment) => $"#{moment:yyyy-MM-dd HH:mm:ss}#";

	/// <summary>
	/// Adds the column only when HasField reports it missing, then writes the matching default into
	/// every existing row with an Update chosen by column type. Integer and smallint take the int
	/// default, text takes the string and bit takes the bool; other types, such as datetime, get no
	/// Update. Errors are logged and swallowed.
	/// </summary>
	private static void CheckAndAddFieldToTable(
		OleDbConnection connection,
		string tableName, 
		string fieldName, 
		string columnTypeName, 
		bool notNull = false,
		int? defaultintValue = null,
		string? defaultStringValue = null,
		bool? defaultBoolValue = null)
	{
		try
		{
			if(!HasField(connection, tableName, fieldName))
			{
				DebugLogger.Debug($"No {fieldName} field present in the {tableName}  table. The field will be created.");
				AddFieldToTable(connection, tableName, fieldName, columnTypeName, notNull, defaultintValue, defaultStringValue, defaultBoolValue);
				if(columnTypeName == dbInteger || columnTypeName == dbSmallInt)
				{
					if(defaultintValue.HasValue)
					{
						string sql = $"Update [{tableName}] Set [{fieldName}] = {defaultintValue}";
						connection.Execute(sql);
					}
				}
				else if(columnTypeName == dbText)
				{
					if(defaultStringValue != null)
					{
						string sql = $"Update [{tableName}] Set [{fieldName}] = '{defaultStringValue}'";
						connection.Execute(sql);
					}
				}
				else if(columnTypeName == dbBit)
				{
					if(defaultBoolValue.HasValue)
					{
						// A bool interpolates as True or False, which goes into the SQL unchanged.
						string sql = $"Update [{tableName}] Set [{fieldName}] = {defaultBoolValue}";
						connection.Execute(sql);
					}
				}
			}
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
		}
	}

	/// <summary>
	/// Builds Alter Table Add Column with an optional Not Null and at most one Default clause, int
	/// winning over string and string over bool. For example table T, field F, smallint, notNull
	/// and int 0 give "Alter Table [T] Add Column [F] smallint Not Null Default 0".
	/// </summary>
	private static void AddFieldToTable(
		OleDbConnection connection,
		string tableName, 
		string fieldName, 
		string columnTypeName, 
		bool notNull = false,
		int? defaultIntValue=null,
		string? defaultStringValue=null,
		bool? defaultBoolValue=null)
	{
		try
		{
			string sql = $"Alter Table [{tableName}] " +
			             $"Add Column [{fieldName}] {columnTypeName} ";
			if(notNull)
			{
				sql += "Not Null ";
			}
			if(defaultIntValue.HasValue)
			{
				sql = sql + "Default " + defaultIntValue.Value.ToString();
			}
			else if(defaultStringValue != null)
			{
				sql = sql + "Default '" + defaultStringValue + "'";
			}
			else if(defaultBoolValue.HasValue)
			{
				sql += $"Default {(defaultBoolValue.Value? true : false)}";
			}
			connection.Execute(sql);
		}
		catch(Exception ex)
		{
			CompositeErrorLogger.Error(ex);
		}
	}
}
