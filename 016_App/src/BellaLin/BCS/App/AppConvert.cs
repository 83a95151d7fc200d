/*
 * Converts between the bridge scoring domain (sections, participants, rounds, hand records, board
 * results, rankings) and the flat, string-valued records exchanged with the app, and converts
 * board results back the other way. Every outgoing field is text, so each enum or number is mapped
 * to a short code from the constants at the top of the class, and the private parsers map those
 * same codes back. Most outgoing converters are lazy iterators, so nothing is converted and no
 * lookup failure is thrown until the caller enumerates. Section letters travel as numbers through
 * ConvertToSectionNumber and ConvertToSectionLetters.
 */
using System.Runtime.CompilerServices;

using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;


using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;

using static BellaLin.Bridge.Net5.Extensions.HandRecordExtensions;
using static BellaLin.Bridgemate3.Infrastructure.Models.SectionModelMapping;

namespace BellaLin.BCS.App;

/// <summary>
/// Stateless: all members are static and share only the string codes declared below. Both the
/// writers and the parsers rely on these codes, so changing one changes both directions of the
/// exchange at once.
/// </summary>
public static class AppConvert {
    /// <summary>
    /// Pair-direction codes. appNoDirection is written wherever a section has one winner, because
    /// direction carries no meaning there.
    /// </summary>
    public const string appNS = "NS";
    public const string appEW = "EW";
    public const string appNoDirection = "-";
    /// <summary>
    /// Seat codes. appSouth and appSpades share the same letter, and appAverage and appAce share
    /// another. Each switch that reads them handles only one kind of value, so the overlap never
    /// reaches a single switch.
    /// </summary>
    public const string appNorth = "N";
    public const string appEast = "E";
    public const string appSouth = "S";
    public const string appWest = "W";
    public const string appClubs = "C";
    public const string appDiamonds = "D";
    public const string appHearts = "H";

    public const string appSpades = "S";

    public const string appNoTrump = "NT";

    public const string appJack = "J";

    public const string appQueen = "Q";

    public const string appKing = "K";

    public const string appAce = "A";

    public const string appTen = "T";

    public const string appPass = "P";

    /// <summary>
    /// Codes written to contractLevel for results without a played contract. ConvertContractLevel
    /// reads them back and flags them as artificial.
    /// </summary>
    public const string appNoPLay = "NP";

    public const string appAveragePlus = "A+";

    public const string appAverageMinus = "A-";

    public const string appAverage = "A";

    public const string appNormalStake = "";

    /// <summary>
    /// Stake codes are lowercase, and ConvertToStake lowercases its input before matching, so an
    /// uppercase doubled marker from the app still parses.
    /// </summary>
    public const string appDoubled = "x";

    public const string appRedoubled = "xx";

    /// <summary>
    /// Collapses the many scoring types into the three the app knows. Arms are tried in order:
    /// Standard first, then the Butler and cross-IMP predicates, then the listed Dutch IMP and
    /// percentage variants, which also become XIMP. Anything unmatched falls back to Pairs, so a
    /// scoring type not covered here is sent as Pairs.
    /// </summary>
    public static AppScoringTypes ConvertToAppScoringType(this ScoringTypes bm3ScoringType) {
        return bm3ScoringType switch {
            ScoringTypes.Standard => AppScoringTypes.Pairs,
            var m when m.IsButlerImpScoringMethod() => AppScoringTypes.Butler,
            var m when m.IsCrossImpScoringMethod() => AppScoringTypes.XIMP,
            ScoringTypes.DutchIMPs_12 => AppScoringTypes.XIMP,
            ScoringTypes.Percentage12 => AppScoringTypes.XIMP,
            ScoringTypes.DutchIMPs_14 => AppScoringTypes.XIMP,
            ScoringTypes.Percentage15 => AppScoringTypes.XIMP,
            ScoringTypes.Percentage20 => AppScoringTypes.XIMP,
            _ => AppScoringTypes.Pairs
        };
    }

    /// <summary>
    /// Unlike the other direction mappers here, an unknown value throws instead of falling back, so
    /// every seat passed in must be one of the four compass points.
    /// </summary>
    public static AppPlayerDirection ToAppPlayerDirection(this B3I_Direction direction) {
        switch (direction) {
            case B3I_Direction.North:
                return AppPlayerDirection.North;
            case B3I_Direction.East:
                return AppPlayerDirection.East;
            case B3I_Direction.South:
                return AppPlayerDirection.South;
            case B3I_Direction.West:
                return AppPlayerDirection.West;
            default:
                throw new ArgumentOutOfRangeException(nameof(direction));
        }
    }

    /// <summary>
    /// Any scoring side other than the two pair sides, for example an undefined one, becomes the
    /// no-direction code rather than throwing.
    /// </summary>
    public static string ToAppPairDirection(this B3I_ScoringSide pairDirection) {
        return pairDirection switch {
            B3I_ScoringSide.NorthSouth => appNS,
            B3I_ScoringSide.EastWest => appEW,
            _ => appNoDirection
        };
    }

    /// <summary>
    /// Lazily yields one app section per model. The scoring method is sent as the integer value of
    /// the app scoring type, written as text. Winners is normalised so that any value other than
    /// Two is sent as One's integer value.
    /// </summary>
    public static IEnumerable<section> ConvertToAppSections(IEnumerable<SectionModel> sections) {
        foreach (var section in sections) {
            yield return new section {
                scoringGroup = section.ScoringGroupId.ToString(),
                scoringMethodID = ((int)section.IntendedScoringType.ConvertToAppScoringType()).ToString(),
                sectionLetter = section.SectionLetterId,
                sectionNumber = section.SectionLetterId.ConvertToSectionNumber().ToString(),
                winners = section.Winners == WinnersType.Two ? ((int)WinnersType.Two).ToString() : ((int)WinnersType.One).ToString()
            };
        }
    }

