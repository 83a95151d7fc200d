using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.Util;

namespace BellaLin.BCS.UI.Mocking;

/// <summary>
/// Generates fake hand records, player data and board results for a loaded event, as a replayable
/// queue of event queue items.<br/>
/// Every generated dataset carries deliberate imperfections so the software under test gets to be
/// evaluated and tuned against realistic noise rather than textbook data:
/// <list type="bullet">
///   <item><description>a <see cref="NoPlayerNumberFraction"/> share of players without a member number</description></item>
///   <item><description>a <see cref="ChurnFraction"/> share of board results scored twice, the second result (a delete followed by a fresh save) winning</description></item>
///   <item><description>a <see cref="SpecialResultFraction"/> share of artificial and not played results</description></item>
///   <item><description>a share of low contracts that are passed out instead</description></item>
/// </list>
/// </summary>
public static class MockDataGenerator
{
    /// <summary>Fraction of participants saved without a member number.</summary>
    public const double NoPlayerNumberFraction = 0.10;

    /// <summary>Fraction of board results that are scored twice.</summary>
    public const double ChurnFraction = 0.05;

    /// <summary>Fraction of board results that are an artificial result or not played board.</summary>
    public const double SpecialResultFraction = 0.01;

    /// <summary>Fraction of deals that end in a passed out board instead of a contract.</summary>
    public const double PassedOutFraction = 0.10;

    /// <summary>Fraction of made contracts bid one level too far.</summary>
    private const double OverbidFraction = 0.15;

    /// <summary>Fraction of slams that are only bid to game level.</summary>
    private const double MissedSlamFraction = 0.5;

    /// <summary>Fraction of board results that are doubled.</summary>
    private const double DoubledFraction = 0.35;

    /// <summary>Tricks a pair gets as deviation from the double dummy outcome.</summary>
    private static readonly int[] TrickMargins = [-2, -1, 0, 0, 0, 1, 2];

    private static readonly string[] FirstNames =
        ["Anna", "Bjorn", "Carla", "Daniel", "Elena", "Frank", "Greta", "Hans", "Ingrid", "Jari",
         "Karin", "Lars", "Maria", "Niko", "Olga", "Pekka", "Renate", "Sven", "Tiina", "Uwe", "Vera", "Werner"];

    private static readonly string[] LastNames =
        ["Virtanen", "Hansen", "Schmidt", "Johansson", "Andersen", "Korhonen", "Muller", "Nielsen",
         "Larsen", "Kowalski", "Rossi", "Bernard"];

    private static readonly BM3Infrastructure.Enums.B3I_ContractLevel[] ArtificialLevels =
    {
        BM3Infrastructure.Enums.B3I_ContractLevel.Pass,
        BM3Infrastructure.Enums.B3I_ContractLevel.One,
        BM3Infrastructure.Enums.B3I_ContractLevel.Two,
        BM3Infrastructure.Enums.B3I_ContractLevel.Four
    };


    private static readonly BM3Infrastructure.Enums.B3I_Direction[] AllDirections =
    {
        BM3Infrastructure.Enums.B3I_Direction.North, BM3Infrastructure.Enums.B3I_Direction.East,
        BM3Infrastructure.Enums.B3I_Direction.South, BM3Infrastructure.Enums.B3I_Direction.West
    };

    private static readonly BM3Infrastructure.Enums.B3I_Denomination[] AllDenominations =
    {
        BM3Infrastructure.Enums.B3I_Denomination.NoTrump, BM3Infrastructure.Enums.B3I_Denomination.Spades,
        BM3Infrastructure.Enums.B3I_Denomination.Hearts, BM3Infrastructure.Enums.B3I_Denomination.Diamonds,
        BM3Infrastructure.Enums.B3I_Denomination.Clubs
    };

