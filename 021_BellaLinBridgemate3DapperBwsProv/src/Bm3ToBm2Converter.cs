/*
 * Flattens a BM3 event model into the BWS-shaped Bridgemate2BwsModel. The BM3 model holds sessions
 * with sections, tables, rounds and movements, plus scoring groups, players, board results and
 * hand records. Convert is the entry point: it maps each section letter to its scoring group, then
 * walks sessions in order to build Session, Section, Tables, RoundData and PlayerNumbers rows. It
 * then fills player names, board results and hand records in three further passes over the
 * original data. Small static switch mappers translate BM3 enums into BWS enums, chars and
 * strings, each with a fallback for unlisted values. Board results pass through
 * ConvertToBridgeContract and the shared BridgeContractWriter field, the only instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using static BellaLin.Bridgemate3.DapperBwsProvider.Entities.Section;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5.Extensions;
using ContractStake = BellaLin.Bridge.Net5.Interfaces.ContractStake;
using Denomination = BellaLin.Bridge.Net5.Interfaces.Denomination;
using Suit = BellaLin.Bridge.Net5.Interfaces.Suit;
using ContractTricksMade = BellaLin.Bridge.Net5.Interfaces.ContractTricksMade;
using CardFlags = BellaLin.Bridge.Net5.Interfaces.CardFlags;
using ContractLevel = BellaLin.Bridge.Net5.Interfaces.ContractLevel;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    /// <summary>
    /// Converter that transforms BM3 ModelBasedEventData to Bridgemate2BwsModel.
    /// </summary>
    public class Bm3ToBm2Converter : IBwsConversion<ModelBasedEventData, Bridgemate2BwsModel>
    {
        /// <summary>
        /// One writer shared by every board result converted in ConvertBoardResultToReceivedData;
        /// it is the class's only instance field.
        /// </summary>
        private readonly BridgeContractWriter _contractWriter = new BridgeContractWriter();

        /// <summary>
        /// Unlisted values fall back to 'N', so a seat with an unknown direction is written as
        /// North, whereas ConvertToDirectionString returns an empty string for the same input.
        /// </summary>
        public static char ConvertToDirectionChar(BM3Infrastructure.Enums.B3I_Direction direction) => direction switch
        {
            B3I_Direction.North => 'N',
            B3I_Direction.East => 'E',
            B3I_Direction.South => 'S',
            B3I_Direction.West => 'W',
            _ => 'N'
        };

        public static string ConvertToDirectionString(BM3Infrastructure.Enums.B3I_Direction direction) => direction switch
        {
            B3I_Direction.North => "N",
            B3I_Direction.East => "E",
            B3I_Direction.South => "S",
            B3I_Direction.West => "W",
            _ => ""
        };

        /// <summary>
        /// Only the two pair sides have text; any other value yields an empty string.
        /// </summary>
        public static string ConvertToScoringSideString(BM3Infrastructure.Enums.B3I_ScoringSide scoringSide) => scoringSide switch
        {
            B3I_ScoringSide.NorthSouth => "NS",
            B3I_ScoringSide.EastWest => "EW",
            _ => ""
        };

        /// <summary>
        /// Groups BM3 scoring methods into four BWS types: pair matchpoint and pair IMP variants
        /// become Butler, and team matchpoint and team IMP plus/minus variants become XIMP. The
        /// Imps and transfer-IMP team methods become Teams, while BoardMatch and any unlisted
        /// method become Pairs. For example TeamsIMPPlus gives XIMP while TeamsImps gives Teams.
        /// </summary>
        public static BwsScoringTypes ConvertToBwsScoringType(ScoringTypes scoringType) => scoringType switch
        {
            ScoringTypes.BoardMatch => BwsScoringTypes.Pairs,
            ScoringTypes.PairsMatchPointsPlus or
             ScoringTypes.PairsMatchPointsMinus or
             ScoringTypes.PairsMatchPointsNone or
             ScoringTypes.PairsMatchPointsNA or
             ScoringTypes.PairsIMPPlus or
             ScoringTypes.PairsIMPMinus => BwsScoringTypes.Butler,
            ScoringTypes.TeamsMatchPointsPlus or
             ScoringTypes.TeamsMatchPointsMinus or
             ScoringTypes.TeamsIMPPlus or
             ScoringTypes.TeamsIMPMinus => BwsScoringTypes.XIMP,
            ScoringTypes.TeamsImps or
             ScoringTypes.TeamsTransferImpPlus or
             ScoringTypes.TeamsTransferImpMinus => BwsScoringTypes.Teams,
            _ => BwsScoringTypes.Pairs
        };

        /// <summary>
        /// Any winners value other than TwoWinners, including an unset one, is written as 1.
        /// </summary>
        public static int ConvertFromWinners(WinnersType winners) => winners switch
        {
            WinnersType.One => 1,
            WinnersType.TwoWinners => 2,
            _ => 1
        };

        /// <summary>
        /// Chooses the contract shape by Level: cancelled and passed boards use factory methods,
        /// and the three artificial levels become an artificial score pair. Levels 1 to 7 become a
        /// full played contract, and any other level yields a contract whose Level is Undefined.
        /// </summary>
        public static BridgeContract ConvertToBridgeContract(BoardResultModel boardResult)
        {
            switch (boardResult.Level)
            {
                case B3I_ContractLevel.CancelledBoard:
                    return BridgeContract.CancelledBoard();
                case B3I_ContractLevel.Passed:
                    return BridgeContract.PassedBoard(PairDirection.None);
                case B3I_ContractLevel.Artificial40:
                case B3I_ContractLevel.Artificial50:
                case B3I_ContractLevel.Artificial60:
                    var artificialResult = ConvertToArtificialScoreType(boardResult.Level);
                    // OpponentArtificialResult is nullable; a null becomes the enum's zero value
                    // before mapping, and any value outside the three artificial levels is scored
                    // as Artificial50.
                    var opponentResult = ConvertToArtificialScoreType(boardResult.OpponentArtificialResult.GetValueOrDefault());

                    var artificialContract = new BridgeContract();
                    artificialContract.SetArtificialResult(artificialResult, opponentResult);
                    return artificialContract;
                default:
                    // Only levels numerically between Level1 and Level7 reach the played-contract
                    // branch; the cast to ContractLevel in the constructor call carries that
                    // numeric value across unchanged.
                    if (boardResult.Level >= B3I_ContractLevel.Level1 && boardResult.Level <= B3I_ContractLevel.Level7)
                    {


                        var level = boardResult.Level;
                        var denomination = ConvertToDenomination(boardResult.Denomination);
                        var stake = ConvertToContractStake(boardResult.Stake);
                        var declarer = ConvertToPlayerDirection(boardResult.DeclarerDirection);
                        // Declarer seat and declaring side both come from DeclarerDirection: North
                        // or South gives NorthSouth, East or West gives EastWest, and anything
                        // else gives None.
                        var declarerSide = ConvertToPairDirection(boardResult.DeclarerDirection);
                        // Trick counts outside 0..13 become UnKnown, so a Tricks of 9 is cast
                        // straight to ContractTricksMade 9 while -1 or 14 becomes UnKnown.
                        var tricks = boardResult.Tricks >= 0 && boardResult.Tricks <= 13
                            ? (ContractTricksMade)boardResult.Tricks
                            : ContractTricksMade.UnKnown;
                        // Lead suit and rank are mapped independently; unlisted values give
                        // Suit.None and CardFlags.NoFlag.
                        var cardSuit = ConvertToSuit(boardResult.LeadCardSuit);
                        var cardRank = ConvertToCardFlags(boardResult.LeadCardRank);
                        return new BridgeContract((ContractLevel)level, denomination, stake, tricks, declarerSide, declarer, false, cardSuit, cardRank);
                    }
                    // Reached for a level that is neither a special case nor in 1..7, so the
                    // writer receives a contract whose Level is Undefined.
                    return new BridgeContract { Level = ContractLevel.Undefined };
            }
        }

        /// <summary>
        /// Values other than the three artificial levels fall back to the average (50%).
        /// </summary>
        private static ArtificialScoreType ConvertToArtificialScoreType(B3I_ContractLevel level) => level switch
        {
            B3I_ContractLevel.Artificial40 => ArtificialScoreType.Artificial40,
            B3I_ContractLevel.Artificial50 => ArtificialScoreType.Artificial50,
            B3I_ContractLevel.Artificial60 => ArtificialScoreType.Artificial60,
            _ => ArtificialScoreType.Artificial50
        };

        /// <summary>
        /// NoTrump exists as a denomination here but has no counterpart in ConvertToSuit; unlisted
        /// values give Denomination.None.
        /// </summary>
        private static Denomination ConvertToDenomination(B3I_Denomination denomination) => denomination switch
        {
            B3I_Denomination.Spades => Denomination.Spades,
            B3I_Denomination.Hearts => Denomination.Hearts,
            B3I_Denomination.Diamonds => Denomination.Diamonds,
            B3I_Denomination.Clubs => Denomination.Clubs,
            B3I_Denomination.NoTrump => Denomination.NoTrump,
            _ => Denomination.None
        };

        /// <summary>
        /// Any unlisted stake falls back to Passed.
        /// </summary>
        private static ContractStake ConvertToContractStake(B3I_Stake stake) => stake switch
        {
            B3I_Stake.Passed => ContractStake.Passed,
            B3I_Stake.Doubled => ContractStake.Doubled,
            B3I_Stake.Redoubled => ContractStake.Redoubled,
            _ => ContractStake.Passed
        };

        /// <summary>
        /// Unlisted directions give PlayerDirection.None, unlike ConvertToDirectionChar, which
        /// defaults to North.
        /// </summary>
        private static PlayerDirection ConvertToPlayerDirection(B3I_Direction direction) => direction switch
        {
            B3I_Direction.North => PlayerDirection.North,
            B3I_Direction.East => PlayerDirection.East,
            B3I_Direction.South => PlayerDirection.South,
            B3I_Direction.West => PlayerDirection.West,
            _ => PlayerDirection.None
        };

        private static PairDirection ConvertToPairDirection(B3I_Direction direction) => direction switch
        {
            B3I_Direction.North or B3I_Direction.South => PairDirection.NorthSouth,
            B3I_Direction.East or B3I_Direction.West => PairDirection.EastWest,
            _ => PairDirection.None
        };

        /// <summary>
        /// Lead suits have no no-trump case; anything other than the four suits gives Suit.None.
        /// </summary>
        private static Suit ConvertToSuit(B3I_Suit suit) => suit switch
        {
            B3I_Suit.Spades => Suit.Spades,
            B3I_Suit.Hearts => Suit.Hearts,
            B3I_Suit.Diamonds => Suit.Diamonds,
            B3I_Suit.Clubs => Suit.Clubs,
            _ => Suit.None
        };

        /// <summary>
        /// R11 to R14 map to jack, queen, king and ace; any other rank value becomes NoFlag.
        /// </summary>
        private static CardFlags ConvertToCardFlags(B3I_CardRank rank) => rank switch
        {
            B3I_CardRank.R2 => CardFlags.Two,
            B3I_CardRank.R3 => CardFlags.Three,
            B3I_CardRank.R4 => CardFlags.Four,
            B3I_CardRank.R5 => CardFlags.Five,
            B3I_CardRank.R6 => CardFlags.Six,
            B3I_CardRank.R7 => CardFlags.Seven,
            B3I_CardRank.R8 => CardFlags.Eight,
            B3I_CardRank.R9 => CardFlags.Nine,
            B3I_CardRank.R10 => CardFlags.Ten,
            B3I_CardRank.R11 => CardFlags.Jack,
            B3I_CardRank.R12 => CardFlags.Queen,
            B3I_CardRank.R13 => CardFlags.King,
            B3I_CardRank.R14 => CardFlags.Ace,
            _ => CardFlags.NoFlag
        };

        public static Session ConvertToSession(SessionModel sessionModel)
        {
            // Name falls back to an empty string, and Date and Time both receive the same
            // EventDate value.
            return new Session
            {
                ID = 1, // Will be set to proper value during conversion
                GUID = sessionModel.SessionGuid,
                Name = sessionModel.Name ?? "",
                Date = sessionModel.EventDate,
                Time = sessionModel.EventDate,
                ShowInApp = sessionModel.ShowInApp
            };
        }

        /// <summary>
        /// Converts a BM3 SectionModel to a BWS Section entity.
        /// </summary>
        public static Section ConvertToSection(SectionModel sectionModel, short sessionId, int scoringGroupId,
            ScoringTypes scoringType)
        {
            // The numeric section ID is derived from the letter through SectionModelMapping and
            // narrowed to short, while the letter itself is kept in Letter.
            var sectionNumber = SectionModelMapping.ConvertToSectionNumber(sectionModel.SectionLetterId);
            // Tables is zero when the section has no table list; scoring group and type come from
            // the caller, which looks them up by section letter.
            return new Section
            {
                ID = (short)sectionNumber, // Section number as integer
                Letter = sectionModel.SectionLetterId,
                Session = sessionId,
                Tables = sectionModel.Tables?.Count ?? 0,
                Winners = ConvertFromWinners(sectionModel.Winners),
                ScoringType = ConvertToBwsScoringType(scoringType),
                MissingPair = sectionModel.MissingPair,
                ScoringGroupNumber = (short)scoringGroupId
            };
        }

        /// <summary>
        /// Converts a BM3 BridgeTableModel to a BWS Tables entity.
        /// </summary>
        public static Tables ConvertToTable(BridgeTableModel tableModel, int sectionId, int groupNumber)
        {
            // Section holds the numeric section number computed from the letter, not the letter;
            // Convert fills Seatings afterwards.
            return new Tables
            {
                Section = sectionId,
                Table = tableModel.TableNumberId,
                Group = groupNumber
            };
        }

        /// <summary>
        /// Converts a BM3 MovementModel to a BWS RoundData entity.
        /// </summary>
        public static RoundData ConvertToRoundData(MovementModel movement, int sectionId, List<int> boardNumbers)
        {
            // The board span is the minimum and maximum of the round's board ids, so boards 5, 6
            // and 7 give LowBoard 5 and HighBoard 7, and an empty list gives 0 and 0. Only the two
            // ends are kept, so ids 1 and 9 are stored as the span 1..9.
            var lowBoard = boardNumbers.Any() ? boardNumbers.Min() : 0;
            var highBoard = boardNumbers.Any() ? boardNumbers.Max() : 0;

            return new RoundData
            {
                Section = sectionId,
                Table = movement.TableNumberId,
                Round = movement.RoundId,
                NSPair = movement.PairNorthSouth,
                EWPair = movement.PairEastWest,
                LowBoard = lowBoard,
                HighBoard = highBoard
            };
        }

        /// <summary>
        /// Converts a BM3 ParticipationModel to BWS PlayerNumbers entity.
        /// </summary>
        public static PlayerNumbers ConvertToPlayerNumbers(ParticipationModel participation, int sectionId)
        {
            // The seat char comes from ConvertToDirectionChar, so an unrecognised position is
            // recorded as 'N'; a null number and null name parts are replaced with empty strings
            // before being set.
            var playerNumbers = new PlayerNumbers(sectionId, participation.TableNumberId, ConvertToDirectionChar(participation.Position));
            playerNumbers.SetNumber(participation.PlayerNumberId ?? "");
            playerNumbers.SetName(new[] { participation.PlayerFirstName ?? "", participation.PlayerLastName ?? "" }.Concatenate());
            return playerNumbers;
        }

        /// <summary>
        /// Converts a BM3 PlayerModel to BWS PlayerNames entity.
        /// </summary>
        public static PlayerNames ConvertToPlayerNames(PlayerModel player)
        {
            // Keyed by the BM3 player number; null first or last names become empty strings before
            // Concatenate joins them.
            var playerNames = new PlayerNames(player.PlayerNumberId);
            playerNames.Name = new[] { player.FirstName ?? "", player.LastName ?? "" }.Concatenate();
            return playerNames;
        }

        /// <summary>
        /// Converts BM3 ModelBasedEventData to Bridgemate2BwsModel.
        /// </summary>
        public Bridgemate2BwsModel Convert(ModelBasedEventData originalData)
        {
            // A null input is rejected before any list is created, so no partial model is
            // returned.
            if (originalData == null)
                throw new ArgumentNullException(nameof(originalData));

            var bm2Model = new Bridgemate2BwsModel
            {
                Sessions = new List<Session>(),
                Players = new List<PlayerNames>(),
                OrderedBoardResults = new List<ReceivedData>()
            };

            // Maps each section letter to the scoring group that lists it, with that group's
            // scoring method. If a letter appears under two groups, the group visited later
            // overwrites the earlier one.
            var sectionScoringGroupMap = new Dictionary<string, (int GroupId, ScoringTypes ScoringType)>();
            foreach (var sg in originalData.ScoringGroups)
            {
                foreach (var bm3Section in sg.Sections)
                {
                    sectionScoringGroupMap[bm3Section.SectionLetterId] = (sg.ScoringGroupId, sg.ScoringGroupMethod);
                }
            }
            // Sessions get consecutive IDs 1, 2, 3 in input order, replacing the placeholder set
            // by ConvertToSession; the same index is stamped into each of the session's sections.
            short sessionIndex = 1;
            foreach (var bm3Session in originalData.Sessions)
            {
                var bm2Session = ConvertToSession(bm3Session);
                bm2Session.ID = sessionIndex;

                foreach (var bm3Section in bm3Session.Sections)
                {
                    var sectionNumber = SectionModelMapping.ConvertToSectionNumber(bm3Section.SectionLetterId);

                    // When the letter is in no scoring group, TryGetValue leaves sgInfo as the
                    // default tuple, so the section and its tables get group 0 and the zero value
                    // of ScoringTypes.
                    sectionScoringGroupMap.TryGetValue(bm3Section.SectionLetterId, out var sgInfo);
                    var bm2Section = ConvertToSection(bm3Section, sessionIndex, sgInfo.GroupId, sgInfo.ScoringType);

                    if (bm3Section.Tables != null)
                    {
                        foreach (var table in bm3Section.Tables)
                        {
                            var bm2Table = ConvertToTable(table, sectionNumber, sgInfo.GroupId);

                            if (table.Rounds != null)
                            {
                                foreach (var round in table.Rounds)
                                {
                                    // Board ids are read once per round and shared by every
                                    // movement row of that round.
                                    var boardNumbers = round.GetBoardIds();
                                    if (round.Movements != null)
                                    {
                                        // Each movement becomes its own seating row on the table,
                                        // so a round with two movements adds two rows with the
                                        // same board span.
                                        foreach (var movement in round.Movements)
                                        {
                                            var roundData = ConvertToRoundData(movement, sectionNumber, boardNumbers);
                                            bm2Table.Seatings.Add(roundData);
                                        }
                                    }
                                }
                            }

                            // Tables are added even when they have no rounds, giving a table with
                            // no seatings.
                            bm2Section.SectionTables.Add(bm2Table);
                        }
                    }

                    // Player numbers are collected per section once its tables are built;
                    // ExtractPlayerNumbers decides which rounds are read.
                    ExtractPlayerNumbers(bm3Section, sectionNumber, bm2Section);
                    bm2Session.Sections.Add(bm2Section);
                }

                bm2Model.Sessions.Add(bm2Session);
                sessionIndex++;
            }

            // These passes read originalData directly rather than the sections built above, so
            // their results do not depend on the session loop's output.
            ExtractPlayerNames(originalData, bm2Model);
            ExtractBoardResults(originalData, bm2Model);

            ExtractHandrecords(originalData, bm2Model);

            return bm2Model;
        }

        /// <summary>
        /// Seats are read only from the round with RoundId 1 of each table, so tables without such
        /// a round contribute nothing and later rounds are ignored. Every participation of every
        /// movement in that round is added, with no deduplication.
        /// </summary>
        private void ExtractPlayerNumbers(SectionModel sectionModel, int sectionNumber, Section bm2Section)
        {
            var participations = new List<ParticipationModel>();

            if (sectionModel.Tables != null)
            {
                foreach (var table in sectionModel.Tables)
                {
                    var firstRound = table.Rounds?.FirstOrDefault(r => r.RoundId == 1);
                    if (firstRound?.Movements != null)
                    {
                        foreach (var movement in firstRound.Movements)
                        {
                            if (movement.Participations != null)
                            {
                                participations.AddRange(movement.Participations);
                            }
                        }
                    }
                }
            }

            foreach (var participation in participations)
            {
                var playerNumbers = ConvertToPlayerNumbers(participation, sectionNumber);
                bm2Section.PlayerNumbers.Add(playerNumbers);
            }
        }

        private static void ExtractPlayerNames(ModelBasedEventData originalData, Bridgemate2BwsModel bm2Model)
        {
            // Case-insensitive set of player numbers already written; the first player with a
            // given number wins, so "ab12" and "AB12" produce one entry.
            var players = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var bm3Player in originalData.Players)
            {
                // Players with a generated key or a blank number are left out of the names list.
                if (bm3Player.HasGeneratedKey || string.IsNullOrWhiteSpace(bm3Player.PlayerNumberId))
                    continue;

                if (!players.Add(bm3Player.PlayerNumberId))
                    continue;

                var playerNames = ConvertToPlayerNames(bm3Player);
                bm2Model.Players.Add(playerNames);
            }
        }

        private void ExtractBoardResults(ModelBasedEventData originalData, Bridgemate2BwsModel bm2Model)
        {
            // Lookup from (section letter, table, round) to the pair numbers of that round's first
            // movement only. Sessions are walked in order, so when two sessions share a key the
            // later one overwrites it.
            var movementLookup = new Dictionary<(string Section, int Table, int Round), (int NS, int EW)>();
            foreach (var session in originalData.Sessions)
            {
                foreach (var section in session.Sections)
                {
                    foreach (var table in section.Tables ?? Enumerable.Empty<BridgeTableModel>())
                    {
                        foreach (var round in table.Rounds ?? Enumerable.Empty<RoundModel>())
                        {
                            var movement = round.Movements?.FirstOrDefault();
                            if (movement != null)
                            {
                                movementLookup[(section.SectionLetterId, table.TableNumberId, round.RoundId)] =
                                    (movement.PairNorthSouth, movement.PairEastWest);
                            }
                        }
                    }
                }
            }

            // The predicate accepts every result; only the north-south half of each twinned result
            // is converted, and a null half is skipped.
            foreach (var twinnedResult in originalData.GetBoardResults(_ => true))
            {
                var nsResult = twinnedResult.NorthSouthResult;
                if (nsResult != null)
                {
                    ConvertBoardResultToReceivedData(nsResult, movementLookup, bm2Model);
                }
            }
        }

        private void ConvertBoardResultToReceivedData(BoardResultModel boardResult,
            Dictionary<(string Section, int Table, int Round), (int NS, int EW)> movementLookup, Bridgemate2BwsModel bm2Model)
        {
            // The section number is derived from the letter in the same way as in Convert, so
            // result rows use the same section IDs as the section rows.
            var sectionNumber = SectionModelMapping.ConvertToSectionNumber(boardResult.SectionLetterId);

            // If the key has no movement, pairs stays the default tuple, so PairNS and PairEW are
            // written as 0.
            movementLookup.TryGetValue((boardResult.SectionLetterId, boardResult.TableNumberId, boardResult.RoundId),
                out var pairs);

            // Convert BM3 board result to a bridge contract
            var bridgeContract = ConvertToBridgeContract(boardResult);
            // PairSwitch is passed to the writer together with the contract, and the writer's
            // output supplies the direction, contract, result, lead card and remarks fields below.
            var contractResult = _contractWriter.Write(bridgeContract, boardResult.PairSwitch);

            // Declarer is filled from PairPlayer while the direction column comes from the writer;
            // deleted results are kept and marked through Erased rather than dropped.
            var receivedData = new ReceivedData
            {
                Section = sectionNumber,
                Table = boardResult.TableNumberId,
                Round = boardResult.RoundId,
                Board = boardResult.BoardId,
                PairNS = pairs.NS,
                PairEW = pairs.EW,
                Declarer = boardResult.PairPlayer,
                NS_EW = contractResult.Direction,
                Contract = contractResult.Contract,
                Result = contractResult.Result,
                LeadCard = contractResult.LeadCard,
                Remarks = contractResult.Remarks,
                Erased = boardResult.IsDeleted,
            };
            receivedData.SetDateAndTime();

            // Rows are appended in the order GetBoardResults yields them, which sets the order of
            // OrderedBoardResults.
            bm2Model.OrderedBoardResults.Add(receivedData);
        }

        private static void ExtractHandrecords(ModelBasedEventData originalData, Bridgemate2BwsModel bm2Model)
        {
            // Hand records belong to scoring groups and are copied into every section of the
            // group.
            foreach (var scoringGroup in originalData.ScoringGroups)
            {
                // Groups whose hand record list is null or empty produce no rows.
                if (scoringGroup.HandRecords is null)
                    continue;
                if (!scoringGroup.HandRecords.Any())
                    continue;
                // Find all section letters belonging to this scoring group
                var sectionLetters = originalData.Sessions
                    .SelectMany(s => s.Sections)
                    .Where(sec => sec.ScoringGroupId == scoringGroup.ScoringGroupId)
                    .Select(sec => sec.SectionLetterId)
                    .Distinct()
                    .ToList();

                // Membership comes from each session section's own ScoringGroupId, not from the
                // group's Sections list used for sectionScoringGroupMap in Convert. Distinct
                // letters keep a letter repeated across sessions from being written twice, and a
                // group with no matching section is skipped.
                if (!sectionLetters.Any())
                    continue;

                // Copy all handrecords to every section in this group
                foreach (var handRecord in scoringGroup.HandRecords)
                {
                    // Each record is repeated for every section, so a group with 24 boards and
                    // sections A and B yields 48 hand record rows and, where evaluation data
                    // exists, 48 evaluation rows.
                    foreach (var sectionLetter in sectionLetters)
                    {
                        var sectionId = SectionModelMapping.ConvertToSectionNumber(sectionLetter);

                        // Null suit holdings are written as empty strings.
                        var handrecord = new Handrecord
                        {
                            Section = sectionId,
                            Board = handRecord.BoardNumberId,
                            NorthSpades = handRecord.NorthSpades ?? string.Empty,
                            NorthHearts = handRecord.NorthHearts ?? string.Empty,
                            NorthDiamonds = handRecord.NorthDiamonds ?? string.Empty,
                            NorthClubs = handRecord.NorthClubs ?? string.Empty,
                            EastSpades = handRecord.EastSpades ?? string.Empty,
                            EastHearts = handRecord.EastHearts ?? string.Empty,
                            EastDiamonds = handRecord.EastDiamonds ?? string.Empty,
                            EastClubs = handRecord.EastClubs ?? string.Empty,
                            SouthSpades = handRecord.SouthSpades ?? string.Empty,
                            SouthHearts = handRecord.SouthHearts ?? string.Empty,
                            SouthDiamonds = handRecord.SouthDiamonds ?? string.Empty,
                            SouthClubs = handRecord.SouthClubs ?? string.Empty,
                            WestSpades = handRecord.WestSpades ?? string.Empty,
                            WestHearts = handRecord.WestHearts ?? string.Empty,
                            WestDiamonds = handRecord.WestDiamonds ?? string.Empty,
                            WestClubs = handRecord.WestClubs ?? string.Empty
                        };

                        bm2Model.Handrecords.Add(handrecord);

                        // Copy hand evaluation if available
                        if (handRecord.HasHandEvaluationData)
                        {
                            // High-card points per seat come from the hand rebuilt by
                            // GetHandrecord, and each dd_ trick value is cast to int for the
                            // evaluation row.
                            var hcpPointsByDirection = handRecord.GetHandrecord().GetHonourCountPointsDictionary();
                            var evaluation = new HandEvaluation
                            {
                                Section = sectionId,
                                Board = handRecord.BoardNumberId,
                                NorthClubs = (int)handRecord.dd_NorthClubs,
                                NorthDiamonds = (int)handRecord.dd_NorthDiamonds,
                                NorthHearts = (int)handRecord.dd_NorthHearts,
                                NorthSpades = (int)handRecord.dd_NorthSpades,
                                NorthNoTrump = (int)handRecord.dd_NorthNoTrump,
                                EastClubs = (int)handRecord.dd_EastClubs,
                                EastDiamonds = (int)handRecord.dd_EastDiamonds,
                                EastHearts = (int)handRecord.dd_EastHearts,
                                EastSpades = (int)handRecord.dd_EastSpades,
                                EastNoTrump = (int)handRecord.dd_EastNoTrump,
                                SouthClubs = (int)handRecord.dd_SouthClubs,
                                SouthDiamonds = (int)handRecord.dd_SouthDiamonds,
                                SouthHearts = (int)handRecord.dd_SouthHearts,
                                SouthSpades = (int)handRecord.dd_SouthSpades,
                                SouthNoTrump = (int)handRecord.dd_SouthNoTrump,
                                WestClubs = (int)handRecord.dd_WestClubs,
                                WestDiamonds = (int)handRecord.dd_WestDiamonds,
                                WestHearts = (int)handRecord.dd_WestHearts,
                                WestSpades = (int)handRecord.dd_WestSpades,
                                WestNoTrump = (int)handRecord.dd_WestNoTrump,
                                NorthHCP = hcpPointsByDirection.SafeGet(PlayerDirection.North),
                                EastHCP = hcpPointsByDirection.SafeGet(PlayerDirection.East),
                                SouthHCP = hcpPointsByDirection.SafeGet(PlayerDirection.South),
                                WestHCP = hcpPointsByDirection.SafeGet(PlayerDirection.West)
                            };
                            // Evaluation rows are added only for records with evaluation data, so
                            // HandEvaluations can hold fewer rows than Handrecords.
                            bm2Model.HandEvaluations.Add(evaluation);
                        }
                    }
                }
            }
        }
    }
}