    /// <summary>
    /// Yields two app players for each pair, walking the pairs section by section. The section
    /// lookup runs per section group, so a missing mapping throws only when enumeration reaches
    /// that section, after the players of earlier sections have already been yielded.
    /// </summary>
    public static IEnumerable<player> ConvertToAppPlayers(ParticipantListModel pairMappings, SectionModelMapping sectionMapping) {
        // Placeholder models for seats with no registered player. They are created once per call,
        // and the same instances are handed out for every empty seat.
        var unknownPlayerOne = new PlayerModel("", B3I_Source.BCS) {
            FirstName = "",
            LastName = ""
            };
        var unknownPlayerTwo = new PlayerModel("", B3I_Source.BCS) {
            FirstName = "",
            LastName = ""
            };
        // GroupBy keeps the first-seen order of sections and the input order of pairs within each
        // section.
        IEnumerable<IGrouping<string, ParticipantModel>> sectionGroup = pairMappings.GroupBy(pair => pair.SectionLetterId);
        foreach (var pairs in sectionGroup) {
            var sectionLetter = pairs.Key;
            var sectionModel = sectionMapping.GetSection(sectionLetter);
            if (sectionModel == null) {
                throw new InvalidOperationException($"The provided section mappings does not have en entry for section '{sectionLetter}'");
            }

            // Direction is only meaningful in two-winner sections. In one-winner sections every
            // player is sent with the no-direction code.
            var sectionNumber = sectionLetter.ConvertToSectionNumber();
            var isTwoWinnner = sectionModel.Winners == WinnersType.Two;
            foreach (var pairMapping in pairs) {
                // Null entries in the participant list are skipped, so they produce no players.
                if (pairMapping == null) {
                    continue;
                }

                // playerNumber tracks the seat within the pair and is sent as 1 for Player1 and 2
                // for Player2.
                var playerNumber = 1;
                PlayerInPairDirection[] allDirections = [PlayerInPairDirection.Player1, PlayerInPairDirection.Player2];
                foreach (var player in allDirections) {
                    // An absent player is replaced by one of the placeholders, which has empty
                    // names and a BCS source, so every pair still yields two players.
                    var playerMapping = pairMapping.GetPlayerByDirection(player) ?? (playerNumber == 2 ? unknownPlayerOne : unknownPlayerTwo);
                    // A player whose key was generated gets an empty member number instead of that
                    // key. The fallback name is used only when CompositeName returns null.
                    yield return new player() {
                        playerName = playerMapping.CompositeName() ?? "Niemand Weet...",
                        playerNumber = playerNumber.ToString(),
                        memberNumber = playerMapping.HasGeneratedKey
                            ? ""
                            : playerMapping.PlayerNumberId,
                        pairNumber = pairMapping.ParticipantNumber.ToString(),
                        direction = isTwoWinnner
                            ? pairMapping.ScoringSide == B3I_ScoringSide.NorthSouth
                                ? appNS
                                : appEW
                            : appNoDirection,
                        sectionNumber = sectionNumber.ToString()
                    };
                    // Pre-increments and wraps past 2 back to 1. Because playerNumber is reset for
                    // every pair, the wrap only matters after the last seat of a pair.
                    playerNumber = ++playerNumber > 2 ? 1 : playerNumber;
                }
            }
        }
    }

    /// <summary>
    /// Turns each round's table assignments into movement records, one for the North-South pair and
    /// one for the East-West pair at each table. A pair number of zero means that seat is empty, so
    /// no record is written for it. The pair that is present still gets a record, whose opponent
    /// number is the text "0".
    /// </summary>
    public static IEnumerable<movement> ConvertToAppMovements(IEnumerable<RoundModel> models, SectionModelMapping sectionMapping) {
        foreach (RoundModel round in models) {
            var sectionLetter = round.SectionLetterId;
            var section = sectionMapping.GetSection(sectionLetter);
            // The section mapping must cover every round's section. Enumeration stops with an
            // exception at the first round whose section is missing.
            if (section == null) {
                throw new Exception($"No section mapping was present for section '{sectionLetter}'");
            }

            var isTwoWinner = section.Winners == WinnersType.Two;
            var sectionNumber = sectionLetter.ConvertToSectionNumber();
            foreach (MovementModel movement in round.Movements) {
                if (movement.PairNorthSouth != 0) {
                    // Boards are listed in ascending order as a comma-separated list; for example,
                    // board IDs 5, 3 and 4 become "3,4,5".
                    var northSouthMovement = new movement {
                        boards = string.Join(",", round.GetBoardIds().OrderBy(id => id)),
                        direction = appNS,
                        opponentPairDirection = isTwoWinner ? appEW : appNoDirection,
                        opponentPairNumber = PairNumberToText(movement.PairEastWest),
                        pairDirection = isTwoWinner ? appNS : appNoDirection,
                        pairNumber = PairNumberToText(movement.PairNorthSouth),
                        round = round.RoundId.ToString(),
                        sectionNumber = sectionNumber.ToString(),
                        table = movement.TableNumberId.ToString()
                    };
                    // A round without boards would produce an empty list, so board 1 is
                    // substituted.
                    if (string.IsNullOrWhiteSpace(northSouthMovement.boards)) {
                        northSouthMovement.boards = "1";
                    }
                    yield return northSouthMovement;
                }

                if (movement.PairEastWest != 0) {
                    // Mirror image of the North-South record: direction and pair number belong to
                    // the East-West pair, and the opponent is the North-South pair.
                    var eastWestMovement = new movement {
                        boards = string.Join(",", round.GetBoardIds().OrderBy(id => id)),
                        direction = appEW,
                        opponentPairDirection = isTwoWinner ? appNS : appNoDirection,
                        opponentPairNumber = PairNumberToText(movement.PairNorthSouth),
                        pairDirection = isTwoWinner ? appEW : appNoDirection,
                        pairNumber = PairNumberToText(movement.PairEastWest),
                        round = round.RoundId.ToString(),
                        sectionNumber = sectionNumber.ToString(),
                        table = movement.TableNumberId.ToString()
                    };
                    if (string.IsNullOrWhiteSpace(eastWestMovement.boards)) {
                        eastWestMovement.boards = "1";
                    }
                    yield return eastWestMovement;
                }
            }
        }
    }