    /// <summary>
    /// Builds a queue of fake imports for <paramref name="source"/> according to <paramref name="options"/>.
    /// The included data types are cleared from the source event data afterwards; applying the
    /// generated queue rebuilds them.
    /// </summary>
    public static async Task<List<EventQueueItem>> BuildFakeQueueAsync(ModelBasedEventData source, MockFillOptions options, Random? rng = null)
    {
        rng ??= new Random();

        List<EventQueueItem> playerItems = new();
        List<EventQueueItem> handrecordItems = new();
        List<(int round, SaveBoardResultEventQueueItem item, BoardDeal deal)> boardItemsByRound = new();

        Dictionary<(int ScoringGroupId, int BoardNumber), BoardDeal> deals = await BuildBoardDeals(source, options, rng);

        if (options.HandRecords)
        {
            foreach (ScoringGroupModel scoringGroup in source.ScoringGroups)
            {
                var sessionGuid = ScoringGroupSessionGuid(source, scoringGroup);
                foreach (var boardNumber in BoardNumbers(source, scoringGroup))
                {
                    if (deals.TryGetValue((scoringGroup.ScoringGroupId, boardNumber), out var deal))
                    {
                        handrecordItems.Add(new SetHandRecordBoardEventQueueItem(sessionGuid, -1, BM3Infrastructure.Enums.B3I_Source.Mocking,
                            scoringGroup.ScoringGroupId, boardNumber, deal.Handrecord));
                    }
                }
            }
        }

        // players are registered with the first round, each seat only once
        var registeredSeats = new HashSet<(string Section, int Table, BM3Infrastructure.Enums.B3I_Direction Seat)>();
        foreach (SessionModel session in source.Sessions)
        {
            var sessionGuid = session.SessionGuid;
            foreach (SectionModel section in session.Sections)
            {
                foreach (BridgeTableModel table in section.Tables)
                {
                    foreach (RoundModel round in table.Rounds)
                    {
                        MovementModel? movement = round.GetMovement(BM3Infrastructure.Enums.B3I_Moment.AfterArrivals);
                        if (movement == null)
                        {
                            continue;
                        }

                        // Players are only created for the first round, so every registration
                        // comes ahead of the later results in the queue.
                        if (options.Players && round.RoundId <= 1)
                        {
                            foreach (BM3Infrastructure.Enums.B3I_Direction seat in SeatsToFill(movement))
                            {
                                // A seat reached again through another session or round is
                                // skipped, so every seat gets one player record at most.
                                if (!registeredSeats.Add((section.SectionLetterId, table.TableNumberId, seat)))
                                {
                                    continue;
                                }

                                var (firstName, lastName) = RandomName(rng);
                                // About one player in ten gets a number derived from section,
                                // table, round and seat instead of a random six digit member
                                // number.
                                var playerNumber = rng.NextDouble() < NoPlayerNumberFraction
                                    ? ParticipationModel.GeneratedNumber(section.SectionLetterId, table.TableNumberId, round.RoundId, seat)
                                    : RandomPlayerNumber(rng);
                                // The direction argument is always North. The seat that is really
                                // taken is passed separately after the player number.
                                playerItems.Add(new SetPlayerDataEventQueueItem(sessionGuid, -1, BM3Infrastructure.Enums.B3I_Source.Mocking,
                                    section.SectionLetterId, table.TableNumberId, BM3Infrastructure.Enums.B3I_Direction.North, round.RoundId,
                                    BM3Infrastructure.Enums.B3I_Moment.AfterArrivals, playerNumber, seat, firstName, lastName));
                            }
                        }

                        // Results need both a North-South and an East-West pair, so a table with a
                        // missing pair gets no results.
                        if (options.BoardResults && movement.PairNorthSouth > 0 && movement.PairEastWest > 0)
                        {
                            foreach (var boardNumber in round.GetBoardIds())
                            {
                                // When no deal exists the value is null and the result falls back
                                // to a random one without double dummy data.
                                deals.TryGetValue((section.ScoringGroupId, boardNumber), out BoardDeal? deal);
                                BoardResultModel boardResult = RandomBoardResult(rng, deal, section.SectionLetterId, table.TableNumberId,
                                    round.RoundId, boardNumber, movement.PairNorthSouth, movement.PairEastWest);
                                boardItemsByRound.Add((round.RoundId,
                                    new SaveBoardResultEventQueueItem(boardResult, sessionGuid, 0, BM3Infrastructure.Enums.B3I_Source.Mocking),
                                    deal!));
                            }
                        }
                    }
                }
            }
        }

        // the results of the first round arrive together with the players, the later rounds follow in round order
        var initialResults = boardItemsByRound.Where(b => b.round <= 1).Select(b => (EventQueueItem)b.item).ToList();
        var laterResults = boardItemsByRound.Where(b => b.round > 1).OrderBy(b => b.round).Select(b => b.item).ToList();

        List<EventQueueItem> queue = new();
        queue.AddRange(Interleave(playerItems, handrecordItems, initialResults));
        queue.AddRange(laterResults);

        // churn: some results are scored twice, the second result (the first one deleted) should win
        if (options.BoardResults && boardItemsByRound.Count > 0)
        {
            // Math.Round rounds halves to even. With 200 results 200 * 0.05 = 10 get churned, 30
            // results give 1.5 and round to 2, and 10 results give 0.5 and round to 0, so small
            // events may get no churn at all.
            var churnCount = (int)Math.Round(boardItemsByRound.Count * ChurnFraction);
            // The shuffle is a sort on random keys, so a different set of results gets churned on
            // each run. Take stops at the rounded count.
            foreach (var (_, item, deal) in boardItemsByRound.OrderBy(_ => rng.Next()).Take(churnCount))
            {
                // Each churn pair is appended after every regular result, so the delete and the
                // fresh save arrive last and the second result is the one left standing.
                queue.Add(new DeleteBoardResultEventQueueItem(item.SessionGuid, -1, BM3Infrastructure.Enums.B3I_Source.Mocking,
                    item.SectionLetters, item.TableNumber, BM3Infrastructure.Enums.B3I_Direction.North, item.RoundNumber,
                    item.BoardNumber, null));
                // The new result is drawn again from the same deal and pairs, so it can differ
                // from the deleted one in contract, tricks or even kind.
                queue.Add(new SaveBoardResultEventQueueItem(
                    RandomBoardResult(rng, deal, item.SectionLetters, item.TableNumber, item.RoundNumber, item.BoardNumber, item.PairNS.GetValueOrDefault(), item.PairEW.GetValueOrDefault()),
                    item.SessionGuid, 0, BM3Infrastructure.Enums.B3I_Source.Mocking));
            }
        }

        // Clearing has to stay after every read of the source: the board numbers, the recorded
        // hand records and the movements above all come from the data removed here.
        ClearIncludedTypes(source, options);
        return queue;
    }

