using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace BellaLin.Bridgemate3.Client.Net {
	public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication {
		#region Methods
#if false // repeats UpdateSectionsAsync of Bridgemate3Communicator.SectionsAndParticipations.cs
		/// <summary>
		/// Server access is taken before the try, so the finally releases it only when it was
		/// granted. A timeout returns RequestTimeOut without beginning an update.
		/// </summary>
		public async Task<(BridgemateServerType, ResultCode, string)> UpdateSectionsAsync(SessionListModel events) {
			if(!(await GetServerAccessAsync(-1, "UpdateSections", false)))
				return (ServerType, ResultCode.RequestTimeOut, "");
			try {
				await BeginUpdateAsync("UpdateSections");
				// The locked initializer runs inside the update opened above. Any exception
				// cancels that update in the catch and is reported as FatalError.
				return (await InitializeSessionsLockedAsync(events).ConfigureAwait(false)).WithServerType(ServerType);
			} catch(Exception ex) {
				DebugLogger.Error(ex);
				ErrorLogger.Error(ex);
				await CancelUpdateAsync("UpdateSections");
				return (ServerType, ResultCode.FatalError, GetMessageFromInternalException(ex));
			} finally {
				ReleaseServerAccess();
			}
		}
#endif
		public async Task<ServerUpdatedResult> UpdateSingleTableDomainDataAsync(BridgeTableModel updatedTable, bool isLastUpdate) {
			if(updatedTable == null) {
				var r = new ServerUpdatedResult(ServerType, false, ResultCode.WrongInterface, false);
				r.SetException(ResultCode.WrongInterface, new Exception("No table specified."));
				return r;
			}
			// Ghost tables are never sent to the server. They report success with NoChanges and no
			// logged sections.
			if (updatedTable.IsGhostTable())
			{
				return new ServerUpdatedResult(ServerType, true, ResultCode.NoChanges, false);
			}
			if(!(await GetServerAccessAsync(null, "UpdateSingleTableDomainDataAsync")))
				return TimeOutForUpdateResult(ServerType, "UpdateSingleTableDomainDataAsync");
			try {
				// These values are read before the update begins. The board delete and the round
				// filter below both use updateFromRound.
				var updateFromRound = updatedTable.UpdateFromRound;
				var resetCurrentMovement = updatedTable.KeepBridgematesAlive;
				await BeginUpdateAsync("UpdateSingleTableDomainDataAsync");
				// The mapping is read before any change is made here. It is used only when
				// isLastUpdate is set.
				var sectionMapping = DataReader.GetSectionMapping(isLastUpdate, false);
				// Check section
				if(!((await _bm3ServerClient.GetBridgeTablesAsync(sectionId: updatedTable.SectionLetterId, tableNum: updatedTable.TableNumberId)).Any())) {
					// Table does not exist, so create new
					var result = await InitializeBridgeTableLockedAsync(updatedTable).ConfigureAwait(false);
					// A newly created table returns early once it is created, skipping the
					// bridgemate, board and movement steps below. Success (or NoChanges) is success,
					// so only then is the new table logged.
					if(!(await CancelUpdateIfFailedAsync(result)).Item1) {
						await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
						var r = new ServerUpdatedResult(ServerType, !result.Item1.HasError(), result.Item1, false);
						if (r.IsUpdated)
						{
							r.UpdatedSections.Add(this.CreateNewTableLogData(updatedTable));
						}
						return r;
					}
				}
				if(updatedTable.Bridgemates.Any()) {
					// Check bridgemates
					var bridgemates = await GetBridgematesAsync(updatedTable.SectionLetterId, updatedTable.TableNumberId);
					// Only bridgemates the server does not already have for this table are
					// initialized. Existing ones still get their settings pushed in the loop
					// below.
					var newBridgemates = updatedTable.Bridgemates.Except(bridgemates);
					if(newBridgemates.Any()) {
						var result = await InitializeBridgematesLockedAsync(new BridgemateListModel(newBridgemates)).ConfigureAwait(false);
						if(!(await CancelUpdateIfFailedAsync(result)).Item1) {
							await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
							return InternalErrorForUpdateResult(ServerType, result.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
						}
					}
				}
				foreach(var bridgemate in updatedTable.Bridgemates) {
					var result = await SetBridgemateSettings(bridgemate).ConfigureAwait(false);
					// NoSettingsChanged counts as success and skips the failure check.
					if(result.Item1 != ResultCode.NoSettingsChanged) {
						if(!(await CancelUpdateIfFailedAsync(result)).Item1) {
							await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
							return InternalErrorForUpdateResult(ServerType, result.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
						}
					}
				}
				// now clean the boards!
				var deleteResult = await DeleteBoardsAsync(updatedTable.SectionLetterId, updatedTable.TableNumberId, updateFromRound).ConfigureAwait(false);
				if(!(await CancelUpdateIfFailedAsync(deleteResult)).Item1) {
					await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
					return InternalErrorForUpdateResult(ServerType, deleteResult.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
				}
				foreach(var round in from rnd in updatedTable.Rounds
									 where rnd.RoundId >= updateFromRound
									 select rnd) {
					// Every failure path ends the update after CancelUpdateIfFailedAsync and
					// returns early, so later rounds are left untouched.
					var boardResult = await InitializeBoardsLockedAsync(round).ConfigureAwait(false);
					if(!(await CancelUpdateIfFailedAsync(boardResult)).Item1) {
						await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
						return InternalErrorForUpdateResult(ServerType, boardResult.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
					}
					// The movements of each round are deleted before its new movements are added,
					// so a rerun does not duplicate them.
					var mvResult = await DeleteMovementLockedAsync(round.RoundId, round.SectionLetterId, round.TableNumberId);
					foreach(var movement in round.Movements) {
						if(!(await CancelUpdateIfFailedAsync(mvResult)).Item1) {
							await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
							return InternalErrorForUpdateResult(ServerType, mvResult.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
						}
						mvResult = await InitializeMovementLockedAsync(movement).ConfigureAwait(false);
						if(!(await CancelUpdateIfFailedAsync(mvResult)).Item1) {
							await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
							return InternalErrorForUpdateResult(ServerType, mvResult.Item2, ResultCode.SQLError, "UpdateSingleTableDomainDataAsync");
						}
					}
				}
				// Sections collect across calls until a call with isLastUpdate. Participations are
				// then replaced once for all of them and the set starts empty again.
				_updatedSections.Add(updatedTable.SectionLetterId);
				if(isLastUpdate) {
					var rslt = await ReplaceParticipationsLocked(_updatedSections, sectionMapping, "UpdateSingleTableDomainDataAsync");
					// A failed participation replace is only logged. This call still reports
					// success.
					if(rslt.Item1.HasError())
						CompositeErrorLogger.Error($"Replacing the participations for section(s) " +
												   $"'{string.Join(", ", _updatedSections)}' after a movement update failed: '{rslt.Item2}'.");
					_updatedSections = new HashSet<string>();
				}

				await EndUpdateAsync("UpdateSingleTableDomainDataAsync");
			} catch(Exception ex) {
				DebugLogger.Error(ex);
				ErrorLogger.Error(ex);
				await CancelUpdateAsync("UpdateSingleTableDomainDataAsync").ConfigureAwait(false);
				return ExternalErrorForUpdateResult(ServerType, ex, "UpdateSingleTableDomainDataAsync");
			} finally {
				ReleaseServerAccess();
			}
			// The success result is built after the finally has released server access.
			var ur = SuccessUpdateResult(ServerType, "UpdateSingleTableDomainDataAsync");
			ur.UpdatedSections.Add(this.CreateLogDataForUpdatedTable(updatedTable));
			return ur;
		}
		private async Task<(ResultCode, string)> SetBridgemateSettings(BridgemateModel bm) {
			BridgemateSettingsModel settingsModel = bm.Settings;
			// When no settings are present, or the application settings take priority, settings
			// are built from the application settings for this section and table.
			if(settingsModel?.Settings == null
					|| !settingsModel.Settings.Any()
					|| _applicationSettings.UseApplicationSettingsForBridgemate3) {
				// There is no setting sile or we have to ignore them
				var bm3Settings = (await BridgemateSettingsProvider.GetBridgemateSettingsAsync("", SettingsSource.FromAppSettings, bm.SectionLetterId, bm.TableNumberId))
					.First().Value.GetBM3SettingsDictionary();
				settingsModel = new BridgemateSettingsModel(bm.SectionLetterId, bm.TableNumberId, bm.Direction,
															bm3Settings);
				// Add bm3.WaitingForMovement
				settingsModel.Settings.AddOrEdit(
					"WaitingForMovement".Uncapitalize(),
					bm.KeepAlive ? Bm3KeepAliveOption.Continue.ToString() : Bm3KeepAliveOption.StopAtEndOfRound.ToString());
			}
			return (await InitializeBridgemateSettingsLockedAsync(settingsModel).ConfigureAwait(false));
		}
		public async Task<ServerUpdatedResult> UpdateBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings) {
			return new ServerUpdatedResult(await InitializeBridgemateSettingsAsync(singleBridgemateSettings));
		}

		public override async Task<(BridgemateServerType, ResultCode, string)> UploadPlayersAsync(PlayerListModel players) {
			// An empty or null list returns NoChanges without taking server access or opening an
			// update.
			if(players == null || players.Count == 0)
				return (ServerType, ResultCode.NoChanges, "");
			DebugLogger.Debug($"{_applicationSettings.ApplicationType}.{_nameProvider.Name(nameof(UploadPlayersAsync))}({players.Count} players.)");
			if(!(await GetServerAccessAsync(null, "UploadPlayersAsync")))
				return (ServerType, ResultCode.RequestTimeOut, "");
			try {
				await BeginUpdateAsync("UploadPlayersAsync");
				return await UploadPlayersLockedAsync(players).ConfigureAwait(false);
			} catch(Exception ex) {
				DebugLogger.Error(ex);
				ErrorLogger.Error(ex);
				await CancelUpdateAsync("UploadPlayersAsync");
				return (ServerType, ResultCode.FatalError, GetMessageFromInternalException(ex));
			} finally {
				ReleaseServerAccess();
			}
		}
#if false // repeats UpdateParticipationsAsync of Bridgemate3Communicator.SectionsAndParticipations.cs
		public async Task<(BridgemateServerType, ResultCode, string)> UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping) {
			// Only the first movement decides the section, table and round whose participations
			// are replaced. Null input or no movements returns NoChanges.
			var mov = movements?.Movements.FirstOrDefault();
			if(mov == null)
				return (ServerType, ResultCode.NoChanges, "");
			var sectionLetters = mov.SectionLetterId;
			var tableNumber = mov.TableNumberId;
			var roundNumber = mov.RoundId;
			// Access is requested with the round number, unlike the other calls here.
			if(!(await GetServerAccessAsync(roundNumber, nameof(UpdateParticipationsAsync))))
				return (ServerType, ResultCode.RequestTimeOut, "");
			try {
				await BeginUpdateAsync(nameof(UpdateParticipationsAsync));
				var result = await ReplaceParticipationsLocked(sectionLetters, sectionMapping, tableNumber, roundNumber).ConfigureAwait(false);
				await EndUpdateAsync(nameof(UpdateParticipationsAsync));
				return result.WithServerType(ServerType);
			} catch(Exception ex) {
				DebugLogger.Error(ex);
				ErrorLogger.Error(ex);
				await CancelUpdateAsync(nameof(UpdateParticipationsAsync));
				return (ServerType, ResultCode.FatalError, GetMessageFromInternalException(ex));
			} finally {
				ReleaseServerAccess();
			}
		}
#endif
		public async Task<(BridgemateServerType, ResultCode, string)> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping) {
			if(!(await GetServerAccessAsync(null, "SwapPlayersAsync")))
				return (ServerType, ResultCode.RequestTimeOut, "");
			try {
				await BeginUpdateAsync("SwapPlayersAsync");
				var result = await SwapPlayersLocked(sectionLetters, tableNumber, roundNumber, scoringSide).ConfigureAwait(false);
				await EndUpdateAsync("SwapPlayersAsync");
				return result.WithServerType(ServerType);
			} catch(Exception ex) {
				DebugLogger.Error(ex);
				ErrorLogger.Error(ex);
				await CancelUpdateAsync("SwapPlayersAsync");
				return (ServerType, ResultCode.FatalError, GetMessageFromInternalException(ex));
			} finally {
				ReleaseServerAccess();
			}
		}
		public async Task<ServerUpdatedResult> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords) {
			return new ServerUpdatedResult(await InitializeHandrecordDomainDataAsync(handrecords));
		}
		public async Task<ServerInitializationResult> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords) {
			// An empty list is rejected as WrongInterface before server access is requested.
			if(!handrecords.Any())
				return new ServerInitializationResult(ServerType, ResultCode.WrongInterface, true);
			DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(InitializeHandrecordDomainDataAsync)}({handrecords.Count} handrecords.)");
			if(!(await GetServerAccessAsync(null, "InitializeHandrecordDomainDataAsync")))
				return TimeOutResult(ServerType, "InitializeHandrecordDomainDataAsync");
			try {
				await BeginUpdateAsync("InitializeHandrecordDomainDataAsync").ConfigureAwait(false);
				var result = await InitializeHandRecordsLockedAsync(handrecords).ConfigureAwait(false);
				await EndUpdateAsync("InitializeHandrecordDomainDataAsync").ConfigureAwait(false);
				// Success or NoChanges from the locked call means success. Any other code is reported as
				// SQLError with the returned message.
				return !result.Item1.HasError() ? 
					SuccessInitResult(ServerType, "InitializeHandrecordDomainDataAsync") : InternalErrorInitResult(ServerType, result.Item2, ResultCode.SQLError, "InitializeHandrecordDomainDataAsync");
			} catch(Exception ex) {
				await CancelUpdateAsync("InitializeHandrecordDomainDataAsync").ConfigureAwait(false);
				return ExternalErrorInitResult(ServerType, ex, "InitializeHandrecordDomainDataAsync");
			} finally {
				ReleaseServerAccess();
			}
		}
#if false // repeats InitializeEventAsync of Bridgemate3Communicator.Initialization.cs
		public async Task<(BridgemateServerType, ResultCode, string)> InitializeEventAsync(SessionModel ev) {
			// Server access is keyed on the session id. The operation name used here differs from
			// the method name.
			if(!(await GetServerAccessAsync(ev.SessionId, "CreateEventAsync")))
				return (ServerType, ResultCode.RequestTimeOut, "");
			try {
				await BeginUpdateAsync("CreateEventAsync").ConfigureAwait(false);
				var result = await InitializeEventLockedAsync(ev).ConfigureAwait(false);
				await EndUpdateAsync("CreateEventAsync").ConfigureAwait(false);
				return result.WithServerType(ServerType);
			} catch(Exception ex) {
				await CancelUpdateAsync("CreateEventAsync").ConfigureAwait(false);
				return (ServerType, ResultCode.FatalError, GetMessageFromInternalException(ex));
			} finally {
				ReleaseServerAccess();
			}
		}
#endif
		// Non-interface functs
		private async Task<(ResultCode, string)> InitializeEventLockedAsync(SessionModel ev) {
			DebugLogger.Info($"Initialize event '{ev.Name}' ({ev.EventDate.ToLongDateString()})");
			// The session is stored under its GUID with its name and date, and the communication
			// result is converted to a result code and message.
			var result = await _bm3ServerClient.PutSessionAsync(ev.SessionGuid, ev.Name, ev.EventDate).ConfigureAwait(false);
			return ConvertCommunicationResult(result);
		}
		public async Task<SessionModel> FindEventAsync(string guid) {
			DebugLogger.Debug("Entering FindEvent in BM3Adapter");
			var result = await this._bm3ServerClient.FindEventAsync(guid).ConfigureAwait(false);
			DebugLogger.Trace("Returning from FindEvent in BM3Adapter");
			return result;
		}
		public async Task<SessionListModel> GetSessionsAsync() {
			DebugLogger.Debug("Entering GetEvents in Bm3Adapter");
			return await _bm3ServerClient.GetEventsAsync().ConfigureAwait(false);
		}
		#endregion
	}
}