    /// <summary>
    /// Yields each non-empty hand record together with its double-dummy analysis, or with a null
    /// analysis when the model carries no evaluation data. Card strings are uppercased and every
    /// "10" is replaced by the single letter T, so a holding written as "aq10" is sent as "AQT".
    /// The replace runs after ToUpper, which leaves the digits unchanged.
    /// </summary>
    public static IEnumerable<(handrecord Handrecord, boardanalysis? Analysis)> ConvertToAppHandrecords(this IEnumerable<HandRecordModel> models, int sectionNumber) {
        foreach (HandRecordModel model in models.Where(m => !m.IsEmpty)) {
            handrecord handRecord = new() {
                board = model.BoardNumberId.ToString(),
                eastClubs = model.EastClubs.ToUpper().Replace("10", "T"),
                eastDiamonds = model.EastDiamonds.ToUpper().Replace("10", "T"),
                eastHearts = model.EastHearts.ToUpper().Replace("10", "T"),
                eastSpades = model.EastSpades.ToUpper().Replace("10", "T"),
                northClubs = model.NorthClubs.ToUpper().Replace("10", "T"),
                northDiamonds = model.NorthDiamonds.ToUpper().Replace("10", "T"),
                northHearts = model.NorthHearts.ToUpper().Replace("10", "T"),
                northSpades = model.NorthSpades.ToUpper().Replace("10", "T"),
                southClubs = model.SouthClubs.ToUpper().Replace("10", "T"),
                southDiamonds = model.SouthDiamonds.ToUpper().Replace("10", "T"),
                southHearts = model.SouthHearts.ToUpper().Replace("10", "T"),
                southSpades = model.SouthSpades.ToUpper().Replace("10", "T"),
                westClubs = model.WestClubs.ToUpper().Replace("10", "T"),
                westDiamonds = model.WestDiamonds.ToUpper().Replace("10", "T"),
                westHearts = model.WestHearts.ToUpper().Replace("10", "T"),
                westSpades = model.WestSpades.ToUpper().Replace("10", "T"),
                sectionNumber = sectionNumber.ToString()
            };
            boardanalysis? boardAnalysis = null;
            if (model.HasHandEvaluationData) {
                // Each field holds the double-dummy trick count for that seat and strain, written
                // as text. sectionNumber is copied from the argument, not from the model.
                boardAnalysis = new boardanalysis {
                    board = model.BoardNumberId.ToString(),
                    eastClubs = model.dd_EastClubs.ToString(),
                    eastDiamonds = model.dd_EastDiamonds.ToString(),
                    eastHearts = model.dd_EastHearts.ToString(),
                    eastSpades = model.dd_EastSpades.ToString(),
                    eastNotrump = model.dd_EastNoTrump.ToString(),
                    northClubs = model.dd_NorthClubs.ToString(),
                    northDiamonds = model.dd_NorthDiamonds.ToString(),
                    northHearts = model.dd_NorthHearts.ToString(),
                    northSpades = model.dd_NorthSpades.ToString(),
                    northNotrump = model.dd_NorthNoTrump.ToString(),
                    southClubs = model.dd_SouthClubs.ToString(),
                    southDiamonds = model.dd_SouthDiamonds.ToString(),
                    southHearts = model.dd_SouthHearts.ToString(),
                    southSpades = model.dd_SouthSpades.ToString(),
                    southNotrump = model.dd_SouthNoTrump.ToString(),
                    westClubs = model.dd_WestClubs.ToString(),
                    westDiamonds = model.dd_WestDiamonds.ToString(),
                    westHearts = model.dd_WestHearts.ToString(),
                    westSpades = model.dd_WestSpades.ToString(),
                    westNotrump = model.dd_WestNoTrump.ToString(),
                    sectionNumber = sectionNumber.ToString()
                };
                // The HCP values come from the domain hand record built from the same model, not
                // from the app strings above.
                var hcpForBoard = model.GetHandrecord();
                SetHcps(boardAnalysis, hcpForBoard);
            }

            yield return (handRecord, boardAnalysis);
        }
    }