    /// <summary>
    /// Builds a queue of fake imports that completes the result sheet left behind by whatever
    /// real imports already arrived: hand records are only generated for boards that miss them,
    /// board results only for boards without one and player data only for pairs that did not
    /// deliver. Nothing of the source scoring groups is cleared.
    /// </summary>
    public static async Task<List<EventQueueItem>> BuildFillInQueueAsync(ModelBasedEventData source, MockFillOptions options, Random? rng = null)
    {
        rng ??= new Random();

        // The key matches the tuple built per board below, so a board counts as scored as soon as
        // any result exists for that table and round.
        var scoredBoards = source.GetBoardResults().Select(result => (result.SectionLetters, result.TableNumber, result.RoundNumber, result.BoardNumber)).ToHashSet();
        var registeredPairs = RegisteredPairs(source);
        Dictionary<(int ScoringGroupId, int BoardNumber), BoardDeal> deals = await BuildBoardDeals(source, options, rng, onlyMissingHandRecords: true);

        // only generated hand records are imported, recorded ones are already known
        var handrecordItems = new List<EventQueueItem>();
        if (options.HandRecords)
        {
            foreach (ScoringGroupModel scoringGroup in source.ScoringGroups)
            {
                var sessionGuid = ScoringGroupSessionGuid(source, scoringGroup);
                foreach (var boardNumber in BoardNumbers(source, scoringGroup))
                {
                    // Recorded hand records are used for scoring but not imported again; only
                    // deals made here go into the queue.
                    if (deals.TryGetValue((scoringGroup.ScoringGroupId, boardNumber), out var deal) && deal.IsGenerated)
                    {
                        handrecordItems.Add(new SetHandRecordBoardEventQueueItem(sessionGuid, -1, BM3Infrastructure.Enums.B3I_Source.Mocking,
                            scoringGroup.ScoringGroupId, boardNumber, deal.Handrecord));
                    }
                }
            }
        }

        // only rounds with boards that have no result yet get players and results
        var playerItems = new List<EventQueueItem>();
        var boardItems = new List<(int Round, EventQueueItem Item)>();
        foreach (SessionModel session in source.Sessions)
        {
            var sessionGuid = session.SessionGuid;
            foreach (SectionModel section in session.Sections)
            {
                foreach (BridgeTableModel table in section.Tables)
                {
                    // Rounds are walked in order, so a pair missing from the registrations gets
                    // its players with the earliest round that still lacks results.
                    foreach (RoundModel round in table.Rounds.OrderBy(round => round.RoundId))
                    {
                        MovementModel? movement = round.GetMovement(BM3Infrastructure.Enums.B3I_Moment.AfterArrivals);
                        if (movement == null || movement.PairNorthSouth <= 0 || movement.PairEastWest <= 0)
                        {
                            continue;
                        }

                        // Only boards without a stored result for this section, table, round and
                        // board are filled, so results that really arrived are never overwritten.
                        var missingBoards = round.GetBoardIds().Where(board => !scoredBoards.Contains((section.SectionLetterId, table.TableNumberId, round.RoundId, board))).ToList();
                        if (missingBoards.Count == 0)
                        {
                            continue;
                        }

                        if (options.Players)
                        {
                            var pairsFilledHere = new HashSet<int>();
                            foreach (BM3Infrastructure.Enums.B3I_Direction seat in SeatsToFill(movement))
                            {
                                var pairNumber = IsNorthSouthSeat(seat) ? movement.PairNorthSouth : movement.PairEastWest;
                                // The set is shared across all rounds and sections, so a pair that
                                // already delivered, or was filled in earlier in this walk, is
                                // never registered twice.
                                if (!registeredPairs.Add((section.SectionLetterId, pairNumber)) && !pairsFilledHere.Contains(pairNumber))
                                {
                                    continue;
                                }

                                pairsFilledHere.Add(pairNumber);

                                var (firstName, lastName) = RandomName(rng);
                                var playerNumber = rng.NextDouble() < NoPlayerNumberFraction
                                    ? ParticipationModel.GeneratedNumber(section.SectionLetterId, table.TableNumberId, round.RoundId, seat)
                                    : RandomPlayerNumber(rng);
                                playerItems.Add(new SetPlayerDataEventQueueItem(sessionGuid, -1, BM3Infrastructure.Enums.B3I_Source.Mocking,
                                    section.SectionLetterId, table.TableNumberId, BM3Infrastructure.Enums.B3I_Direction.North, round.RoundId,
                                    BM3Infrastructure.Enums.B3I_Moment.AfterArrivals, playerNumber, seat, firstName, lastName));
                            }
                        }

                        if (options.BoardResults)
                        {
                            foreach (var boardNumber in missingBoards)
                            {
                                deals.TryGetValue((section.ScoringGroupId, boardNumber), out BoardDeal? deal);
                                BoardResultModel boardResult = RandomBoardResult(rng, deal, section.SectionLetterId, table.TableNumberId,
                                    round.RoundId, boardNumber, movement.PairNorthSouth, movement.PairEastWest);
                                boardItems.Add((round.RoundId,
                                    new SaveBoardResultEventQueueItem(boardResult, sessionGuid, 0, BM3Infrastructure.Enums.B3I_Source.Mocking)));
                            }
                        }
                    }
                }
            }
        }

        var queue = new List<EventQueueItem>();
        // Without a list of early results the players and hand records come first, and all
        // filled-in results follow sorted by round.
        queue.AddRange(Interleave(playerItems, handrecordItems));
        queue.AddRange(boardItems.OrderBy(entry => entry.Round).Select(entry => entry.Item));
        return queue;
    }

