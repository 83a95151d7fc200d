/*
 * Converts a Bridgemate2BwsModel read from a BWS database into a ModelBasedEventData holding
 * players, sessions with sections, scoring groups with hand records, tables with bridgemates and
 * rounds, and paired board results. The static helpers each translate one entity or code (seat
 * letters, denominations, scoring types, contract and lead-card text) and can be called on their
 * own. Convert is the instance entry point: it stores the input in _bm2Model, which SectionMapping
 * and the Extract methods read, so Convert must run before any of them. Inside Convert the order
 * matters: events come before scoring groups because ExtractEvents assigns group numbers, and
 * tables come before movements because ExtractMovements walks the tables already attached to each
 * section model. The internal helpers turn player numbers and board results into event-queue items
 * numbered from zero per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BwsScoringTypes = BellaLin.Bridgemate3.DapperBwsProvider.Entities.Section.BwsScoringTypes;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using Handrecord=BellaLin.Bridgemate3.DapperBwsProvider.Entities.Handrecord;
using System.ComponentModel.Design;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
	public class Bm2ToBm3Converter : IBwsConversion<Bridgemate2BwsModel, ModelBasedEventData>
	{
		/// <summary>
		/// Assigned only by Convert and null until then; SectionMapping, ExtractPlayers and the
		/// private Extract methods all dereference it.
		/// </summary>
		private Bridgemate2BwsModel _bm2Model;
		/// <summary>
		/// Set once in the constructor and never null; ExtractEvents and ExtractScoringGroups pass
		/// it on to pick the scoring type.
		/// </summary>
		private readonly IScoreSettings _scoreSettings;

		/// <summary>
		/// Case-insensitive because the char is upper-cased first, so 'e' gives East; any other
		/// character, including a space, gives Unknown.
		/// </summary>
		public static B3I_Direction ConvertToDirection(char direction)
		{
			var returnValue = B3I_Direction.Unknown;
			switch (char.ToUpper(direction))
			{
				case 'N': returnValue = B3I_Direction.North; break;
				case 'E': returnValue = B3I_Direction.East; break;
				case 'S': returnValue = B3I_Direction.South; break;
				case 'W': returnValue = B3I_Direction.West; break;
			}

			return returnValue;
		}

		/// <summary>
		/// Accepts a single seat or a side code, matched case-insensitively; a side maps to its
		/// first seat, so "NS" gives North and "ew" gives East. Null falls through the
		/// null-conditional to the default, as do empty and any other text, all giving Unknown.
		/// </summary>
		public static B3I_Direction ConvertToDeclarer(string direction)
		{
			var returnValue = B3I_Direction.Unknown;
			switch (direction?.ToUpper())
			{
				case "NS":
				case "N": returnValue = B3I_Direction.North; break;
				case "EW":
				case "E": returnValue = B3I_Direction.East; break;
				case "S": returnValue = B3I_Direction.South; break;
				case "W": returnValue = B3I_Direction.West; break;
				case "":
				default: returnValue = B3I_Direction.Unknown; break;
			}

			return returnValue;
		}

		/// <summary>
		/// Converts the declaring side as found in the BWS to the appropriate scoring side enum
		/// </summary>
		/// <param name="declaringSide">the input value: NS or EW</param>
		/// <returns>one of the ScoringSide enum values</returns>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public static B3I_ScoringSide ConvertToScoringSide(string declaringSide)
		{
			// Matching here is case-sensitive, unlike ConvertToDeclarer: "ns" throws while "NS"
			// gives NorthSouth. Null and empty count as NorthSouth rather than failing.
			switch (declaringSide)
			{
				case "NS":
				case "N":
				case "S":
				case "":
				case null:
					return B3I_ScoringSide.NorthSouth;
				case "EW":
				case "E":
				case "W":
					return B3I_ScoringSide.EastWest;
				default:
					throw new ArgumentOutOfRangeException($"Invalid declaringside: '{declaringSide}'");
			}
		}

		/// <summary>
		/// Case-sensitive; "nt" or "s" give Unknown, so ConvertToNaturalResult upper-cases the
		/// token before calling this.
		/// </summary>
		public static B3I_Denomination ConvertToDenomination(string denomination)
		{
			switch (denomination)
			{
				case "NT": return B3I_Denomination.NotTrump;
				case "S": return B3I_Denomination.Spades;
				case "H": return B3I_Denomination.Hearts;
				case "D": return B3I_Denomination.Diamonds;
				case "C": return B3I_Denomination.Clubs;
				default: return B3I_Denomination.Unknown;
			}
		}

		/// <summary>
		/// Only 1 and 2 are recognised; 0, negative values and anything above 2 all give Both.
		/// </summary>
		public static WinnersType ConvertWinners(int winners)
		{
			switch (winners)
			{
				case 1: return WinnersType.One;
				case 2: return WinnersType.TwoWinners;
				default: return WinnersType.Both;
			}
		}

		/// <summary>
		/// Only Teams becomes an IMP game; Butler and XIMP are grouped with Pairs as Matchpoints,
		/// and any other value also falls back to Matchpoints.
		/// </summary>
		public static GameTypes ConvertGameType(BwsScoringTypes bwsscoringtype)
		{
			switch (bwsscoringtype)
			{
				case BwsScoringTypes.Pairs:
				case BwsScoringTypes.Butler:
				case BwsScoringTypes.XIMP:
					return GameTypes.Matchpoints;
				case BwsScoringTypes.Teams:
					return GameTypes.IMP;
				default:
					return GameTypes.Matchpoints;
			}
		}

		public static ScoringTypes ConvertToScoringType(BwsScoringTypes bwsscoringtype, IScoreSettings scoreSettings)
		{
			// A setting value of exactly 2 selects the "plus" variant of Butler or cross-IMP
			// scoring; every other value selects the plain variant.
			var bAverageIsAveragePlus = scoreSettings.AveragePlusButlerImps == 2;
			var xAveragesAreAP = scoreSettings.AveragePlusCrossImps == 2;

			switch (bwsscoringtype)
			{
				case BwsScoringTypes.Pairs: // Pairs
					return ScoringTypes.Matchpoints;

				case BwsScoringTypes.Butler: // Butler
					// The Butler variant depends on how percentages are shown and on the averages
					// flag; for example ShowResultsAs49_95Percent with AveragePlusButlerImps of 2
					// yields NeubergMoodyPlus, and any unlisted option behaves like
					// ShowResultsAs88_100Percent.
					switch (scoreSettings.DateScoreCalculationOption)
                    {
						case DateScoreCalculationOption.ShowResultsAs88_100Percent:
							return bAverageIsAveragePlus ? ScoringTypes.ButlerPlus : ScoringTypes.ButlerPercentage;
						case DateScoreCalculationOption.ShowResultsAs49_95Percent:
							return bAverageIsAveragePlus ? ScoringTypes.NeubergMoodyPlus : ScoringTypes.NeubergMoody;
						case DateScoreCalculationOption.ShowResultsAs60_156Percent:
							return bAverageIsAveragePlus ? ScoringTypes.Butler : ScoringTypes.Percentage;
						default:
							return bAverageIsAveragePlus ? ScoringTypes.ButlerPlus : ScoringTypes.ButlerPercentage;
					}

				case BwsScoringTypes.XIMP : // XIMP/CrossIMP
					// Cross-IMP needs two choices: whether totals are shown picks the totalled or
					// not-totalled family, and the averages flag picks CrossImp over ValueImp
					// within it.
					if (scoreSettings.ShowTotalCrossImps)
                    {
						return xAveragesAreAP ? ScoringTypes.CrossImp : ScoringTypes.ValueImp;
					}
					else
                    {
						return xAveragesAreAP ? ScoringTypes.CrossImpNotTotalled : ScoringTypes.ValueImpNotTotalled;
					}

				// Teams ignores every score setting and is always scored as not-totalled
				// cross-IMPs.
				case BwsScoringTypes.Teams:
					{
						return ScoringTypes.CrossImpNotTotalled;
					}

			default:
					return ScoringTypes.Matchpoints;
			}
		}

		public static SessionModel ConvertToSession(Session session)
		{
			// EventDate joins the date part of Date with the time of day of Time, so a Date at
			// midnight and a Time holding 19:30 give that day at 19:30.
			return new SessionModel(session.GUID, session.Name)
			{
				EventDate = session.Date.Date + session.Time.TimeOfDay,
				ShowInApp = session.ShowInApp
			};
		}

		public static SectionModel ConvertToSection(Entities.Section section, string sessionGuid, int groupNumber, BwsScoringTypes scoringType, IScoreSettings scoreSettings)
		{
			// GameType comes from the entity's own ScoringType while IntendedScoringType comes
			// from the scoringType argument; ExtractEvents passes the same value for both. A null
			// IsCombiSection becomes false.
			return new SectionModel(sessionGuid, section.Letter, groupNumber)
			{
				SectionName = section.Letter,
				Winners = ConvertWinners(section.Winners),
				GameType = ConvertGameType(section.ScoringType),
				IntendedScoringType = ConvertToScoringType(scoringType, scoreSettings),
				IsCombiSection = section.IsCombiSection.GetValueOrDefault(),
				OnlineEventGuid = section.OnlineEventGUID,
				OnlineEventRoundDuration = (int) section.OnlineEventRoundDuration,
				MissingPair = section.MissingPair
			};
		}

		public Dictionary<int, string> SectionMapping
		{
			// Rebuilt on every read from all sections of all sessions, keyed by section ID;
			// ToDictionary throws if two sections share an ID. Reads _bm2Model, so it is only
			// usable after Convert.
			get { return _bm2Model.Sessions.SelectMany(session => session.Sections).OrderBy(section => section.Letter).ToDictionary(s => (int)s.ID, s => s.Letter); }
		}

		public static BridgeTableModel ConvertToTable(Tables table, Dictionary<int, string> sectionMapping, bool setClientUpdate = false, bool setServerUpdate = false)
		{
			// The section letter comes from sectionMapping, which throws KeyNotFoundException for
			// an unmapped section. Round fields are filled only for client updates:
			// UpdateFromRound when no special update is flagged, and DeleteMovementFromRound as
			// the absolute UpdateFromRound when movement deletion is requested, so an
			// UpdateFromRound of -3 gives 3.
			var tableModel = new BridgeTableModel(sectionMapping[table.Section], table.Table)
			{ 
				HasClientUpdate = setClientUpdate, 
				HasServerUpdate = setServerUpdate, 
				GroupNumber = table.Group, 
				KeepBridgematesAlive = table.KeepBridgematesAlive, 
				DeletionRequested = table.DeletionRequested,
				SettingsUpdateRequested = table.SettingsUpdateRequested,
				ResetRequested = table.ResetRequested,
				KeepAliveUpdateRequested = table.KeepAliveUpdateRequested,
				UpdateFromRound = setClientUpdate && !table.HasSpecialUpdate ? table.UpdateFromRound : 0,
				DeleteMovementFromRound = setClientUpdate && table.MovementDeletionRequested ? Math.Abs(table.UpdateFromRound) : 0
			};
			return tableModel;
		}

		/// <summary>
		/// Creates a Table for which no other update is already in transit
		/// </summary>
		public static BridgeTableModel ConvertToTable(PlayerNumbers playerNumbers, Dictionary<int, string> sectionMapping, bool setClientUpdate = false, bool setServerUpdate = false)
		{
			// Marks the table as carrying name changes only and clears every other request flag;
			// an updated entry at round 0 is raised to round 1, while round 4 stays 4, and an
			// un-updated one gets 0.
			var tableModel = new BridgeTableModel(sectionMapping[playerNumbers.Section], playerNumbers.Table)
			{
				HasClientUpdate = setClientUpdate,
				HasServerUpdate = setServerUpdate,
				HasNamesChangesOnly = true,
				DeletionRequested = false,
				SettingsUpdateRequested = false,
				ResetRequested = false,
				UpdateFromRound = playerNumbers.Updated ? Math.Max(1, playerNumbers.Round) : 0,
				DeleteMovementFromRound = 0,
			};
			return tableModel;
		}

		public static RoundModel ConvertToRound(BellaLin.Bridgemate3.DapperBwsProvider.Entities.RoundData roundDatum, Dictionary<int, (string SectionLetter, int PairIndex)> sectionMapping)
		{
			// Each mapping value pairs the section letter with the pair number that stands for the
			// missing pair; a pair equal to it is written as 0, so with missing pair 7 an NSPair
			// of 7 becomes PairNorthSouth 0.
			var sectionLetter = sectionMapping[roundDatum.Section].SectionLetter;
			var missingPair = sectionMapping[roundDatum.Section].PairIndex;
			var tableNumber = roundDatum.Table;
			var roundNumber = roundDatum.Round;
			var boards = roundDatum.GetBoardNumbers();
			var roundModel = new RoundModel(sectionLetter, tableNumber, roundNumber, boards, null);

			var movementModel = new MovementModel(sectionLetter, tableNumber, roundNumber, B3I_Moment.ViewingBoards)
			{
				PairNorthSouth = roundDatum.NSPair == missingPair ? 0 : roundDatum.NSPair,
				PairEastWest = roundDatum.EWPair == missingPair ? 0 : roundDatum.EWPair,
			};
			roundModel.Movements.Add(movementModel);

			return roundModel;
		}

		public static Infrastructure.Models.PlayerModel ConvertToPlayer(PlayerNumbers bm2Player, (string SectionLetter, int TableNumber, B3I_Direction Direction, int round) generatedKey)
		{
			// The generated key ties the player to a section, table, seat and round; the two
			// overloads below build the player without such a key.
			var playerModel = new Infrastructure.Models.PlayerModel(bm2Player.NumberId, B3I_Source.Bm2, generatedKey);
			playerModel.AssignFirstAndLastNames(bm2Player.Name);
			return playerModel;

		}

		public static Infrastructure.Models.PlayerModel ConvertToPlayer(PlayerNumbers bm2Player)
		{
			var playerModel = new Infrastructure.Models.PlayerModel(bm2Player.NumberId, B3I_Source.Bm2);
			playerModel.AssignFirstAndLastNames(bm2Player.Name);
			return playerModel;
		}

		public static Infrastructure.Models.PlayerModel ConvertToPlayer(PlayerNames bm2Player)
		{
			var playerModel = new Infrastructure.Models.PlayerModel(bm2Player.StringId, B3I_Source.Bm2);
			playerModel.AssignFirstAndLastNames(bm2Player.Name);
			return playerModel;
		}

		public static ParticipationModel ConvertToParticipation(PlayerNumbers bm2Player, string sectionLetters)
		{
			// Round 0 is stored as round 1, and the seat letter goes through ConvertToDirection,
			// so an unknown letter yields Unknown.
			var participation = new ParticipationModel(
				bm2Player.NumberId,
				sectionLetters,
				bm2Player.Table, 
				bm2Player.Round == 0 ? 1 : bm2Player.Round, 
				ConvertToDirection(bm2Player.Direction),				
				B3I_Source.Bm2,
				B3I_Moment.ViewingBoards);
			participation.AssignFirstAndLastNames(bm2Player.Name);
			return participation;
		}

		public static HandRecordListModel ConvertHandrecords(
			int scoringGroupId, 
			List<Handrecord> handrecords,
			List<HandEvaluation> evaluations)
		{
			var returnList = new HandRecordListModel();
			// Each hand record is paired with the evaluation for the same section and board; when
			// Find returns null the record is still added but without double-dummy values.
			foreach (var handrecord in handrecords)
			{
				var evaluation = evaluations.Find(ev => ev.Section == handrecord.Section && ev.Board == handrecord.Board);
				var model = ConvertToHandrecord(scoringGroupId, handrecord, evaluation);
				returnList.Add(model);
			}
			return returnList;
		}

		public static HandRecordModel ConvertToHandrecord(
			int scoringGroupId,
			Handrecord handrecord,
			HandEvaluation evaluation = null)
		{
			if (handrecord == null) throw new ArgumentNullException(nameof(handrecord));
			HandRecordModel returnRecord;

			// Card holdings are copied only when all 16 hand/suit entries (4 seats by 4 suits) are
			// present; otherwise the record carries just the scoring group and board number.
			if (handrecord.Suits.Count == 16)
			{
				returnRecord = new HandRecordModel(scoringGroupId, handrecord.Board, B3I_Source.Bwsdb)
				{
					NorthSpades = handrecord.Suits[(Handrecord.HandDirection.North, Handrecord.HandSuit.Spades)],
					NorthHearts = handrecord.Suits[(Handrecord.HandDirection.North, Handrecord.HandSuit.Hearts)],
					NorthDiamonds = handrecord.Suits[(Handrecord.HandDirection.North, Handrecord.HandSuit.Diamonds)],
					NorthClubs = handrecord.Suits[(Handrecord.HandDirection.North, Handrecord.HandSuit.Clubs)],

					EastSpades = handrecord.Suits[(Handrecord.HandDirection.East, Handrecord.HandSuit.Spades)],
					EastHearts = handrecord.Suits[(Handrecord.HandDirection.East, Handrecord.HandSuit.Hearts)],
					EastDiamonds = handrecord.Suits[(Handrecord.HandDirection.East, Handrecord.HandSuit.Diamonds)],
					EastClubs = handrecord.Suits[(Handrecord.HandDirection.East, Handrecord.HandSuit.Clubs)],

					SouthSpades = handrecord.Suits[(Handrecord.HandDirection.South, Handrecord.HandSuit.Spades)],
					SouthHearts = handrecord.Suits[(Handrecord.HandDirection.South, Handrecord.HandSuit.Hearts)],
					SouthDiamonds = handrecord.Suits[(Handrecord.HandDirection.South, Handrecord.HandSuit.Diamonds)],
					SouthClubs = handrecord.Suits[(Handrecord.HandDirection.South, Handrecord.HandSuit.Clubs)],

					WestSpades = handrecord.Suits[(Handrecord.HandDirection.West, Handrecord.HandSuit.Spades)],
					WestHearts = handrecord.Suits[(Handrecord.HandDirection.West, Handrecord.HandSuit.Hearts)],
					WestDiamonds = handrecord.Suits[(Handrecord.HandDirection.West, Handrecord.HandSuit.Diamonds)],
					WestClubs = handrecord.Suits[(Handrecord.HandDirection.West, Handrecord.HandSuit.Clubs)]
				};
			}
			else
			{
				returnRecord = new HandRecordModel(scoringGroupId, handrecord.Board, B3I_Source.Bwsdb);
			}
			// Without an evaluation the double-dummy fields keep their defaults rather than the
			// 255 marker.
			if (evaluation == null) return returnRecord;
			returnRecord.dd_NorthNoTrump = DoubleDummyTricks(evaluation, Handrecord.HandDirection.North, Handrecord.HandDenomination.NoTrump);
			returnRecord.dd_NorthSpades = DoubleDummyTricks(evaluation, Handrecord.HandDirection.North, Handrecord.HandDenomination.Spades);
			returnRecord.dd_NorthHearts = DoubleDummyTricks(evaluation, Handrecord.HandDirection.North, Handrecord.HandDenomination.Hearts);
			returnRecord.dd_NorthDiamonds = DoubleDummyTricks(evaluation, Handrecord.HandDirection.North, Handrecord.HandDenomination.Diamonds);
			returnRecord.dd_NorthClubs = DoubleDummyTricks(evaluation, Handrecord.HandDirection.North, Handrecord.HandDenomination.Clubs);

			returnRecord.dd_EastNoTrump = DoubleDummyTricks(evaluation, Handrecord.HandDirection.East, Handrecord.HandDenomination.NoTrump);
			returnRecord.dd_EastSpades = DoubleDummyTricks(evaluation, Handrecord.HandDirection.East, Handrecord.HandDenomination.Spades);
			returnRecord.dd_EastHearts = DoubleDummyTricks(evaluation, Handrecord.HandDirection.East, Handrecord.HandDenomination.Hearts);
			returnRecord.dd_EastDiamonds = DoubleDummyTricks(evaluation, Handrecord.HandDirection.East, Handrecord.HandDenomination.Diamonds);
			returnRecord.dd_EastClubs = DoubleDummyTricks(evaluation, Handrecord.HandDirection.East, Handrecord.HandDenomination.Clubs);

			returnRecord.dd_SouthNoTrump = DoubleDummyTricks(evaluation, Handrecord.HandDirection.South, Handrecord.HandDenomination.NoTrump);
			returnRecord.dd_SouthSpades = DoubleDummyTricks(evaluation, Handrecord.HandDirection.South, Handrecord.HandDenomination.Spades);
			returnRecord.dd_SouthHearts = DoubleDummyTricks(evaluation, Handrecord.HandDirection.South, Handrecord.HandDenomination.Hearts);
			returnRecord.dd_SouthDiamonds = DoubleDummyTricks(evaluation, Handrecord.HandDirection.South, Handrecord.HandDenomination.Diamonds);
			returnRecord.dd_SouthClubs = DoubleDummyTricks(evaluation, Handrecord.HandDirection.South, Handrecord.HandDenomination.Clubs);

			returnRecord.dd_WestNoTrump = DoubleDummyTricks(evaluation, Handrecord.HandDirection.West, Handrecord.HandDenomination.NoTrump);
			returnRecord.dd_WestSpades = DoubleDummyTricks(evaluation, Handrecord.HandDirection.West, Handrecord.HandDenomination.Spades);
			returnRecord.dd_WestHearts = DoubleDummyTricks(evaluation, Handrecord.HandDirection.West, Handrecord.HandDenomination.Hearts);
			returnRecord.dd_WestDiamonds = DoubleDummyTricks(evaluation, Handrecord.HandDirection.West, Handrecord.HandDenomination.Diamonds);
			returnRecord.dd_WestClubs = DoubleDummyTricks(evaluation, Handrecord.HandDirection.West, Handrecord.HandDenomination.Clubs);

			return returnRecord;
		}

		private static byte DoubleDummyTricks(HandEvaluation evaluation, Handrecord.HandDirection declarer, Handrecord.HandDenomination denomination)
		{
			// 255 marks a declarer/denomination pair missing from OptimumTricks, since a real
			// trick count fits in 0 to 13.
			var valueIfPresent = evaluation.OptimumTricks.SafeGet((declarer, denomination));
			if (!valueIfPresent.HasValue) return 255;
			return (byte) valueIfPresent.Value;
		}

		public static List<TwinnedBoardResult> ConvertBoardResults(IEnumerable<ReceivedData> boardResults, Dictionary<int, string> sectionMapping)
		{
			// A result the list refuses as a duplicate replaces the entry already held, so the
			// later item in boardResults wins.
			var resultList = new BoardResultListModel();
			foreach (var br in boardResults)
			{
				var converted = ConvertToBoardResultModel(br, sectionMapping[br.Section]);
				if (!resultList.Add(converted))
				{
					resultList.Remove(converted);
					resultList.Add(converted);
				}
			}

			var resultTuples = new List<TwinnedBoardResult>();
			// Each kept result is wrapped by TwinnedBoardResult.Create into one twinned entry.
			foreach (var result in resultList)
			{
				resultTuples.Add(TwinnedBoardResult.Create(result));
			}


			return resultTuples;
		}

		internal static List<SetPlayerDataEventQueueItem> ConvertPlayerNumbersToEventQueueItems(
			IEnumerable<PlayerNumbers> playerNumbers,
			SectionEntityMapping sectionMapping)
		{
			// Ids start at 0 on every call and advance only when an item is added, so skipped
			// players use no id.
			var eqis = new List<SetPlayerDataEventQueueItem>();
			var eventQueueItemId = 0;
			foreach (var pn in playerNumbers)
			{
				// Item1 of the mapping is the session GUID and Item3 the section letter.
				var sessionGuid = sectionMapping.GetMappingBySectionId(pn.Section).Item1;
				var sectionLetter = sectionMapping.GetMappingBySectionId(pn.Section).Item3;
				var playermodel = ConvertToPlayer(pn, (sectionLetter, pn.Table, ConvertToDirection(pn.Direction), pn.Round));
				// A player with no data whose key was generated from a seat is skipped, which
				// drops empty seats.
				if (playermodel.IsEmpty && playermodel.HasGeneratedKey) continue;
				// The item's own direction argument is fixed to North, the player's real seat is
				// passed further on via ConvertToDirection, and round 0 is raised to 1.
				eqis.Add(new SetPlayerDataEventQueueItem(
					sessionGuid,
					eventQueueItemId++,
					B3I_Source.Db,
					sectionLetter,
					pn.Table,
					B3I_Direction.North,
					Math.Max(1, pn.Round),
					B3I_Moment.ViewingBoards,
					pn.NumberId,
					ConvertToDirection(pn.Direction),
					"",
					pn.Name.ToNonNullable()));
			}
			return eqis;
		}

		internal static List<BoardEventQueueItem> ConvertBoardResultsToEventqueueItems(IEnumerable<ReceivedData> boardResults, SectionEntityMapping sectionMapping)
		{
			var barcodeEventQueueItems = new List<BoardEventQueueItem>();
			var eventQueueItemId = 0;
			foreach (var br in boardResults)
			{
				var sessionGuid = sectionMapping.GetMappingBySectionId(br.Section).Item1;
				var boardResult = ConvertToBoardResultModel(br, sectionMapping.GetMappingBySectionId(br.Section).Item3);
				// Erased results become delete items and all others save items, sharing one id
				// sequence.
				if (br.Erased)
				{
					barcodeEventQueueItems.Add(new DeleteBoardResultEventQueueItem(boardResult, sessionGuid, eventQueueItemId++, B3I_Source.Db));
				}
				else
				{
					barcodeEventQueueItems.Add(new SaveBoardResultEventQueueItem(boardResult, sessionGuid, eventQueueItemId++, B3I_Source.Db));
				}
			}

			return barcodeEventQueueItems;
		}

		public static BoardResultModel ConvertToBoardResultModel(ReceivedData boardResult, string sectionLetter, B3I_Source source = B3I_Source.Bwsdb, bool convertComparableResults = true)
		{
			// A blank section letter is rejected as well, because every result model is keyed by
			// it.
			if (boardResult == null) throw new ArgumentNullException(nameof(boardResult));
			if (string.IsNullOrWhiteSpace(sectionLetter)) throw new ArgumentNullException(nameof(sectionLetter));
			// The model is built with NorthSouth and the switched flag, and Complete is set to 1
			// on every converted result.
			var bwsResult = new BoardResultModel(
				boardResult.GetTickId(),
				boardResult.ID,
				sectionLetter,
				boardResult.Table,
				boardResult.Round,
				boardResult.Board,
				B3I_ScoringSide.NorthSouth,
				source,
				boardResult.IsSwitched)
			{
				Complete = 1
			};
			// pairplayer/opponent logic inspired by source/BWSRecord
			bwsResult.PairPlayer = bwsResult.ScoringSide == B3I_ScoringSide.NorthSouth ? boardResult.PairNS : boardResult.PairEW;
			// The side is read back from the built model, so PairPlayer and Opponent follow
			// whatever ScoringSide it holds.
			bwsResult.Opponent = bwsResult.ScoringSide == B3I_ScoringSide.NorthSouth ? boardResult.PairEW : boardResult.PairNS;
			bwsResult.DeclarerDirection = ConvertToDeclarer(boardResult.NS_EW);
			bwsResult.TimeStamp = boardResult.GetDateTimeLog();
			bwsResult.IsDeleted = boardResult.Erased;
			bwsResult.Source = source;
			// A code of 1 marks the contract suspicious and 2 records a cleared suspicion; 0 and
			// every other code give unsuspicious.
			switch (boardResult.SuspiciousContract)
			{
				case 1: bwsResult.SetToSuspicious(); break;
				case 2: bwsResult.AllaySuspicion(); break;
				default: bwsResult.SetToUnsuspicious(); break;
			}

			// Only reached with non-blank remarks. The text is upper-cased and trimmed, and it
			// must be "NOT PLAYED" or one of nine "x%-y%" pairs from 40, 50 and 60; the first
			// figure is this side's artificial score and the second the opponent's, so "60%-40%"
			// gives Level Artificial60 and opponent Artificial40. Anything else throws.
			void ConvertFromRemarks(ReceivedData br, BoardResultModel cr)
			{
				switch (br.Remarks.ToUpper().Trim())
				{
					case "NOT PLAYED":
						cr.Level = B3I_ContractLevel.NotPlayed;
						break;
					case "40%-40%":
						cr.Level = B3I_ContractLevel.Artificial40;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial40;
						break;
					case "40%-50%":
						cr.Level = B3I_ContractLevel.Artificial40;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial50;
						break;
					case "40%-60%":
						cr.Level = B3I_ContractLevel.Artificial40;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial60;
						break;
					case "50%-40%":
						cr.Level = B3I_ContractLevel.Artificial50;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial40;
						break;
					case "50%-50%":
						cr.Level = B3I_ContractLevel.Artificial50;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial50;
						break;
					case "50%-60%":
						cr.Level = B3I_ContractLevel.Artificial50;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial60;
						break;
					case "60%-40%":
						cr.Level = B3I_ContractLevel.Artificial60;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial40;
						break;
					case "60%-50%":
						cr.Level = B3I_ContractLevel.Artificial60;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial50;
						break;
					case "60%-60%":
						cr.Level = B3I_ContractLevel.Artificial60;
						cr.OpponentArtificialResult = B3I_ContractLevel.Artificial60;
						break;
					default:
						throw new InvalidOperationException($"Invalid remark: {br.Remarks}");
				}
			}
			// The contract is split on single spaces: one token must be "PASS" (any case) or
			// empty, which means not played; two or three tokens are level, denomination and
			// optional stake, as in "4 S" or "3 NT X". Unparsable parts throw
			// InvalidOperationException.
			void ConvertToNaturalResult(ReceivedData br, BoardResultModel cr)
			{
				var txtcontr = br.Contract.Split(' ');
				var dummy = B3I_ContractLevel.NotPlayed;
				var denom = B3I_Denomination.Unknown;
				var stake = B3I_Stake.Undoubled;
				if ((txtcontr.Length == 1))
				{
					var contractString = txtcontr[0];
					if (contractString.ToUpper() == "PASS")
					{
						dummy = B3I_ContractLevel.Pass;
					}
					else if (contractString == string.Empty)
					{
						dummy = B3I_ContractLevel.NotPlayed;
					}
					else
					{
						throw new InvalidOperationException($"Unknown contract denominator: '{contractString}'");
					}
				}

				if (txtcontr.Length == 2 || txtcontr.Length == 3)
				{
					var sPrefix = txtcontr[0];
					// The parsed level is cast straight to B3I_ContractLevel, and the trick
					// arithmetic below also uses that enum's numeric value as the bid level.
					var sDenom = txtcontr[1].ToUpper();
					var sStake = txtcontr.Length == 3 ? txtcontr[2].ToUpper() : null;

					if (int.TryParse(sPrefix, out var bidLevel))
					{
						dummy = (B3I_ContractLevel)bidLevel;
					}
					else
					{
						throw new InvalidOperationException($"Invalid contract denominator: '{sPrefix}'");
					}

					denom = ConvertToDenomination(sDenom);

					if (denom == B3I_Denomination.Unknown)
					{
						throw new InvalidOperationException($"Invalid denomination: '{sDenom}'");
					}

					// sStake is null for a two-token contract, leaving it undoubled; a third token
					// must be "X" or "XX" after upper-casing.
					if (!sStake.IsNullOrEmpty())
					{
						if (sStake == "X")
						{
							stake = B3I_Stake.Doubled;
						}
						else if (sStake == "XX")
						{
							stake = B3I_Stake.Redoubled;
						}
						else
						{
							throw new InvalidOperationException($"Invalid stake: '{sStake}'");
						}
					}
				}

				cr.Level = dummy;
				cr.Denomination = denom;
				cr.Stake = stake;
				// PairSwitch is set for any remark containing "WRONG DIRECTION" in any case; the
				// caller sends such remarks here instead of to ConvertFromRemarks.
				cr.PairSwitch = (br.Remarks ?? string.Empty).ToUpper().Contains("WRONG DIRECTION");
				cr.LeadCardSuit = B3I_Suit.NotDenominated;
				cr.LeadCardRank = B3I_CardRank.NotSet;
				var sLeadCard = br.LeadCard ?? string.Empty;
				// A lead card is a suit letter plus a rank, as in "HQ" or "S10". The suit letter
				// is case-sensitive and an unknown one leaves NotDenominated; ranks 2 to 10 are
				// cast to the rank enum by their number, J, Q, K and A are named, and other ranks
				// leave NotSet.
				if (sLeadCard.Length == 2 || sLeadCard.Length == 3)
				{
					var suit = sLeadCard.First();
					var rank = sLeadCard.Substring(1); // works due to check on length

					switch (suit)
					{
						case 'C':
							cr.LeadCardSuit = B3I_Suit.Clubs;
							break;
						case 'D':
							cr.LeadCardSuit = B3I_Suit.Diamonds;
							break;
						case 'H':
							cr.LeadCardSuit = B3I_Suit.Hearts;
							break;
						case 'S':
							cr.LeadCardSuit = B3I_Suit.Spades;
							break;
					}

					switch (rank)
					{
						case "10":
						case "2":
						case "3":
						case "4":
						case "5":
						case "6":
						case "7":
						case "8":
						case "9":
							cr.LeadCardRank = (B3I_CardRank)int.Parse(rank);
							break;
						case "J":
							cr.LeadCardRank = B3I_CardRank.Jack;
							break;
						case "Q":
							cr.LeadCardRank = B3I_CardRank.Queen;
							break;
						case "K":
							cr.LeadCardRank = B3I_CardRank.King;
							break;
						case "A":
							cr.LeadCardRank = B3I_CardRank.Ace;
							break;
					}
				}

				// A blank result leaves Tricks unset. "=" means exactly made, so "4 S" with "="
				// gives 4 + 6 = 10 tricks; otherwise the value is a signed over/undertrick count,
				// so "-2" on a 3-level contract gives 3 - 2 + 6 = 7 and "+1" on 4 gives 11.
				var result = br.Result;
				if (string.IsNullOrWhiteSpace(result))
				{
					return;
				}

				if (result == "=")
				{
					cr.Tricks = (int)dummy + 6;
					return;
				}

				if (!int.TryParse(result, out var resultValue))
				{
					throw new InvalidOperationException($"Invalid ReceivedData.{nameof(ReceivedData.Result)} value '{result}'");
				}

				cr.Tricks = (int)dummy + resultValue + 6;
			}

			// Remarks other than a wrong-direction note take the artificial path; results without
			// such remarks are parsed as contracts; erased results skip both and keep only the
			// header fields set above.
			if (!string.IsNullOrWhiteSpace(boardResult.Remarks) && !boardResult.Remarks.ToUpper().Contains("WRONG DIRECTION") && !boardResult.Erased)
			{
				ConvertFromRemarks(boardResult, bwsResult);
			}
			else if (!boardResult.Erased)
			{
				ConvertToNaturalResult(boardResult, bwsResult);
			}

			// Comparable results are converted with convertComparableResults false, so the
			// recursion stops after one level; one that lands on the same scoring side is inverted
			// to the opponent's view before coupling.
			if (convertComparableResults)
			{
				foreach (var comparable in boardResult.ComparableResults)
				{
					var compResult = ConvertToBoardResultModel(comparable, sectionLetter, source, false);
					if (compResult.ScoringSide == bwsResult.ScoringSide)
					{
						compResult = compResult.GetInvertedClone(comparable.GetOpponent());
					}
					bwsResult.CoupleWithComparableResult(compResult);
				}
			}

			return bwsResult;
		}

		/// <summary>
		/// Ctor, with scoresettings which is needed in a few sections
		/// </summary>
		/// <param name="scoreSettings"></param>
		/// <exception cref="ArgumentNullException"></exception>
		public Bm2ToBm3Converter(
			IScoreSettings scoreSettings)
		{
			// A null scoreSettings is rejected here, so later scoring-type lookups can use it
			// without checks.
			_scoreSettings = scoreSettings ?? throw new ArgumentNullException(nameof(scoreSettings));
		}

		public ModelBasedEventData Convert(Bridgemate2BwsModel originalData)
		{
			// Storing the input in the shared field is what makes SectionMapping and the Extract
			// methods usable; a second call replaces it.
			_bm2Model = originalData ?? throw new ArgumentNullException(nameof(originalData));

			var toReturn = new ModelBasedEventData();

			// The flag becomes true if any section of any session has AutoShutDownBPC set to
			// "true" in any case; once true, later sections cannot turn it off.
			var autoShutDownBPCsetting = false;
			foreach (var session in _bm2Model.Sessions)
			{
				foreach (var section in session.Sections)
				{
					if (section.Settings.TryGetValue("AutoShutDownBPC", out var autoShutDownBPCsetting_value))
					{
						if (autoShutDownBPCsetting_value.ToUpper() == "TRUE")
						{
						autoShutDownBPCsetting = true;
						}
					}
				}

			}
			toReturn.AutoShutDownBPCSetting = autoShutDownBPCsetting;

			// Players are built first because ExtractMovements looks up each participation's
			// player in this list.
			var players = ExtractPlayers();
			toReturn.Players = players;

			// create events
			var events = ExtractEvents();
			toReturn.Sessions = events;
			// ExtractEvents also writes the group number into each section entity; the flattened
			// section models are then filled in place by ExtractScoringGroups, ExtractTables and
			// ExtractMovements.
			var currentSections = events.SelectMany(ev => ev.Sections).ToList();

			// create sections
			var scoringGroups = ExtractScoringGroups(currentSections);
			toReturn.ScoringGroups = scoringGroups;

			// create tables & tablesettings & roundsettings & bridgematesettings
			ExtractTables(currentSections);

			// Runs after ExtractTables, because each section model's Tables list must already
			// exist for its rounds and movements to be added.
			foreach (var sectionModel in currentSections)
			{
				ExtractMovements(sectionModel, players);
			}

			//boardresults
			foreach (var groupedBoardResults in ConvertBoardResults(_bm2Model.OrderedBoardResults, SectionMapping).Select(br => br.NorthSouthResult).OrderBy(br => br.TickId).GroupBy(br => new {br.SectionLetterId, br.TableNumberId, br.RoundId, br.BoardId}).Select(groupedBoards => groupedBoards))
			{
				// The board results are deduplicated, reduced to their NorthSouth halves, ordered
				// by TickId and grouped per section, table, round and board; each group is
				// attached to the single round-board entry with the same section, table and round,
				// and groups with no such entry are dropped.
				var boardResult = toReturn.GetBoards(brd => brd.SectionLetterId == groupedBoardResults.Key.SectionLetterId && brd.TableNumberId == groupedBoardResults.Key.TableNumberId && brd.RoundId == groupedBoardResults.Key.RoundId).SingleOrDefault();
				if (boardResult != null)
				{
					var rawBoardResults = groupedBoardResults.ToList();
					// With one result, the other side is produced by inverting it against its
					// opponent, giving a full pair.
					if (rawBoardResults.Count == 1)
					{
						var br = rawBoardResults.Single();
						rawBoardResults.Add(br.GetInvertedClone(br.Opponent));
					}
					else if (rawBoardResults.Count >= 2)
					{
						// With several results, only the one with the highest TickId per scoring
						// side is kept, and a side with no result is filled by inverting the
						// other.
						var halfPipedResults = rawBoardResults.GroupBy(result => result.ScoringSide).Select(scoringGroup => scoringGroup);
						var brCollection = new List<BoardResultModel>();
						var northSouthGroups = halfPipedResults.Where(rslt => rslt.Key == B3I_ScoringSide.NorthSouth);
						BoardResultModel nsr = null;
						var nsFound = northSouthGroups.Any();
						var eastWestGroups = halfPipedResults.Where(rslt => rslt.Key == B3I_ScoringSide.EastWest);
						BoardResultModel ewr = null;
						var ewFound = eastWestGroups.Any();
						if (nsFound)
						{
							nsr = northSouthGroups.SelectMany(rslt => rslt).OrderBy(rslt => rslt.TickId).Last();
							brCollection.Add(nsr);
						}

						if (ewFound)
						{
							ewr = eastWestGroups.SelectMany(rslt => rslt).OrderBy(rslt => rslt.TickId).Last();
							brCollection.Add(ewr);
						}

						if (nsFound)
						{
							if (!ewFound)
							{
								brCollection.Add(nsr.GetInvertedClone(nsr.Opponent));
							}
						}
						else if (ewFound)
						{
							brCollection.Add(ewr.GetInvertedClone(ewr.Opponent));
						}
						else
						{
							throw new InvalidOperationException("No board result for NS nor for EW");
						}

						rawBoardResults = brCollection;
					}
					// By this point exactly one result per side is expected; Single throws if that
					// does not hold.
					var northSouthResult = rawBoardResults.Single(r => r.ScoringSide == B3I_ScoringSide.NorthSouth);
					var eastWestResult = rawBoardResults.Single(r => r.ScoringSide == B3I_ScoringSide.EastWest);
					
						
					boardResult.BoardResults.Add(new TwinnedBoardResult(northSouthResult, eastWestResult));
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Players seated in sections are added first, keyed by section, table, seat and round;
		/// players from the global list follow, keyed by their ID as text with an empty generated
		/// key. Reads _bm2Model, so Convert must have run.
		/// </summary>
		public PlayerListModel ExtractPlayers()
		{
			var players = new PlayerListModel();
			// first get players from Bm2-Sessions
			foreach (var section in _bm2Model.Sessions.SelectMany(ses => ses.Sections))
			{
				// player names
				foreach (var playerNumber in section.ValidPlayerNumbers.Select(pn => pn).ToList())
				{
					var playerModel = ConvertToPlayer(playerNumber, (section.Letter, playerNumber.Table, ConvertToDirection(playerNumber.Direction), playerNumber.Round));
					players.Add(playerModel);
				}
			}

			// now get players from global Bm2-Database
			foreach (var bm2Player in _bm2Model.Players)
			{
				var playerModel = new Infrastructure.Models.PlayerModel(bm2Player.ID.ToString(), B3I_Source.Bm2, Infrastructure.Models.PlayerModel.EmptyGeneratedKey);
				playerModel.AssignFirstAndLastNames(bm2Player.Name);
				players.Add(playerModel);
			}

			return players;
		}
		
		/// <summary>
		/// Works only from the sections passed in and does not touch _bm2Model. Entries without a
		/// name are skipped, the whole name is stored as last name, and round 0 becomes round 1.
		/// </summary>
		public ParticipationsListModel ExtractFirstRoundParticipations(IEnumerable<Entities.Section> sections)
		{
			var participations = new List<ParticipationModel>();
			{
				foreach (var section in sections)
				{
					foreach (var playerNumber in section.PlayerNumbers)
					{
						if (!string.IsNullOrEmpty(playerNumber.Name))
						{
							var participation = new ParticipationModel(
								playerNumber.NumberId,
								section.Letter,
								playerNumber.Table,
								playerNumber.Round == 0 ? 1 : playerNumber.Round,
								ConvertToDirection(playerNumber.Direction),
								B3I_Source.Bm2,
								B3I_Moment.ViewingBoards,
								String.Empty,
								String.Empty,
								String.Empty)
							{
								PlayerFirstName = "",
								PlayerLastName = playerNumber.Name,
								PlayerCountryCode = ""
								};
							participations.Add(participation);
						}
					}
				}
			}
			return new ParticipationsListModel(participations);
		}

		private SessionListModel ExtractEvents()
		{
			var sessions = new SessionListModel();
			// An input without sessions yields an empty list.
			if (_bm2Model?.Sessions.Any() == false)
			{
				return sessions;
			}

			// Takes the highest table group across every section, or 0 when there are no tables,
			// then raises it to at least 1; one above it goes to GetGroupNumberFromTables, so
			// groups 1 and 2 pass 3.
			var maxGroupNumber = _bm2Model.Sessions
				.SelectMany(ses => ses.Sections.SelectMany(sec => sec.SectionTables.Select(t => t.Group)))
				.DefaultIfEmpty()
				.Max();
			maxGroupNumber = Math.Max(1, maxGroupNumber);

			foreach (var bm2Session in _bm2Model.Sessions)
			{
				var sessionModel = ConvertToSession(bm2Session);
				sessions.Add(sessionModel);
				foreach (var section in bm2Session.Sections)
				{
					var groupNumber = section.GetGroupNumberFromTables(maxGroupNumber + 1);
					section.ScoringGroupNumber = (short)groupNumber;
					var sectionModel = ConvertToSection(section, sessionModel.SessionGuid, groupNumber, section.ScoringType, _scoreSettings);
					sectionModel.SettingsForAllTables = section.Settings;
					sessionModel.Sections.Add(sectionModel);
				}
			}
			return sessions;
		}

		private ScoringGroupListModel ExtractScoringGroups(IEnumerable<SectionModel> currentSections)
		{
			var returnValue = new ScoringGroupListModel();
			// Sections are grouped by scoring-group id, which is raised to at least 1. The scoring
			// type and hand records come from the entity of the first section in each group only,
			// looked up by its letter.
			foreach (var sectionSet in currentSections.GroupBy(s => s.ScoringGroupId))
			{
				if (!sectionSet.Any()) return new ScoringGroupListModel();
				var scoringGroupId = Math.Max(1, sectionSet.Key);
				var firstSection = sectionSet.First();
				var sectionEntity = _bm2Model.GetSection(firstSection.SectionLetterId);
				var scoringType = ConvertToScoringType(sectionEntity.ScoringType, _scoreSettings);
				var scoringGroup = new ScoringGroupModel(scoringGroupId, scoringType);
				var handrecords = ConvertHandrecords(scoringGroup.ScoringGroupId, sectionEntity.Handrecords, sectionEntity.HandEvaluations);
				scoringGroup.HandRecords = handrecords;
				scoringGroup.Sections.AddRange(sectionSet);
				scoringGroup.ScoringGroupMethod = scoringType;

				returnValue.Add(scoringGroup);
			}
			return returnValue;
		}

		private void ExtractTables(IEnumerable<SectionModel> currentSections)
		{
			// Each table gets one bridgemate at North, online or offline per the table's flag,
			// with the section's settings reused for table and bridgemate. The new list replaces
			// the Tables of the matching section model, and GetSectionModel throws if none
			// matches.
			foreach (var section in _bm2Model.Sessions.SelectMany(ses => ses.Sections))
			{
				var tables = new BridgeTableListModel();
				foreach (var table in section.SectionTables)
				{
					var tableModel = new BridgeTableModel(section.Letter, table.Table)
					{
						SettingsForAllBridgemates = section.Settings,
						GroupNumber = table.Group,
						KeepBridgematesAlive = table.KeepBridgematesAlive
					};
					tables.Add(tableModel);

					var connectionMode = table.OfflineMode ? BridgemateModel.ConnectionMode.Offline : BridgemateModel.ConnectionMode.Online;
					var keepAlive = table.KeepBridgematesAlive;
					var bridgemate = new BridgemateModel(connectionMode, keepAlive)
					{
						SectionLetterId = section.Letter,
						TableNumberId = table.Table,
						Direction = B3I_Direction.North
					};
					tableModel.Bridgemates.Add(bridgemate);

					var bridgemateSettings = new BridgemateSettingsModel
					{
						SectionLetterId = tableModel.SectionLetterId,
						TableNumberId = tableModel.TableNumberId,
						Direction = B3I_Direction.North,
						Settings = section.Settings
					};
					bridgemate.Settings = bridgemateSettings;
				}
				GetSectionModel(currentSections, section).Tables = tables;
			}
		}

		private void ExtractMovements(SectionModel sectionModel, PlayerListModel players)
		{
			// Seatings are gathered from every section with this letter in every session, so the
			// same letter in two sessions merges its rounds; they are then split per table number.
			var roundData = _bm2Model.Sessions
				.SelectMany(ses => ses.Sections)
				.Where(sec => sec.Letter == sectionModel.SectionLetterId)
				.SelectMany(sec => sec.SectionTables)
				.SelectMany(tbl => tbl.Seatings)
				.ToList();

			foreach (var tableModel in sectionModel.Tables)
			{
				var rounds = new RoundListModel();
				foreach (var roundDatum in roundData.Where(dta => dta.Table == tableModel.TableNumberId))
				{
					// Each seating becomes its own round holding a new movement list with exactly
					// one movement and its participations.
					var roundModel = new RoundModel(tableModel.SectionLetterId, tableModel.TableNumberId, roundDatum.Round, roundDatum.GetBoardNumbers(), null);
					var movements = new MovementListModel();
					roundModel.Movements = movements;
					var movementModel = CreateMovementModel(sectionModel, tableModel, roundDatum);
					movements.Add(movementModel);
					AddParticipations(sectionModel, players, roundDatum, movementModel);
					rounds.Add(roundModel);
				}
				tableModel.Rounds = rounds;
			}
		}

		private static void AddParticipations(SectionModel sectionModel, PlayerListModel players, RoundData roundDatum, MovementModel movementModel)
		{
			// Each seated player becomes a participation at the movement's table and round, with
			// its player taken from the list built by ExtractPlayers.
			foreach (var (direction, playerNumber) in roundDatum.PlayerNames)
			{
				var participation = new ParticipationModel(
					playerNumber.NumberId,
					sectionModel.SectionLetterId,
					movementModel.TableNumberId,
					movementModel.RoundId,
					BM3Infrastructure.Extensions.EnumerableExtensions.ToDirection(direction),
					B3I_Source.Bm2,
					B3I_Moment.ViewingBoards,
					String.Empty,
					String.Empty,
					String.Empty);
				participation.Player = players.GetById(participation.PlayerNumberId);
				movementModel.Participations.Add(participation);
			}
		}

		private static MovementModel CreateMovementModel(SectionModel sectionModel, BridgeTableModel tableModel, RoundData roundDatum)
		{
			var missingPair = sectionModel.MissingPair;
			var movementModel = new MovementModel(sectionModel.SectionLetterId, tableModel.TableNumberId, roundDatum.Round, B3I_Moment.ViewingBoards);
			// With any other winners setting, both pairs are compared with the missing-pair value
			// as stored, so missing pair 5 blanks pair 5 on either side.
			if (sectionModel.Winners == WinnersType.TwoWinners)
			{
				movementModel.PairNorthSouth = roundDatum.NSPair == missingPair ? 0 : roundDatum.NSPair;
				// With two winners, the missing-pair marker is compared on the EW side
				// with its sign flipped; an empty seat reads as pair 0.
				movementModel.PairEastWest = roundDatum.EWPair == -1 * missingPair ? 0 : roundDatum.EWPair;
			}
			else
			{
				movementModel.PairNorthSouth = roundDatum.NSPair == missingPair ? 0 : roundDatum.NSPair;
				movementModel.PairEastWest = roundDatum.EWPair == missingPair ? 0 : roundDatum.EWPair;
			}
			return movementModel;
		}

		private static SectionModel GetSectionModel(IEnumerable<SectionModel> currentSections, Entities.Section section)
		{
			// SingleOrDefault throws when two section models share the letter, and a missing one
			// is reported by the exception below.
			var sectionModel = currentSections.SingleOrDefault(sm => sm.SectionLetterId == section.Letter);
			if (sectionModel is null)
			{
				throw new InvalidOperationException($"No sectionmodel with letter '{section.Letter}' could be found.");
			}
			return sectionModel;
		}
	}
}