    /// <summary>
    /// Analysis-only counterpart of ConvertToAppHandrecords. It neither filters out empty models
    /// nor checks HasHandEvaluationData, so every model yields an analysis record with whatever
    /// double-dummy values it holds.
    /// </summary>
    public static IEnumerable<boardanalysis> ConvertToAppBoardAnalyses(this IEnumerable<HandRecordModel> models, int sectionNumber) {
        foreach (HandRecordModel model in models) {
            boardanalysis boardAnalysis = new() {
                board = model.BoardNumberId.ToString(),
                eastClubs = model.dd_EastClubs.ToString(),
                eastDiamonds = model.dd_EastDiamonds.ToString(),
                eastHearts = model.dd_EastHearts.ToString(),
                eastSpades = model.dd_EastSpades.ToString(),
                eastNotrump = model.dd_EastNoTrump.ToString(),
                northClubs = model.dd_NorthClubs.ToString(),
                northDiamonds = model.dd_NorthDiamonds.ToString(),
                northHearts = model.dd_NorthHearts.ToString(),
                northSpades = model.dd_NorthSpades.ToString(),
                northNotrump = model.dd_NorthNoTrump.ToString(),
                southClubs = model.dd_SouthClubs.ToString(),
                southDiamonds = model.dd_SouthDiamonds.ToString(),
                southHearts = model.dd_SouthHearts.ToString(),
                southSpades = model.dd_SouthSpades.ToString(),
                southNotrump = model.dd_SouthNoTrump.ToString(),
                westClubs = model.dd_WestClubs.ToString(),
                westDiamonds = model.dd_WestDiamonds.ToString(),
                westHearts = model.dd_WestHearts.ToString(),
                westSpades = model.dd_WestSpades.ToString(),
                westNotrump = model.dd_WestNoTrump.ToString(),
                sectionNumber = sectionNumber.ToString()
            };
            var handrecord = model.GetHandrecord();
            SetHcps(boardAnalysis, handrecord);
            yield return boardAnalysis;
        }
    }

    /// <summary>
    /// Fills the four high-card point fields from the hand record's per-direction dictionary,
    /// reading each of the four compass directions by key.
    /// </summary>
    private static void SetHcps(boardanalysis appAnalysis, BridgeHandrecord bridgeHandrecord) {
        var hcps = bridgeHandrecord.GetHonourCountPointsDictionary();
        appAnalysis.eastHcp = hcps[PlayerDirection.East].ToString();
        appAnalysis.northHcp = hcps[PlayerDirection.North].ToString();
        appAnalysis.southHcp = hcps[PlayerDirection.South].ToString();
        appAnalysis.westHcp = hcps[PlayerDirection.West].ToString();
    }

    /// <summary>
    /// Same record shape as the HandRecordModel overload, but the trick counts come from the domain
    /// hand record's optimal-trick properties, and the HCP values are computed from the same
    /// object.
    /// </summary>
    public static IEnumerable<boardanalysis> ConvertToAppBoardAnalyses(this IEnumerable<BridgeHandrecord> handrecords, int sectionNumber) {
        foreach (var handrecord in handrecords) {
            boardanalysis boardAnalysis = new() {
                board = handrecord.BoardNumber.ToString(),
                eastClubs = handrecord.OptimalTricksEastClubs.ToString(),
                eastDiamonds = handrecord.OptimalTricksEastDiamonds.ToString(),
                eastHearts = handrecord.OptimalTricksEastHearts.ToString(),
                eastSpades = handrecord.OptimalTricksEastSpades.ToString(),
                eastNotrump = handrecord.OptimalTricksEastNoTrump.ToString(),
                northClubs = handrecord.OptimalTricksNorthClubs.ToString(),
                northDiamonds = handrecord.OptimalTricksNorthDiamonds.ToString(),
                northHearts = handrecord.OptimalTricksNorthHearts.ToString(),
                northSpades = handrecord.OptimalTricksNorthSpades.ToString(),
                northNotrump = handrecord.OptimalTricksNorthNoTrump.ToString(),
                southClubs = handrecord.OptimalTricksSouthClubs.ToString(),
                southDiamonds = handrecord.OptimalTricksSouthDiamonds.ToString(),
                southHearts = handrecord.OptimalTricksSouthHearts.ToString(),
                southSpades = handrecord.OptimalTricksSouthSpades.ToString(),
                southNotrump = handrecord.OptimalTricksSouthNoTrump.ToString(),
                westClubs = handrecord.OptimalTricksWestClubs.ToString(),
                westDiamonds = handrecord.OptimalTricksWestDiamonds.ToString(),
                westHearts = handrecord.OptimalTricksWestHearts.ToString(),
                westSpades = handrecord.OptimalTricksWestSpades.ToString(),
                westNotrump = handrecord.OptimalTricksWestNoTrump.ToString(),
                sectionNumber = sectionNumber.ToString()
            };
            SetHcps(boardAnalysis, handrecord);
            yield return boardAnalysis;
        }
    }