    /// <summary>
    /// The pair numbers that already have participations registered.
    /// </summary>
    private static HashSet<(string Section, int PairNumber)> RegisteredPairs(ModelBasedEventData source)
    {
        var registeredPairs = new HashSet<(string Section, int PairNumber)>();
        foreach (SectionModel section in source.GetSections())
        {
            foreach (BridgeTableModel table in section.Tables)
            {
                foreach (RoundModel round in table.Rounds)
                {
                    MovementModel? movement = round.GetMovement(BM3Infrastructure.Enums.B3I_Moment.AfterArrivals);
                    if (movement == null)
                    {
                        continue;
                    }

                    foreach (ParticipationModel participation in movement.Participations)
                    {
                        var pairNumber = IsNorthSouthSeat(participation.Position) ? movement.PairNorthSouth : movement.PairEastWest;
                        // Participations at a seat without a pair number are not counted.
                        if (pairNumber > 0)
                        {
                            registeredPairs.Add((section.SectionLetterId, pairNumber));
                        }
                    }
                }
            }
        }

        return registeredPairs;
    }

    private static bool IsNorthSouthSeat(BM3Infrastructure.Enums.B3I_Direction seat) =>
        seat == BM3Infrastructure.Enums.B3I_Direction.North || seat == BM3Infrastructure.Enums.B3I_Direction.South;

