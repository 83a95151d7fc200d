/*
 * Registers one table on the Bridgemate 2 server, maps server replies to this library's result
 * types, and lists the tables and players the server currently holds. AddBridgemateToServer sends
 * a fixed sequence of service calls: add the entry, set the group, apply the settings, send the
 * first pair numbers and the rounds, then make the unit operational. It stops at the first reply
 * that is not COMMANDEXECUTED. The HandleExecutionResult family shares one reply-to-outcome
 * mapping and wraps it in different result shapes. GetFilteredPlayersAsync builds on
 * GetFilteredBridgematesAsync, and the interface regions forward explicit members to the base
 * class or to same-named methods.
 */
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;

using static BellaLin.Bridgemate2.Client.BasSession;

using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using BellaLin.Bridgemate3.Infrastructure.Extensions;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator :
	BridgemateServerCommunicator,
	IServerCommunication,
	IBridgemateServer,
	ITableManagement,
	IEquatable<IServerCommunication>,
	IDisposable
{
	/// <summary>
	/// Each step returns a failure message as soon as its reply is not COMMANDEXECUTED. Steps that
	/// already succeeded are not undone, so a failure midway can leave a partly configured entry on
	/// the server.
	/// </summary>
	private async Task<(ResultCode resultCode, string text)> AddBridgemateToServer(SectionModel section, BridgeTableModel table, List<byte> settingsBytes)
	{
		section = section ?? throw new ArgumentNullException(nameof(section));
		table = table ?? throw new ArgumentNullException(nameof(table));
		var sectionNumber = section.SectionLetterId.ConvertToSectionNumber();
		var tableNumber = table.TableNumberId;
		var addResponse = await _service.AddBridgemateEntryToServerAsync(sectionNumber, tableNumber);
		if (addResponse.Result != ServerResponse.ServerReply.COMMANDEXECUTED) return (ResultCode.Fail, $"Table {section.SectionLetterId}{tableNumber} was not added to the Bridgemate 2 server");
		// View2PairsOnBridgemate sections use the table's own group number; all other scoring
		// types use the section's scoring group. The byte cast keeps only the low byte, so the
		// value is expected to be in the range 0 to 255.
		var groupNumber = section.IntendedScoringType == ScoringTypes.View2PairsOnBridgemate ? table.GroupNumber : section.ScoringGroupId;
		var groupResponse = await _service.SetBridgemateGroupNumberAsync(sectionNumber, tableNumber, (byte)groupNumber);
		if (groupResponse.Result != ServerResponse.ServerReply.COMMANDEXECUTED) return (ResultCode.Fail, $"The groupnumber {section.ScoringGroupId} could not be set for table {section.SectionLetterId}{table.TableNumberId}.");
		var settingsResponse = await _service.SetSpecificSettingAsync(sectionNumber, tableNumber, settingsBytes);
		if (settingsResponse.Result != ServerResponse.ServerReply.COMMANDEXECUTED) return (ResultCode.Fail, $"Table {section.SectionLetterId}{tableNumber} was not added to the Bridgemate 2 server");
		// Ordering by RoundId uploads rounds in ascending order, whatever order table.Rounds holds
		// them in.
		foreach (var round in table.Rounds.OrderBy(r => r.RoundId))
		{
			// Pair numbers come from the movement as planned before the official session start,
			// not from any later change.
			var movement = round.GetMovement(B3I_Moment.BeforeOfficialStartOfSession);
			// First pair numbers are sent only for the round whose id is 1, and even when that
			// round is empty. If no round has id 1, this call is never made.
			if (round.RoundId == 1)
			{
				if ((await _service.SetFirstPairNumbersAsync(sectionNumber, tableNumber, movement.PairNorthSouth, movement.PairEastWest)).Result !=
				    ServerResponse.ServerReply.COMMANDEXECUTED)
					return (ResultCode.Fail, $"First pair numbers NS:{movement.PairNorthSouth}, EW: {movement.PairEastWest} could not be uploaded for table {section.SectionLetterId}{tableNumber}");
			}

			// Empty rounds are skipped, so the server receives only rounds that have boards. A
			// table whose rounds are all empty is still activated.
			if (!round.IsEmpty)
			{
				var boardIds = round.BoardModel.BoardIds;
				boardIds.AreIncremental();
				if ((await _service.AddRoundToBridgemateInServerAsync(sectionNumber, tableNumber, round.RoundId, movement.PairNorthSouth, movement.PairEastWest, round.GetBoardIds()))
				    .Result != ServerResponse.ServerReply.COMMANDEXECUTED)
					return (ResultCode.Fail, $"Round {round.RoundId} could not be added to table {section.SectionLetterId}{tableNumber}");
			}
		}
		// Activation comes last, after every non-empty round has been accepted.
		var activateResponse = await _service.MakeBridgemateOperationalAsync(sectionNumber, tableNumber);
		if (activateResponse.Result != ServerResponse.ServerReply.COMMANDEXECUTED) return (ResultCode.Fail, $"Could not activate the Bridgemate on table {section.SectionLetterId}{tableNumber}");
		return SuccessResponse("AddBridgemateToServer");
	}

	/// <summary>
	/// Both executed replies count as Success. The empty-index and missing-round replies become
	/// Missing, and any other reply becomes Fail.
	/// </summary>
	private (ResultCode resultCode, string text) HandleExecutionResult(ServerResponse.ServerReply reply)
	{
		switch (reply)
		{
			case ServerResponse.ServerReply.COMMANDEXECUTED:
				return (ResultCode.Success, "executed");
			case ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE:
				return (ResultCode.Success, "executed");
			case ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX:
			case ServerResponse.ServerReply.ERROR_ROUNDDOESNOTEXIST:
				return (ResultCode.Missing, "non existing entry");
			default:
				return (ResultCode.Fail, "error");
		}
	}

	/// <summary>
	/// Uses the same mapping as HandleExecutionResult. isInitialized is true only for the two
	/// executed replies.
	/// </summary>
	private ServerInitializationResult HandleExecutionResultAsInitResult(ServerResponse.ServerReply reply)
	{
		switch (reply)
		{
			case ServerResponse.ServerReply.COMMANDEXECUTED:
				return new ServerInitializationResult(ServerType, ResultCode.Success, isInitialized: true);
			case ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE:
				return new ServerInitializationResult(ServerType, ResultCode.Success, isInitialized: true);
			case ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX:
			case ServerResponse.ServerReply.ERROR_ROUNDDOESNOTEXIST:
				return new ServerInitializationResult(ServerType, ResultCode.Missing, isInitialized: false);
			default:
				return new ServerInitializationResult(ServerType, ResultCode.Fail, isInitialized: false);
		}
	}

	private ServerUpdatedResult HandleExecutionResultAsUpdateResult(ServerResponse.ServerReply reply)
	{
		// The update result is built from the init result, so it follows the same reply mapping.
		var initResult = HandleExecutionResultAsInitResult(reply);
		return new ServerUpdatedResult(initResult);
	}

	private (BridgemateServerType, ResultCode resultCode, string text) HandleExecutionResult(BridgemateServerType serverType, ServerResponse.ServerReply reply)
	{
		// Maps the reply, then tags it with this instance's ServerType through
		// PrependServerTypeTo.
		var result = HandleExecutionResult(reply);
		return PrependServerTypeTo(result);
	}

	/// <summary>
	/// Makes one server call for each table and each direction in BasSession.AllDirections. An
	/// empty sectionLetters searches all sections. With a playerNumber, the method returns a
	/// one-element list at the first seat whose number matches, or an empty list if none matches.
	/// </summary>
	private async Task<List<(PlayerModel playerModel, string sectionLetters, int tableNumber, Bridgemate2PlayerDirection direction)>> GetFilteredPlayersAsync(string sectionLetters = "", string playerNumber = "")
	{
		var players = new List<(PlayerModel playerModel, string sectionLetters, int tableNumber, Bridgemate2PlayerDirection direction)>();
		var searchById = !playerNumber.IsNullOrWhiteSpace();

		var bridgemates = await GetFilteredBridgematesAsync(sectionLetters);
		foreach (var bridgemate in bridgemates)
		{
			foreach (var direction in BasSession.AllDirections)
			{
				var response = await _service.GetPlayerNumberNamesAsync(bridgemate.SectionLetterId.ConvertToSectionNumber(), bridgemate.TableNumberId, direction);
				// This check relies on the order of the reply enum: any reply at or above
				// COMMANDEXECUTED_RESULTBYTE is treated as a seat holding a player.
				if (response.response.Result >= ServerResponse.ServerReply.COMMANDEXECUTED_RESULTBYTE)
				{
					var foundPlayer = (playerModel: new PlayerModel(response.playernumber, B3I_Source.Ui) { LastName = response.playername },
						sectionLetters: bridgemate.SectionLetterId, tableNumber: bridgemate.TableNumberId, direction);

					if (searchById)
					{
						// On a mismatch, the search moves on to the next direction rather than
						// adding the player.
						if (response.playernumber != playerNumber) continue;
						players.Add(foundPlayer);
						return players;
					}

					players.Add(foundPlayer);
				}
			}
		}

		return players;
	}

	/// <summary>
	/// Fetches the server's table list once, then filters it lazily. The section filter applies
	/// only when sectionLetterId is not blank, and the table filter only when tableNumberId has a
	/// value. With the defaults, every table is returned. Each returned model carries only its
	/// section letters and table number.
	/// </summary>
	private async Task<IEnumerable<BridgeTableModel>> GetFilteredBridgematesAsync(string sectionLetterId = "", int? tableNumberId = null)
	{
		var filterOnSection = !sectionLetterId.IsNullOrWhiteSpace();
		var filterOnTable = tableNumberId is not null;
		return (await _service.GetServerBridgemateList(false))
			.Select(info => new { info, sectionLetter = info.SectionNumber.ConvertToSectionLetters() })
			.Select(b => new { b, b.info.TableNumber })
			.Where(b => !filterOnSection || b.b.sectionLetter == sectionLetterId)
			.Where(b => !filterOnTable || b.TableNumber == tableNumberId)
			.Select(b => new BridgeTableModel() { SectionLetterId = b.b.sectionLetter, TableNumberId = b.TableNumber });
	}

	/// <summary>
	/// Two communicators are equal when their ServerType matches. other must also implement
	/// IBridgemateServer, or the cast throws.
	/// </summary>
	public bool Equals(IServerCommunication? other)
	{
		if (ReferenceEquals(this, other)) return true;
		if (other is null) return false;
		return this.ServerType == ((IBridgemateServer)other).ServerType;
	}

	protected (BridgemateServerType, ResultCode resultCode, string text) PrependServerTypeTo((ResultCode resultCode, string text) returnValue) => new(ServerType, returnValue.resultCode, returnValue.text);

	#region IServerCommunication

	/// <summary>
	/// The explicit members of both interfaces read and write the same base-class state, so a
	/// change made through one interface is visible through the other.
	/// </summary>
	bool IServerCommunication.IsInitialized => base.IsInitialized;
	ServerSyncStatus IServerCommunication.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }
	bool IServerCommunication.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
	bool IServerCommunication.HasError { get => base.HasError; set => base.HasError = value; }
	Task<(BridgemateServerType, ResultCode, string)> IServerCommunication.SoftResetAsync(byte resetOptions) => SoftResetAsync(resetOptions);
	Task<(BridgemateServerType, ResultCode, string)> IServerCommunication.UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping) => UpdateParticipationsAsync(movements);

	#endregion

	#region IBridgemateServer

	string IBridgemateServer.TypeDescription => base.TypeDescription;
	ServerSyncStatus IBridgemateServer.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }
	string IBridgemateServer.Registree { get => base.Registree; set => base.Registree = value; }
	bool IBridgemateServer.EnableMTP { get => base.EnableMTP; set => base.EnableMTP = value; }
	bool IBridgemateServer.PermanentMtpState { get => base.PermanentMtpState; set => base.PermanentMtpState = value; }
	bool IBridgemateServer.IsInitialized => base.IsInitialized;
	bool IBridgemateServer.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
	bool IBridgemateServer.HasError { get => base.HasError; set => base.HasError = value; }

	/// <summary>
	/// Logs the reply and rewrites ERROR_EMPTYBRIDGEMATEINDEX in place to COMMANDEXECUTED, so
	/// callers treat removing an absent table as success. All other replies are left unchanged.
	/// </summary>
	internal static void IgnoreMissingBridgemateOnRemove(string sectionLetter, int tableNumber, ServerResponse response)
	{
		switch (response.Result)
		{
			case ServerResponse.ServerReply.ERROR_EMPTYBRIDGEMATEINDEX:
				DebugLogger.Debug($"Attempt to remove non existing Bridgemate {sectionLetter}{tableNumber}");
				response.Result = ServerResponse.ServerReply.COMMANDEXECUTED;
				break;
		}
	}
	

	#endregion

	#region ITableManagement

	/// <summary>
	/// Both members forward to the class's own methods with the same arguments.
	/// </summary>
	Task<ResultCode> ITableManagement.ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers) => ResetBridgematesAsync(section, tableNumbers);
	Task<ResultCode> ITableManagement.ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers) => ResetSettingsOnBridgematesAsync(section, tableNumbers);

	#endregion
}