    /// <summary>
    /// Writes two app board results for each twinned result, one for the North-South side and then
    /// one for the East-West side. One calculator instance is reused for all scores. Only the
    /// branch for real contract levels fills in declarer, stake, score and tricks; pass, no-play
    /// and the average codes leave those fields at their defaults.
    /// </summary>
    public static IEnumerable<boardresult> ConvertToAppBoardResults(this IEnumerable<TwinnedBoardResult> twinnedResults, int sectionNumber, WinnersType winners) {
        PointScoreCalculator calculator = new();
        foreach (var twinned in twinnedResults) {
            BoardResultModel[] sidedResults = [twinned.NorthSouthResult, twinned.EastWestResult];
            foreach (var sideResult in sidedResults) {
                BridgeContract contract = sideResult.ToContract();
                int? score = null;
                // Scores are computed only for natural contracts. For anything else the score
                // stays null, and a null int? renders as an empty string in the contract branch
                // below.
                if (contract.IsNatural) {
                    score = calculator.CalculateScore(contract);
                }

                // Reported pair direction: no-direction in one-winner sections; otherwise the
                // opposite side when PairSwitch is set, else the side played. For example, a side
                // result played North-South with PairSwitch set is reported with direction EW,
                // while directionPlayed below still says NS.
                var pairDirection = string.Empty;
                if (winners == WinnersType.One) {
                    pairDirection = appNoDirection;
                } else if (sideResult.PairSwitch) {
                    pairDirection = sideResult.ScoringSide.Opposite().ToAppPairDirection();
                } else {
                    pairDirection = sideResult.ScoringSide.ToAppPairDirection();
                }

                // directionPlayed always reflects the side actually played. Unlike the other
                // mappings here, it throws for a side that is neither NS nor EW.
                var directionPlayed = sideResult.ScoringSide switch {
                    B3I_ScoringSide.NorthSouth => appNS,
                    B3I_ScoringSide.EastWest => appEW,
                    _ => throw new ArgumentOutOfRangeException(nameof(BoardResultModel.ScoringSide))
                };
                // Declarer and trump fall back to an empty string for undefined values. The
                // declarer is written out only for real contract levels.
                var declarer = sideResult.DeclarerDirection switch {
                    B3I_Direction.North => appNorth,
                    B3I_Direction.East => appEast,
                    B3I_Direction.South => appSouth,
                    B3I_Direction.West => appWest,
                    _ => string.Empty
                };
                var trump = sideResult.Denomination switch {
                    B3I_Denomination.Clubs => appClubs,
                    B3I_Denomination.Diamonds => appDiamonds,
                    B3I_Denomination.Hearts => appHearts,
                    B3I_Denomination.Spades => appSpades,
                    B3I_Denomination.NoTrump => appNoTrump,
                    _ => string.Empty
                };
                // A lead is written only when both suit and rank are defined, as the suit code
                // followed by the rank code. For example, Hearts and Ten give "HT", and Spades and
                // Four give "S4", which is the two-character form ConvertToLead reads back.
                var leadcard = string.Empty;
                if (sideResult.LeadCardRank != B3I_CardRank.Undefined && sideResult.LeadCardSuit != B3I_Suit.Undefined) {
                    leadcard = sideResult.LeadCardSuit switch {
                        B3I_Suit.Clubs => appClubs,
                        B3I_Suit.Diamonds => appDiamonds,
                        B3I_Suit.Hearts => appHearts,
                        B3I_Suit.Spades => appSpades,
                        _ => leadcard
                    };
                    leadcard += sideResult.LeadCardRank switch {
                        B3I_CardRank.Two => "2",
                        B3I_CardRank.Three => "3",
                        B3I_CardRank.Four => "4",
                        B3I_CardRank.Five => "5",
                        B3I_CardRank.Six => "6",
                        B3I_CardRank.Seven => "7",
                        B3I_CardRank.Eight => "8",
                        B3I_CardRank.Nine => "9",
                        B3I_CardRank.Ten => appTen,
                        B3I_CardRank.Jack => appJack,
                        B3I_CardRank.Queen => appQueen,
                        B3I_CardRank.King => appKing,
                        B3I_CardRank.Ace => appAce,
                        _ => string.Empty
                    };
                }
                // scoreId is the key by which ConvertToBoardResultModels later groups incoming
                // results, expecting two records per id.
                boardresult boardResult = new() {
                    scoreId = sideResult.ScoreGuid.ToUpperCaseUndashedString(),
                    sectionNumber = sectionNumber.ToString(),
                    round = sideResult.RoundId.ToString(),
                    pairNumber = sideResult.PairPlayer.ToString(),
                    board = sideResult.BoardId.ToString(),
                    direction = pairDirection,
                    directionPlayed = directionPlayed,
                    contractTrump = trump,
                    leadcard = leadcard,
                    unusualScore = (sideResult.HasSuspiciousResult ? 1 : 0).ToString()
                };
                // Pass is the only artificial level that gets an explicit score of zero.
                const string boardResultPass = "P";
                if (sideResult.Level == B3I_ContractLevel.ContractPass) {
                    boardResult.contractLevel = boardResultPass;
                    boardResult.score = "0";
                } else if (sideResult.Level == B3I_ContractLevel.ContractNoPlay) {
                    boardResult.contractLevel = appNoPLay;
                } else if (sideResult.Level == B3I_ContractLevel.ContractAverageMinus) {
                    boardResult.contractLevel = appAverageMinus;
                } else if (sideResult.Level == B3I_ContractLevel.ContractAveragePlus) {
                    boardResult.contractLevel = appAveragePlus;
                } else if (sideResult.Level == B3I_ContractLevel.ContractAverage) {
                    boardResult.contractLevel = appAverage;
                } else if ((int)sideResult.Level is >= (int)B3I_ContractLevel.Contract1 and <= (int)B3I_ContractLevel.Contract7) {
                    boardResult.contractLevel = ((int)sideResult.Level).ToString();
                    boardResult.contractDoubleRedouble = sideResult.Stake switch {
                        B3I_Stake.Doubled => appDoubled,
                        B3I_Stake.Redoubled => appRedoubled,
                        _ => appNormalStake
                    };
                    boardResult.declarer = declarer;
                    boardResult.score = score.ToString();
                    boardResult.tricks = ((int)contract.TricksMade).ToString();
                    boardResult.result = "999";
                }
                yield return boardResult;
            }
        }
    }