    /// <summary>
    /// Deals, double dummy results and contracts for all boards of every scoring group.<br/>
    /// With <paramref name="onlyMissingHandRecords"/> boards that already carry a valid hand record
    /// keep it, so generated data never overrides data that really arrived.
    /// </summary>
    private static async Task<Dictionary<(int ScoringGroupId, int BoardNumber), BoardDeal>> BuildBoardDeals(
        ModelBasedEventData source, MockFillOptions options, Random rng, bool onlyMissingHandRecords = false)
    {
        var deals = new Dictionary<(int ScoringGroupId, int BoardNumber), BoardDeal>();
        // Without hand records or results nothing needs deals, so the dictionary stays empty and
        // every lookup later fails.
        if (!options.HandRecords && !options.BoardResults)
        {
            return deals;
        }

        var dealGenerator = new CryptoBridgeDealByNumberGenerator();
        var toAnalyse = new List<BridgeHandrecord>();
        foreach (ScoringGroupModel scoringGroup in source.ScoringGroups)
        {
            // When a board has more than one recorded hand record, only the first one is used.
            var recordedBoards = scoringGroup.HandRecords.GroupBy(handrecord => handrecord.BoardNumberId).ToDictionary(grp => grp.Key, grp => grp.First());
            foreach (var boardNumber in BoardNumbers(source, scoringGroup))
            {
                BridgeHandrecord? handrecord = null;
                HandRecordModel? recorded;
                var hasRecordedHandRecord = recordedBoards.TryGetValue(boardNumber, out recorded);

                // Generation needs the HandRecords option. In fill-in mode a board with a recorded
                // hand record keeps it instead.
                var generate = options.HandRecords && !(onlyMissingHandRecords && hasRecordedHandRecord);
                if (generate)
                {
                    handrecord = dealGenerator.GetRandomHandrecord();
                }
                else if (hasRecordedHandRecord)
                {
                    BridgeHandrecord played = recorded!.ToHandrecord();
                    // A recorded hand record that is empty or invalid is dropped, so that board
                    // has no double dummy table and its results are random.
                    handrecord = played.IsNotEmptyAndValid() ? played : null;
                }

                if (handrecord != null)
                {
                    // Board number and vulnerability are set on every deal, recorded ones
                    // included, so the analysis sees the board as it is numbered in this event.
                    handrecord.BoardNumber = boardNumber;
                    handrecord.Vulnerability = HandRecordExtensions.Vulnerability(boardNumber);
                    toAnalyse.Add(handrecord);
                }

                deals[(scoringGroup.ScoringGroupId, boardNumber)] = new BoardDeal
                {
                    Handrecord = handrecord!,
                    IsGenerated = generate && handrecord != null
                };
            }
        }

        if (toAnalyse.Count > 0)
        {
            // The first pass also asks for best contracts. Any deal left without a complete table
            // is analysed again without them.
            await HandRecordHelper.CalculateOptimalContracts(toAnalyse, null, true);
            // hand records without a complete double dummy table are calculated once more without best contracts
            var unanalyzed = toAnalyse.Where(handrecord => ToDoubleDummyTable(handrecord) == null).ToList();
            if (unanalyzed.Count > 0)
            {
                await HandRecordHelper.CalculateOptimalContracts(unanalyzed, null, false);
            }
        }

        foreach (BoardDeal deal in deals.Values)
        {
            // A deal without a complete double dummy table gets no contracts, and
            // RandomBoardResult falls back to a random result for it.
            deal.DoubleDummy = deal.Handrecord == null ? null : ToDoubleDummyTable(deal.Handrecord);
            if (deal.DoubleDummy != null)
            {
                deal.Contracts.AddRange(ChooseContracts(rng, deal.DoubleDummy));
            }
        }

        return deals;
    }

    /// <summary>
    /// All board numbers of the boards that exist for a scoring group.
    /// </summary>
    private static IEnumerable<int> BoardNumbers(ModelBasedEventData source, ScoringGroupModel scoringGroup) =>
        source.GetSections(section => section.ScoringGroupId == scoringGroup.ScoringGroupId)
            .SelectMany(section => section.Tables).SelectMany(table => table.Rounds)
            .SelectMany(round => round.GetBoardIds()).Distinct().OrderBy(boardNumber => boardNumber);

