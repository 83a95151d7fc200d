/*
 * Reads the Bridgemate 2 server's new-buffer packets one at a time and turns them into event queue
 * items. It keeps calling the service until the server answers COMMANDEXECUTED. Each packet is
 * classified by its length and by status bits in its first bytes, and is then confirmed through
 * SendNewBufferConfirmation before the next read. The caller's getSectionLetters callback maps the
 * decoded authorized table number to section letters. Any exception ends the loop and is logged,
 * and the items collected up to that point are returned.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.Models.BridgemateModel;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Logging;
using BM3Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace BellaLin.Bridgemate2.Client
{
	/// <summary>
	/// Drains the server's new-buffer packets, decodes them into
	/// <see cref="EventQueueItem"/>s and confirms each packet.
	/// </summary>
	public class EventQueItemProcessor
	{
		/// <summary>
		/// The service that performs both the packet reads and the confirmations; GetNewDataAsync
		/// and SendNewBufferConfirmationAsync are interleaved on it for each packet.
		/// </summary>
		private readonly Bm2USBService _service;
		private static readonly Framework.Net5.Interfaces.ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
		private static readonly Framework.Net5.Interfaces.ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
		/// <summary>
		/// Errors logged here go to both the debug log and the error log.
		/// </summary>
		private static readonly Framework.Net5.Interfaces.ILoggingService CompositeErrorLogger
			= new CompositeLogger(DebugLogger, ErrorLogger);

		internal EventQueItemProcessor(Bm2USBService service)
		{
			_service = service ?? throw new ArgumentNullException(nameof(service));
		}

		/// <summary>
		/// Never throws: aborts, missing bytes and failed confirmations are caught, logged, and the
		/// partial list is returned.
		/// </summary>
		public async Task<List<EventQueueItem>> GetEventQueueItemsAsync(Func<int, string> getSectionLetters)
		{
			List<EventQueueItem> items = new();
			// Starting at NotSet makes the while condition true, so at least one packet read is
			// attempted.
			Bm2USBService.ServerResponse.ServerReply eventQueuItemRetrievalResult = Bm2USBService.ServerResponse.ServerReply.NotSet;

			try
			{
				while (eventQueuItemRetrievalResult != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)	// while not all new buffer packets are read
				{
					//get the next packet
					string? sectionLetters = null;
					int? tableNumber = null;
					(Bm2USBService.ServerResponse serverResponse, int scoringOrder) = await _service.GetNewDataAsync();
					eventQueuItemRetrievalResult = serverResponse.Result;

					// COMMANDEXECUTED means the buffer is drained; the continue re-tests the while
					// condition, which exits, so this reply is not confirmed.
					if (eventQueuItemRetrievalResult == Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
						continue;

					//is this a failure to connect?
					if (eventQueuItemRetrievalResult < Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED || serverResponse.ResultError || eventQueuItemRetrievalResult == Bm2USBService.ServerResponse.ServerReply.NEWBUFFERCORRUPT)
					{
						// Thrown for replies ordered below COMMANDEXECUTED, a set ResultError flag
						// or a corrupt buffer; the catch below ends the loop.
						throw new Exception($"Reading the event queue was aborted. Server reply: '{eventQueuItemRetrievalResult}', " +
											$"result error: {serverResponse.ResultError}.");
					}

					//is the server's new buffer full or overloaded?
					if (eventQueuItemRetrievalResult == Bm2USBService.ServerResponse.ServerReply.ERROR_NEWBUFFERFULL)	//new buffer full
					{
						// A full buffer carries no packet to decode, so it is only logged and
						// confirmed.
						CompositeErrorLogger.Error($"The new buffer of the Bridgemate 2 server is full ('{eventQueuItemRetrievalResult}'). " +
																	$"Data may have been lost: re-read all data from each table to collect any missing data.");
						await SendNewBufferConfirmation();
						continue;
					}

					if (serverResponse.NumberOfResponseBytes <= 0)
					{
						// A successful reply without payload cannot be classified, so reading
						// stops here.
						throw new Exception($"The server replied '{eventQueuItemRetrievalResult}' but sent no response bytes.");
					}

					byte[] result = serverResponse.ResultArray;

					// A payload of exactly one 0xFF byte is an overload signal rather than data;
					// it is logged, confirmed and skipped.
					if (result.Length == 1 && result.Single() == 0xFF)	//new buffer full
					{
						//packet contains "FF" only, signal the overload
						CompositeErrorLogger.Error("The new buffer of the Bridgemate 2 server signalled an overload (255). Data may have been lost: re-read all data from each table to collect any missing data.");
						await SendNewBufferConfirmation();
						continue;
					}

					if (result.Length >= 3)
					{
						(int AuthorizedTableNumber, int TableNumber) = BasSession.ConvertServerEntryBitsToLijnTafel(result[2], result[1], result[0]);
						tableNumber = TableNumber;
						sectionLetters = getSectionLetters(AuthorizedTableNumber);
					}

					//is this an entry packet?
					byte mask_00001111 = 0xF0;
					// Upper nibble of byte 1, e.g. result[1] = 0x35 gives 3. A one-byte packet
					// gets -1 and matches none of the tests below, so it is only confirmed.
					int statusData = result.Length >= 2 ? (result[1] & mask_00001111) >> 4 : -1;
					if(result.Length < 2)
					{
						DebugLogger.Debug($"Unrecognized single byte packet in the new buffer (value {result[0]}). " +
									  $"It is confirmed and skipped.");
					}

					// Three-byte packets with status 0 or 1 report a Bridgemate connecting or
					// disconnecting.
					if (result.Length == 3 && statusData <= 1)
                    {
						items.Add(HandleBridgemateConnectionEvent(sectionLetters!, tableNumber!.Value, statusData));
					}

					byte mask_00001100 = 0x0C;
					// Masking with 0x0C selects statuses 4 to 7, e.g. status 5 gives 0x04. These
					// statuses never equal 3, so they cannot also match the board-result tests
					// below.
					if ((result.Length == 11 || result.Length == 12) && (statusData & mask_00001100) == 0x04) //player numbers are set
					{
						// A 12-byte packet carries a clock round number in byte 3 and player
						// digits from byte 4 onwards. An 11-byte packet has no round (0), and its
						// digits start at byte 3.
						int clockRoundNumber = result.Length == 11 ? 0 : result[3];
						IEnumerable<byte> playerNumberBytes = clockRoundNumber == 0 ? result.Skip(3) : result.Skip(4);
						SetPlayerNumberEventQueueItem? eventItem = HandlePlayerNumberReceptionEvent(sectionLetters!, tableNumber!.Value, statusData, clockRoundNumber, playerNumberBytes);
						if (eventItem != null)
						{
							items.Add(eventItem);
						}
					}

					byte mask_00001111a = 0x0F;
					// True only when the status nibble is exactly 3; it selects both the five-byte
					// deletion and the twelve-byte save below.
					bool isBoardResultDeletion = (statusData & mask_00001111a) == 0x03;

					if (result.Length == 5 && isBoardResultDeletion)
					{
						// Bytes 3 and 4 follow the three table bytes.
						int roundNumber = result[3];
						int boardNumber = result[4];
						DeleteBoardResultEventQueueItem eventItem = HandleBoardResultDeletion(sectionLetters!, tableNumber!.Value, roundNumber, boardNumber);
						items.Add(eventItem);
					}

					//save a board
					if (result.Length == 12 && isBoardResultDeletion)
					{
						// Drops the three table bytes, leaving the nine bytes that
						// HandleBoardResultReception indexes 0 to 8.
						byte[] serverResult = result.Skip(3).ToArray();
						SaveBoardResultEventQueueItem eventItem = HandleBoardResultReception(sectionLetters!, tableNumber!.Value, serverResult);
						items.Add(eventItem);
					}

					//get a new handrecord
					bool isHandrecord = result.Length >= 2 && (result[0] & 0b1000_0000) == 0 && (result[1] & 0b1000_0000) == 0;
					// Fifteen bytes: scoring group, board number and thirteen bytes of hand data.
					// A top bit set in byte 0 or 1 excludes the packet.
					if (result.Length == 15 && isHandrecord)
					{
						byte[] contractData_skip_SPC_BNR = result.Skip(2).ToArray();
						int scoringGroupId = result[0];
						int boardNumber = result[1];
						SetHandRecordBoardEventQueueItem eventItem = HandleHandrecordReception(scoringGroupId, boardNumber, contractData_skip_SPC_BNR);
						items.Add(eventItem);
					}

					if(result.Length == 2  && isHandrecord)
					{
						int boardNumber = result[1] & 0b0111_1111;
						int scoringGroupId = result[0] & 0b0111_1111;
						// A two-byte packet with both top bits clear deletes the hand record of
						// that board and scoring group. It has no section or table.
						DeleteHandRecordBoardEventQueueItem eventItem = new DeleteHandRecordBoardEventQueueItem("", -1, B3I_Source.Bridgemate2Server, boardNumber, scoringGroupId);
						items.Add(eventItem);
					}

					byte mask_1111000 = 0xF0;
					bool donotknowyet = result.Length >= 4 && result.Length <= 61 && (result[1] & mask_1111000) == 0x80;
					// Bidding or play packets are recognised but produce no item; they are still
					// confirmed below.
					if (donotknowyet)
					{
						DoNothingWithBiddingOrPlayData();
					}

					//td call
					byte mask_11110000 = 0xF0;
					// Four bytes with a zero upper nibble in byte 1 is a TD call; byte 3 holds the
					// round.
					if (result.Length == 4 && (result[1] & mask_11110000) == 0x00)
					{
						int roundNumber = result[3];
						CallTDEventQueueItem eventItem = HandleTdCall(sectionLetters!, tableNumber!.Value, roundNumber);
						items.Add(eventItem);
					}

					// confirm the packet
					await SendNewBufferConfirmation();

					// reset values for the next packet to prevent unintentional re-use
					sectionLetters = null;

				}

			}
			catch(Exception ex)
			{
				// Also reached when a confirmation fails.
				CompositeErrorLogger.Error(ex);
			}

			return items;
		}

		private ConnectionEventQueueItem HandleBridgemateConnectionEvent(string sectionLetters, int tableNumber, int statusData)
		{
			// Status 1 gives a disconnect and status 0 a connect. The direction is always North
			// because the packet identifies only the table.
			return statusData == 1
				? new DisconnectEventQueueItem("", -1, B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, B3I_Direction.North, "")
				: new ConnectEventQueueItem("", -1, B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, B3I_Direction.North, ConnectEventQueueItem.ConnectOption.None, ConnectionMode.Normal, "");
		}

		private SetPlayerNumberEventQueueItem? HandlePlayerNumberReceptionEvent(string sectionLetters, int tableNumber, int statusByte, int roundNumber, IEnumerable<byte> playerNumberBytes)
		{
			// The low two bits of the status nibble select the seat whose numbers were entered.
			BasSession.Bridgemate2PlayerDirection direction = (BasSession.Bridgemate2PlayerDirection)(statusByte & 0b_00_00_00_11);
			SetPlayerNumberEventQueueItem? eventItem = null;

			// A single byte means no player number was entered, and null is returned so the caller
			// adds nothing.
			if (playerNumberBytes.Count() > 1) // 1 byte means no player numbers
			{
				string playerNumber = string.Empty;
				foreach (byte playerNumberByte in playerNumberBytes)
				{
					// Each byte holds two digits, low nibble first, each stored as digit + 1, and
					// a zero nibble ends the number. For example, 0x32 yields "1" then "2".
					int digit1 = playerNumberByte & 0b00001111;
					if (digit1 == 0)
						break;
					playerNumber = playerNumber + (digit1 - 1).ToString();
					int digit2 = (playerNumberByte & 0b11110000) >> 4;
					if (digit2 == 0)
						break;
					playerNumber = playerNumber + (digit2 - 1).ToString();
				}
				eventItem = new SetPlayerNumberEventQueueItem("", -1, B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, B3I_Direction.North, roundNumber, B3I_Moment.Clock, playerNumber, direction.ToBridgemate3Direction());
			}

			return eventItem;
		}

		private DeleteBoardResultEventQueueItem HandleBoardResultDeletion(string sectionLetters, int tableNumber, int roundNumber, int boardNumber)
		{
			DeleteBoardResultEventQueueItem eventItem = new DeleteBoardResultEventQueueItem("", -1, B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, 
				B3I_Direction.North, roundNumber, boardNumber, null);
			return eventItem;
		}

		private SaveBoardResultEventQueueItem HandleBoardResultReception(string sectionLetters, int tableNumber, byte[] contractData)
		{
			// A turned score has the low six bits of the contract byte equal to 0x0F and a nonzero
			// result byte.
			bool isTurnedScore = (contractData[7] & 0b_00_11_11_11) == 0x0F && contractData[6] != 0x00;
			// Byte 1 packs an abort flag in its top bit and the tricks taken in its low seven
			// bits.
			bool abortRound = (contractData[1] & 0b10_00_00_00) == 0b10_00_00_00;

			byte boardNumberBridgemate2 = contractData[0];
			int takenTricks = contractData[1] & 0b01111111;

			byte pairNumberBridgemate2 = contractData[2];
			byte lineNumber = contractData[3];
			byte tableNumber2 = contractData[4];

			byte contractResultBridgemate2 = contractData[6];
			byte contractDataBridgemate2 = contractData[7];
			byte playerNumbers = contractData[8];

			(int pairNZnr, int pairNOW) = BasSession.ConvertServerPaarBitsToPaarNZOW(pairNumberBridgemate2, lineNumber, tableNumber2);

			(BridgeContract contract, bool needsOpenerConversion) =
					BasSession.DecideContractResult(contractResultBridgemate2, contractDataBridgemate2, playerNumbers);

			// Create the save operation and add it to the queue
			SaveBoardResultEventQueueItem item = new("", -1,  B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, B3I_Direction.North, boardNumberBridgemate2, takenTricks, 
						contract, needsOpenerConversion, isTurnedScore, pairNZnr, pairNOW, null, null, null, null, null, abortRound, SuspicionLevel.None);
			return item;
		}

		private SetHandRecordBoardEventQueueItem HandleHandrecordReception(int scoringGroupId, int boardNumber, IEnumerable<byte> handrecordBytes)
		{
			// Decoding of the thirteen hand bytes is left entirely to BasServer.
			BridgeHandrecord handrecord = BasServer.DecodeHandRecordBytes(handrecordBytes);
			return new SetHandRecordBoardEventQueueItem("", -1, B3I_Source.Bridgemate2Server, scoringGroupId, boardNumber, handrecord);
		}

		/// <summary>
		/// Intentionally empty so that bidding and play packets fall through to confirmation.
		/// </summary>
		private void DoNothingWithBiddingOrPlayData()
		{
		}

		private CallTDEventQueueItem HandleTdCall(string sectionLetters, int tableNumber, int roundNumber)
		{
			return new CallTDEventQueueItem("", -1, B3I_Source.Bridgemate2Server, sectionLetters, tableNumber, B3I_Direction.North, roundNumber, true);
		}

		// send confirmation of receipt of the new buffer result to the server
		private async Task SendNewBufferConfirmation()
		{
			// The server only advances to the next packet after this confirmation. Any reply other
			// than COMMANDEXECUTED throws, and the caller's catch stops the read loop.
			var confirmationNewBuffer = await _service.SendNewBufferConfirmationAsync();
			if (confirmationNewBuffer.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
			{
				throw new Exception($"Confirmation of the read new buffer packet failed: '{confirmationNewBuffer.Result}'. " +
						$"The packet will be offered again on the next poll.");
			}
		}
	}
}