    /// <summary>
    /// Converts a TD call. The Unix timestamp in seconds is formatted as a 24-hour
    /// hours-and-minutes string, so the date part is dropped.
    /// </summary>
    public static tdcall ConvertToAppTDCall(TDCallModel tDCallModel) {
        return new tdcall {
            sectionNumber = tDCallModel.SectionLetterId.ConvertToSectionNumber().ToString(),
            table = tDCallModel.TableNumberId.ToString(),
            round = tDCallModel.RoundId.ToString(),
            time = UnixDateTime.FromUnixTimeSeconds(tDCallModel.Timestamp).ToString("HH:mm")
        };
    }

    /// <summary>
    /// Rebuilds domain board results from the app's records. Records are grouped by scoreId, and
    /// each group must hold exactly two records, one played NS and one played EW. Groups with any
    /// other count are logged and skipped, while malformed pairs throw. Only one model per group is
    /// yielded, and it carries its opponent's pair number.
    /// </summary>
    public static IEnumerable<BoardResultModel> ConvertToBoardResultModels(IEnumerable<boardresult> boardResults, Dictionary<(string SectionLetters, int Round, int Pairnumber), int> tableMapping, B3I_Source source, ILoggingService logger) {
        IEnumerable<IGrouping<string, boardresult>> boardresultsPerScoreId = boardResults.GroupBy(br => br.scoreId);
        foreach (IGrouping<string, boardresult> resultsPerId in boardresultsPerScoreId) {
            // With one record, or three records, for an id, nothing is yielded for that id and
            // processing moves on to the next group.
            if (resultsPerId.Count() != 2) {
                logger.Error($"Invalid number of boardResults ({resultsPerId.Count()} for scoreId '{resultsPerId.Key}')");
                continue;
            }

            var id = resultsPerId.Key;
            var pairNS = 0;
            var pairEW = 0;
            var boardNumber = 0;
            var sectionLetters = string.Empty;
            var roundNumber = 0;
            var tableNumber = 0;
            // keyNS records which direction was seen last: true after NS, false after EW, null
            // before either. Seeing the same direction twice throws.
            bool? keyNS = null;
            // OrderBy on the bool puts false before true, so the EW record is read before the NS
            // one. NS supplies the section, round and board; EW supplies only its pair number. For
            // example, an EW record for pair 7 and an NS record for pair 3 set pairEW to 7 and
            // then pairNS to 3.
            foreach (boardresult boardResult in resultsPerId.OrderBy(r => r.directionPlayed == appNS)) {
                if (boardResult.directionPlayed == appNS) {
                    if (keyNS == true) {
                        throw new ArgumentException($"The boardresults with scoreId '{id}' have both the directionplayed '{appNS}'");
                    }
                    keyNS = true;
                    if (!int.TryParse(boardResult.pairNumber, out pairNS)) {
                        throw new ArgumentException($"Invalid pairnumber for NS for scoreId{id}: '{boardResult.pairNumber}'");
                    }
                    if (!int.TryParse(boardResult.sectionNumber, out var sectionNumber)) {
                        throw new ArgumentException($"invalid sectionNumber for scoreId{id}: '{boardResult.sectionNumber}'");
                    }
                    // Section numbers arrive as text and are turned back into section letters,
                    // which key both the table mapping and the new models.
                    sectionLetters = ConvertToSectionLetters(sectionNumber);
                    if (!int.TryParse(boardResult.round, out roundNumber)) {
                        throw new ArgumentException($"invalid roundNumber for scoreId{id}: '{boardResult.round}'");
                    }
                    if (!int.TryParse(boardResult.board, out boardNumber)) {
                        throw new ArgumentException($"invalid boardNumber  for scoreId{id}: '{boardResult.board}'");
                    }
                    continue;
                }
                if (boardResult.directionPlayed == appEW) {
                    if (keyNS == false) {
                        throw new ArgumentException($"The boardresults with scoreId '{id}' have both the directionplayed '{appEW}'");
                    }
                    keyNS = false;
                    if (!int.TryParse(boardResult.pairNumber, out pairEW)) {
                        throw new ArgumentException($"Invalid pairnumber for scoreId{id} for EW: '{boardResult.pairNumber}'");
                    }
                }
            }
            // The table is looked up by section, round and NS pair number. A result of 0 is
            // treated as no entry and throws, so the mapping must contain every NS pair for every
            // round that reports results.
            tableNumber = tableMapping.SafeGet((sectionLetters, roundNumber, pairNS));
            if (tableNumber == 0) {
                throw new ArgumentException($"No table defined for scoreId{id} for NS pair {pairNS} in round {roundNumber}");
            }

            // Models are built in the group's original input order, not the sorted order used
            // above, so which side ends up first depends on the order in which the app sent the
            // records.
            var results = new List<BoardResultModel>();
            foreach (boardresult boardResult in resultsPerId) {
                B3I_ScoringSide scoringSide;
                if (boardResult.directionPlayed == appNS) {
                    scoringSide = B3I_ScoringSide.NorthSouth;
                } else if (boardResult.directionPlayed == appEW) {
                    scoringSide = B3I_ScoringSide.EastWest;
                } else {
                    throw new ArgumentException($"Invalid directionPlayed for scoreId{id}:'{boardResult.directionPlayed}'");
                }
                // Both models share the section, table, round and board read from the NS record;
                // only the scoring side and pair number differ.
                BoardResultModel model = new(DateTime.Now.Ticks, 0, sectionLetters, tableNumber,
                    roundNumber, boardNumber, scoringSide, B3I_Source.BCS) { Source = source };
                results.Add(model);
                if (model.ScoringSide == B3I_ScoringSide.NorthSouth) {
                    model.PairPlayer = pairNS;
                } else if (model.ScoringSide == B3I_ScoringSide.EastWest) {
                    model.PairPlayer = pairEW;
                } else {
                    throw new InvalidOperationException($"Invalid scoringside: '{model.ScoringSide}'");
                }
                // Artificial levels such as pass or average skip all contract details, leaving
                // denomination, stake, tricks, lead and declarer at the model's defaults.
                var (contractLevel, isArtificialResult) = ConvertContractLevel(boardResult.contractLevel);
                model.Level = contractLevel;
                    if (!isArtificialResult) {
                        model.Denomination = ConvertToDenomination(boardResult.contractTrump);
                        model.Stake = ConvertToStake(boardResult.contractDoubleRedouble);
                        // Tricks must parse as an integer for every natural contract; a missing or
                        // non-numeric tricks field throws here.
                        if (!int.TryParse(boardResult.tricks, out var tricks)) {
                            throw new ArgumentException($"Invalid boardResult.tricks: '{boardResult.tricks}'");
                        }
                        model.Tricks = tricks;
                        (B3I_Suit leadSuit, B3I_CardRank leadRank) = ConvertToLead(boardResult.leadcard);
                        model.LeadCardRank = leadRank;
                        model.LeadCardSuit = leadSuit;
                        model.DeclarerDirection = ConvertToDirection(boardResult.declarer);
                        logger.Info($"{model}");
                    }
            }

            // Only the first model is yielded. The second only supplies the opponent's pair number
            // and, when the first has no natural contract, the opponent's level as
            // OpponentArtificialResult.
            BoardResultModel first = results.First();
            BoardResultModel last = results.Last();
            first.Opponent = last.PairPlayer;
                if (!first.HasNaturalContract()) {
                    first.OpponentArtificialResult = last.Level;
                }

            yield return first;
        }
    }