    /// <summary>
    /// The double dummy table when the tricks for every declarer and strain are known.
    /// </summary>
    private static Dictionary<(BM3Infrastructure.Enums.B3I_Direction Declarer, BM3Infrastructure.Enums.B3I_Denomination Denomination), int>? ToDoubleDummyTable(BridgeHandrecord handrecord)
    {
        var table = new Dictionary<(BM3Infrastructure.Enums.B3I_Direction, BM3Infrastructure.Enums.B3I_Denomination), int>();
        foreach (var ((declarer, denomination), tricks) in handrecord.GetOptimalTricksDictionary())
        {
            if (tricks.HasValue)
            {
                table[(declarer.ConvertToInfrastructure(), denomination.ConvertToInfrastructure())] = tricks.Value;
            }
        }

        return IsComplete(table) ? table : null;
    }

    private static bool IsComplete(Dictionary<(BM3Infrastructure.Enums.B3I_Direction Declarer, BM3Infrastructure.Enums.B3I_Denomination Denomination), int> table) =>
        AllDirections.All(declarer =>
            AllDenominations.All(denomination => table.ContainsKey((declarer, denomination))));

    /// <summary>
    /// The contracts of a board: the best contract for each side plus one more contract
    /// with a different denomination, picked from the best remaining candidates.
    /// </summary>
    private static List<BoardContract> ChooseContracts(Random rng, Dictionary<(BM3Infrastructure.Enums.B3I_Direction Declarer, BM3Infrastructure.Enums.B3I_Denomination Denomination), int> doubleDummy)
    {
        // Candidates are sorted by tricks, then by denomination descending, with random order only
        // among full ties, so the best contract for a side comes first.
        List<BoardContract> candidates = doubleDummy
            .Select(entry => new BoardContract { Declarer = entry.Key.Declarer, Denomination = entry.Key.Denomination, DoubleDummyTricks = entry.Value, Level = LevelFor(entry.Value, rng) })
            .OrderByDescending(candidate => candidate.DoubleDummyTricks).ThenByDescending(candidate => candidate.Denomination).ThenBy(_ => rng.Next())
            .ToList();

        // A complete table holds all four declarers, so both searches always find a candidate.
        BoardContract northSouth = candidates.First(candidate => candidate.IsNorthSouth);
        BoardContract eastWest = candidates.First(candidate => !candidate.IsNorthSouth);
        var contracts = new List<BoardContract> { northSouth, eastWest };
        // The extra contract has to be in a denomination neither side's best contract uses. It is
        // drawn from the four best such candidates.
        var others = candidates.Where(candidate => candidate.Denomination != northSouth.Denomination && candidate.Denomination != eastWest.Denomination).Take(4).ToList();
        if (others.Count > 0)
        {
            contracts.Add(others[rng.Next(others.Count)]);
        }

        return contracts;
    }

    /// <summary>
    /// The level that <paramref name="doubleDummyTricks"/> make exactly. Without a makeable level a
    /// low level is picked, a slam is sometimes only bid to game and otherwise the pair occasionally
    /// bids a level too far.
    /// </summary>
    private static BM3Infrastructure.Enums.B3I_ContractLevel LevelFor(int doubleDummyTricks, Random rng)
    {
        // The level that makes exactly: 10 tricks give level 4 and 12 tricks give level 6.
        int level = doubleDummyTricks - 6;
        if (level < 1)
        {
            // The upper bound is exclusive, so fewer than 7 tricks lead to level 1 or 2.
            level = rng.Next(1, 3);
        }
        else if (level >= 6 && rng.NextDouble() < MissedSlamFraction)
        {
            // Half of the slams stop at level 5. With 12 tricks that is five of a suit or no trump
            // making an overtrick.
            level = 5;
        }
        else if (rng.NextDouble() < OverbidFraction)
        {
            // An overbid of a 7 level contract would give 8, which the clamp below brings back to
            // 7.
            level++;
        }

        return (BM3Infrastructure.Enums.B3I_ContractLevel)Math.Clamp(level, 1, 7);
    }