    /// <summary>
    /// Recognises the artificial codes case-insensitively and marks them as artificial. Anything
    /// else must parse as an integer and is cast straight to the level enum without a range check,
    /// so "3" becomes level value 3 and any other integer text is accepted the same way.
    /// </summary>
    private static (B3I_ContractLevel Level, bool IsArtificialResult) ConvertContractLevel(this string level) {
        // Same pass code as the local constant in ConvertToAppBoardResults.
        const string boardresultpass = "P";
        switch (level.ToUpper()) {
            case boardresultpass:
                return (B3I_ContractLevel.ContractPass, true);
            case appNoPLay:
                return (B3I_ContractLevel.ContractNoPlay, true);
            case appAverage:
                return (B3I_ContractLevel.ContractAverage, true);
            case appAveragePlus:
                return (B3I_ContractLevel.ContractAveragePlus, true);
            case appAverageMinus:
                return (B3I_ContractLevel.ContractAverageMinus, true);
        }
        if (!int.TryParse(level, out var intLevel)) {
            throw new ArgumentException($"Invalid level: '{level}'");
        }
        return ((B3I_ContractLevel)intLevel, IsArtificialResult: false);
    }

    /// <summary>
    /// Unknown trump codes map to Undefined rather than throwing, so a natural contract with an
    /// unreadable trump still produces a model.
    /// </summary>
    private static B3I_Denomination ConvertToDenomination(this string denom) {
        return denom.ToUpper() switch {
            appClubs => B3I_Denomination.Clubs,
            appDiamonds => B3I_Denomination.Diamonds,
            appHearts => B3I_Denomination.Hearts,
            appSpades => B3I_Denomination.Spades,
            appNoTrump => B3I_Denomination.NoTrump,
            _ => B3I_Denomination.Undefined
        };
    }

    /// <summary>
    /// The input is lowercased to match the lowercase stake codes. Unknown text maps to NotDefined
    /// instead of throwing.
    /// </summary>
    private static B3I_Stake ConvertToStake(this string stake) {
        return stake.ToLower() switch {
            appDoubled => B3I_Stake.Doubled,
            appRedoubled => B3I_Stake.Redoubled,
            appNormalStake => B3I_Stake.Undoubled,
            _ => B3I_Stake.NotDefined
        };
    }

    /// <summary>
    /// Reads a two-character lead, suit first and then rank, after trimming; for example, " hq "
    /// becomes Hearts and Queen. A blank lead means no lead was recorded. A ten must arrive as T,
    /// since "H10" has three characters and throws.
    /// </summary>
    private static (B3I_Suit Suit, B3I_CardRank Rank) ConvertToLead(this string lead) {
        const B3I_Suit defaultSuit = B3I_Suit.Undefined;
        const B3I_CardRank defaultRank = B3I_CardRank.Undefined;
        if (lead.IsNullOrWhiteSpace()) {
            return (defaultSuit, defaultRank);
        }

        lead = lead.Trim();
        if (lead.Length != 2) {
            throw new ArgumentException($"Invalid lead: '{lead}'");
        }
        return (lead[0].ConvertToSuit(), lead[1].ConvertToCardRank());
    }

    /// <summary>
    /// Digit characters are cast directly to the rank enum by their numeric value, so '7' becomes
    /// (B3I_CardRank)7. Letters are matched case-insensitively, and any other character throws.
    /// </summary>
    private static B3I_CardRank ConvertToCardRank(this char rank) {
        if (int.TryParse(rank.ToString(), out var intRank)) {
            return (B3I_CardRank)intRank;
        }

        return rank
            .ToString()
            .ToUpper() switch {
                appTen => B3I_CardRank.Ten,
                appJack => B3I_CardRank.Jack,
                appQueen => B3I_CardRank.Queen,
                appKing => B3I_CardRank.King,
                appAce => B3I_CardRank.Ace,
                _ => throw new ArgumentException($"Invalid card rank: '{rank}'")
            };
    }

    /// <summary>
    /// Case-insensitive suit lookup. Any character that is not one of the four suit codes throws,
    /// unlike ConvertToDenomination, which falls back to Undefined.
    /// </summary>
    private static B3I_Suit ConvertToSuit(this char suit) {
        return suit.ToString().ToUpper() switch {
            appClubs => B3I_Suit.Clubs,
            appDiamonds => B3I_Suit.Diamonds,
            appHearts => B3I_Suit.Hearts,
            appSpades => B3I_Suit.Spades,
            _ => throw new ArgumentException($"Invalid suit: '{suit}'"),
        };
    }

    /// <summary>
    /// Accepts NS, EW and the no-direction code in any letter case; anything else throws.
    /// </summary>
    public static B3I_ScoringSide ConvertToScoringside(this string scoringSide) {
        return scoringSide.ToUpper() switch {
            appNS => B3I_ScoringSide.NorthSouth,
            appEW => B3I_ScoringSide.EastWest,
            appNoDirection =>B3I_ScoringSide.NotDefined,
            _ => throw new ArgumentOutOfRangeException(nameof(scoringSide), $"Invalid scoringside from app:'{scoringSide}'")
        };
    }

    /// <summary>
    /// Seat codes are matched case-insensitively, and unknown text maps to NotDefined rather than
    /// throwing.
    /// </summary>
    public static B3I_Direction ConvertToDirection(this string direction) {
        return direction.ToUpper() switch {
            appNorth => B3I_Direction.North,
            appEast => B3I_Direction.East,
            appSouth => B3I_Direction.South,
            appWest => B3I_Direction.West,
            _ => B3I_Direction.NotDefined
        };
    }

    /// <summary>
    /// Turns calculated board scores into app results. For IMP scoring, the score is divided by the
    /// section's top and multiplied by 100, then rounded to a whole number. For percentage scoring
    /// it is sent unscaled, rounded to one decimal. Other methods are sent as whole numbers. For
    /// example, an IMP score of 25 with a top of 10 gives 250, and a percentage of 56.25 gives
    /// 56.3, since midpoints round away from zero.
    /// </summary>
    public static IEnumerable<BoardPercentage> ConvertToAppBoardPercentages(this IEnumerable<DomainCalculatableBoardResult> calculatedResults, Dictionary<string, (int Top, WinnersType Winners)> topAndWinnersPerSectionMapping) {
        foreach (var result in calculatedResults) {
            var sectionNumber = result.SectionLetters.ConvertToSectionNumber();
            var boardnumber = result.BoardNumber.ToString();
            // A section missing from the mapping is treated as a one-winner section with a top of
            // 0.
            var (top, winners) = topAndWinnersPerSectionMapping.SafeGet(result.SectionLetters, (Top: 0, Winners: WinnersType.One));
            var topper = result.ScoreMethod == ScoreMethodFlags.IMP ? top : 1;
            var multiplier = result.ScoreMethod == ScoreMethodFlags.IMP ? 100 : 1;
            var bm3Direction = winners;
            var decimals = result.ScoreMethod == ScoreMethodFlags.Percentage ? 1 : 0;
            BoardPercentage boardPercentage = new() {
                board = boardnumber,
                sectionNumber = sectionNumber.ToString(),
                pairNumber = result.Participant.ParticipantNumber.ToString(),
                direction = bm3Direction == WinnersType.One ? appNoDirection : result.Participant.ScoringSide.ToAppPairDirection(),
                result = Math.Round(multiplier * result.CalculatedMatchScore.SafeDivideBy(topper), decimals, MidpointRounding.AwayFromZero).ToString(),
                unusualScore = "0"
            };
            yield return boardPercentage;
        }
    }

    /// <summary>
    /// Writes a ranking for every contestant, with the total match score rounded to two decimals
    /// using Math.Round's default midpoint rule, unlike the away-from-zero rounding used for board
    /// percentages. Direction comes from the scoring side, so contestants with an undefined side
    /// get the no-direction code.
    /// </summary>
    public static IEnumerable<ranking> ConvertToAppRankings(IEnumerable<ParticipantModel> contestants) {
        foreach (var contestant in contestants) {
            var ranking = new ranking {
                direction = contestant.ScoringSide.ToAppPairDirection(),
                pairNumber = contestant.ParticipantNumber.ToString(),
                rankNumber = contestant.Rank.ToString(),
                sectionNumber = contestant.SectionLetterId.ConvertToSectionNumber().ToString(),
                result = Math.Round(contestant.TotalMatchScore, 2).ToString()
            };
            yield return ranking;
        }
    }

    /// <summary>
    /// Plain decimal text. A pair number of 0 becomes "0", which is how movements report an empty
    /// opponent seat.
    /// </summary>
    internal static string PairNumberToText(int pairNumber) {
        return pairNumber.ToString();
    }
}