    private static BoardResultModel RandomBoardResult(Random rng, BoardDeal? deal, string section, int table, int round, int board, int ns, int ew)
    {
        // About one result in a hundred is special, with an even split between not played and
        // artificial.
        if (rng.NextDouble() < SpecialResultFraction)
        {
            if (rng.Next(2) == 0)
            {
                return BoardResultModel.CreateNotPlayedResults(section, table, round, board, ns, ew, BM3Infrastructure.Enums.B3I_Source.Mocking).First();
            }

            // An artificial result gets a random level for each side, picked from the four
            // artificial levels.
            return new BoardResultModel(DateTime.Now.Ticks, 0, section, table, round, board, BM3Infrastructure.Enums.B3I_ScoringSide.NorthSouth, BM3Infrastructure.Enums.B3I_Source.Mocking)
            {
                Level = ArtificialLevels[rng.Next(ArtificialLevels.Length)],
                OpponentArtificialResult = ArtificialLevels[rng.Next(ArtificialLevels.Length)],
                PairPlayer = ns,
                Opponent = ew
            };
        }

        if (deal == null || deal.Contracts.Count == 0)
        {
            // without a hand record there is no double dummy knowledge to score against
            return RandomBoardResultGenerator.GetRandomResult(false, section, table, round, board, ns, ew).First();
        }

        BoardContract contract = deal.Contracts[rng.Next(deal.Contracts.Count)];
        // Low contracts are passed out one time in ten instead of being played.
        if (contract.Level <= BM3Infrastructure.Enums.B3I_ContractLevel.Two && rng.NextDouble() < 0.10)
        {
            return BoardResultModel.CreatePassedResults(section, table, round, board, ns, ew, BM3Infrastructure.Enums.B3I_Source.Mocking).First();
        }

        // Three of the seven margins are zero, so the pair usually takes the double dummy tricks
        // and otherwise one or two more or fewer. The clamp keeps the count within 0 to 13.
        var tricks = Math.Clamp(contract.DoubleDummyTricks + TrickMargins[rng.Next(TrickMargins.Length)], 0, 13);
        // The book of six plus the level: level 4 needs 10 tricks.
        var requiredTricks = 6 + (int)contract.Level;
        (BM3Infrastructure.Enums.B3I_Suit suit, BM3Infrastructure.Enums.B3I_CardRank rank) = ChooseLead(rng, deal.Handrecord, contract.Declarer);
        // a contract going down two or more is sometimes doubled
        var stake = tricks <= requiredTricks - 2 && rng.NextDouble() < DoubledFraction
            ? BM3Infrastructure.Enums.B3I_Stake.Double : BM3Infrastructure.Enums.B3I_Stake.Normal;

        return new BoardResultModel(DateTime.Now.Ticks, 0, section, table, round, board, BM3Infrastructure.Enums.B3I_ScoringSide.NorthSouth, BM3Infrastructure.Enums.B3I_Source.Mocking)
        {
            Denomination = contract.Denomination,
            Level = contract.Level,
            Stake = stake,
            Tricks = tricks,
            PairPlayer = ns,
            Opponent = ew,
            DeclarerDirection = contract.Declarer,
            LeadCardRank = rank,
            LeadCardSuit = suit
        };
    }

    /// <summary>
    /// An opening lead: a card the left hand opponent held or, without a hand record or cards
    /// of that opponent, a random card.
    /// </summary>
    private static (BM3Infrastructure.Enums.B3I_Suit Suit, BM3Infrastructure.Enums.B3I_CardRank Rank) ChooseLead(Random rng, BridgeHandrecord? handrecord, BM3Infrastructure.Enums.B3I_Direction declarer)
    {
        if (handrecord != null)
        {
            // The opening lead is made by the player on declarer's left: East for North, South for
            // East, West for South and North for West.
            PlayerDirection leader = LeftHandOpponent(declarer);
            // Only cards owned by the leader can be the lead. When none are found, a random card
            // is used.
            var leads = handrecord.NextSuitOfCards().Where(card => card.Owner == leader).ToList();
            if (leads.Count > 0)
            {
                DomainTypes.BridgeCards lead = leads[rng.Next(leads.Count)];
                return (lead.Suit.ConvertToInfrastructure(), lead.Value.ToCardFlags().ConvertToInfrastructure().First());
            }
        }

        // The upper bounds are exclusive, so suits come from 1 to 4 and ranks from 2 to 14.
        return ((BM3Infrastructure.Enums.B3I_Suit)rng.Next(1, 5), (BM3Infrastructure.Enums.B3I_CardRank)rng.Next(2, 15));
    }

    private static PlayerDirection LeftHandOpponent(BM3Infrastructure.Enums.B3I_Direction declarer) => declarer switch
    {
        BM3Infrastructure.Enums.B3I_Direction.North => PlayerDirection.East,
        BM3Infrastructure.Enums.B3I_Direction.East => PlayerDirection.South,
        BM3Infrastructure.Enums.B3I_Direction.South => PlayerDirection.West,
        _ => PlayerDirection.North
    };

    /// <summary>
    /// The seats named by the participations of the movement or, when no participations are
    /// known yet, the seats of the pairs that play at the table.
    /// </summary>
    private static IEnumerable<BM3Infrastructure.Enums.B3I_Direction> SeatsToFill(MovementModel movement)
    {
        if (movement.Participations.Any())
        {
            // Participations can name a seat more than once, so seats are deduplicated.
            return movement.Participations.Select(p => p.Position).Distinct().ToList();
        }

        // Without participations, each pair present fills both of its seats.
        var seats = new List<BM3Infrastructure.Enums.B3I_Direction>();
        if (movement.PairNorthSouth > 0)
        {
            seats.Add(BM3Infrastructure.Enums.B3I_Direction.North);
            seats.Add(BM3Infrastructure.Enums.B3I_Direction.South);
        }

        if (movement.PairEastWest > 0)
        {
            seats.Add(BM3Infrastructure.Enums.B3I_Direction.East);
            seats.Add(BM3Infrastructure.Enums.B3I_Direction.West);
        }

        return seats;
    }

    private static string ScoringGroupSessionGuid(ModelBasedEventData source, ScoringGroupModel scoringGroup)
    {
        foreach (SessionModel session in source.Sessions)
        {
            if (session.Sections.Any(section => section.ScoringGroupId == scoringGroup.ScoringGroupId))
            {
                return session.SessionGuid;
            }
        }

        // A scoring group that no session's sections refer to falls back to the first session.
        return source.Sessions.FirstOrDefault()?.SessionGuid ?? string.Empty;
    }

    /// <summary>
    /// Removes the generated data types from the loaded model. Applying the generated queue
    /// afterwards rebuilds the data.
    /// </summary>
    private static void ClearIncludedTypes(ModelBasedEventData source, MockFillOptions options)
    {
        if (options.Players)
        {
            foreach (MovementModel movement in source.GetMovements())
            {
                movement.Participations.Clear();
            }

            source.Players?.Clear();
        }

        if (options.HandRecords)
        {
            foreach (ScoringGroupModel scoringGroup in source.ScoringGroups)
            {
                scoringGroup.HandRecords.Clear();
            }
        }

        if (options.BoardResults)
        {
            foreach (BoardModel board in source.GetBoards())
            {
                board.BoardResults.Clear();
            }
        }
    }

    private static (string FirstName, string LastName) RandomName(Random rng) => (FirstNames[rng.Next(FirstNames.Length)], LastNames[rng.Next(LastNames.Length)]);

    private static string RandomPlayerNumber(Random rng) => rng.Next(100000, 1000000).ToString();

    /// <summary>
    /// Alternates between the given imports while each keeps its own order.
    /// </summary>
    private static IEnumerable<EventQueueItem> Interleave(params List<EventQueueItem>[] lists)
    {
        // Lists of 3, 1 and 2 items come out as a0 b0 c0 a1 c1 a2. Shorter lists simply drop out.
        var max = lists.Length == 0 ? 0 : lists.Max(l => l.Count);
        for (int i = 0; i < max; i++)
        {
            foreach (var list in lists)
            {
                if (i < list.Count)
                {
                    yield return list[i];
                }
            }
        }
    }

    /// <summary>A contract of a generated deal, its tricks come from a double dummy table.</summary>
    private sealed class BoardContract
    {
        public BM3Infrastructure.Enums.B3I_Direction Declarer { get; init; }
        public BM3Infrastructure.Enums.B3I_Denomination Denomination { get; init; }
        public BM3Infrastructure.Enums.B3I_ContractLevel Level { get; init; }
        public int DoubleDummyTricks { get; init; }

        public bool IsNorthSouth => this.Declarer is BM3Infrastructure.Enums.B3I_Direction.North or BM3Infrastructure.Enums.B3I_Direction.South;
    }

    /// <summary>
    /// All mock data belonging to a board of a scoring group.
    /// </summary>
    private sealed class BoardDeal
    {
        public BridgeHandrecord? Handrecord { get; init; }
        public bool IsGenerated { get; init; }
        public Dictionary<(BM3Infrastructure.Enums.B3I_Direction Declarer, BM3Infrastructure.Enums.B3I_Denomination Denomination), int>? DoubleDummy { get; set; }
        public List<BoardContract> Contracts { get; } = new();
    }
}
