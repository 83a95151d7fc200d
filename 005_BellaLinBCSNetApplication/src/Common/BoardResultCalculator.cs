using BM3Infrastructure.Enums;
using System.ComponentModel;
using System.Threading.Tasks;
using BM3Infrastructure.Extensions;
using BellaLin.BCS.Net.Application.Common.ScoreCalculation;
using BellaLin.Framework.Ranking;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using System.Collections.Concurrent;

namespace BellaLin.BCS.Net.Application.Common;

/// <summary>
/// Recalculates match points, rankings and the highest TOP per section.
///
/// The rankings of each scoring group are calculated independently: a scoring group whose rankings cannot be
/// calculated is left out of the result, instead of failing the calculation of the entire scoring meeting.
/// Such a group is logged as an error the first time.
///
/// Individual sections with explicit participations are ranked per player: every participation becomes a
/// participant of that section and the players are ranked as a whole, independent of the direction they played.
/// For pair sections the ranking is unchanged: pairs, NS and EW.
/// </summary>
public class BoardResultCalculator
{
    private readonly IBwsReader _reader;
    private readonly IScoreSettings _scoreSettings;
    private readonly Lazy<IReadOnlySet<string>> _explicitParticipationSections;

    /// <summary>
    /// Calculation problems that were already reported, as '{ScoringGroupId}|{ScoringType}|{ExceptionType}|
    /// {Message}'. Calculations are repeated several times per meeting; this set is shared between all instances
    /// of the class, so each problem is logged as an error only once.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> _reportedCalculationFailures = new();

    public BoardResultCalculator(IBwsReader reader, IScoreSettings scoreSettings)
    {
        _reader = reader ?? throw new ArgumentNullException(nameof(reader));
        _scoreSettings = scoreSettings ?? throw new ArgumentNullException(nameof(scoreSettings));
        // The participation sections are read once per instance, and only when the first
        // individual section is checked.
        _explicitParticipationSections = new(() => _reader.GetSectionLettersWithExplicitParticipations());
    }

    /// <summary>
    /// True if the section is ranked per individual player rather than per pair: the section must be an
    /// Individual section that has explicit participations.
    /// </summary>
    private bool SectionQualifiesForPlayerRanking(string sectionLetters, SectionModelMapping sectionMapping) =>
        sectionMapping.GetGameType(sectionLetters) == GameTypes.Individual
        && _explicitParticipationSections.Value.Contains(sectionLetters);

    /// <summary>
    /// Logs a scoring group whose rankings could not be calculated, the first time the problem occurs.
    /// </summary>
    private static void ReportScoringGroupCalculationFailure(int scoringGroupId, ScoringTypes scoringType, Exception ex)
    {
        var message =
            $"No rankings could be calculated for scoring group {scoringGroupId} " +
            $"(scoring type '{scoringType}'): {ex.Message} " +
            $"The board results of this scoring group are stored and forwarded as usual.";
        // The key includes the exception message, so the same group failing with a different
        // message is logged as an error again.
        var problemKey = $"{scoringGroupId}|{scoringType}|{ex.GetType().Name}|{ex.Message}";
        // The set is static and is never cleared, so a problem that repeats is logged at debug
        // level for the lifetime of the process.
        if (_reportedCalculationFailures.TryAdd(problemKey, 0))
        {
            ClientServerMonitor.DebugLogger.Error(message);
        }
        else
        {
            ClientServerMonitor.DebugLogger.Debug(message);
        }
    }

    /// <summary>
    /// Calculates the match points (IMP/MP/... according to the scoring method) by scoring group, and the
    /// ranking belonging to this calculation. Scoring groups are independent calculation problems: if the
    /// rankings of one scoring group cannot be calculated, that scoring group is left out of the result and the
    /// calculation of the other scoring groups continues.
    /// </summary>
    /// <param name="allBoardResults"></param>
    /// <param name="sectionMapping"></param>
    /// <returns>Data to update the bwsDb after calculation. TOP not by scoring group is completed by the next method</returns>
    public async Task<List<(int ScoringGroupId, int? Top, (
                List<DomainCalculatableBoardResult> Results,
                ParticipantListModel Rankings,
                ParticipantListModel? PairRankings,
                Dictionary<string, (int Top, WinnersType Winners)> HighestTopPerSection) Scores)>>
        CalculateAllBoardResullts(List<TwinnedBoardResult> allBoardResults, SectionModelMapping sectionMapping)
        {
            var result =
                new List<(int ScoringGroupId, int? Top, (List<DomainCalculatableBoardResult> Results, ParticipantListModel Rankings, ParticipantListModel? PairRankings, Dictionary<string, (int Top, WinnersType Winners)> HighestTopPerSection) Scores)>();
            // Cache for combi rankings and non-combi rankings by ScoringGroupId
            var cachedCombiRankings = new Dictionary<int, List<ParticipantModel>>();
            var cachedNonCombiRankings = new Dictionary<int, List<ParticipantModel>>();
            // Keep track of all participant models across scoring groups
            var allRankings = new List<ParticipantModel>();

            // Create a performance boost
            var boardResultsPerScoringGroup =
                allBoardResults
                    .GroupBy(br => sectionMapping.GetScoringGroupId(br.SectionLetters))
                    .ToDictionary(brpsg => brpsg.Key, brpsg => brpsg.ToList());

            var allScoringGroupIds = SectionModelMapping.GetScoringGroupIds(TwinnedBoardResult.GetSectionLetters(allBoardResults), sectionMapping);
            foreach (var scoringGroupId in allScoringGroupIds)
            {
                var isCombiScoringGroup = sectionMapping.isCombiScoringGroup(scoringGroupId);
                var resultsForScoringGroup = boardResultsPerScoringGroup.SafeGet(scoringGroupId)
                                             ?? new List<TwinnedBoardResult>();

                // A scoring group without results is skipped
                if (resultsForScoringGroup.Any())
                {
                    (List<DomainCalculatableBoardResult> Results,
                        ParticipantListModel Rankings,
                        ParticipantListModel? PairRankings,
                        int? Top,
                        Dictionary<string, (int Top, WinnersType Winners)> HighestTopPerSection) calculateResultsInScoringGroup;
                    try
                    {
                        calculateResultsInScoringGroup =
                            await CalculateResultsInScoringGroup(scoringGroupId, resultsForScoringGroup, sectionMapping);
                    }
                    catch (Exception ex)
                    {
                        ReportScoringGroupCalculationFailure(scoringGroupId,
                            sectionMapping.GetScoringType(scoringGroupId), ex);
                        // The failing group gets no entry in the result and no cached rankings, so
                        // it also takes no part in the combi merge below.
                        continue;
                    }

                    var brankings = calculateResultsInScoringGroup.Rankings;

                    result.Add(new(
                        scoringGroupId,
                        calculateResultsInScoringGroup.Top,
                        (calculateResultsInScoringGroup.Results, brankings,
                         calculateResultsInScoringGroup.PairRankings, calculateResultsInScoringGroup.HighestTopPerSection)));

                    // Add the participantmodels to the list
                    allRankings.AddRange(brankings);

                    if (isCombiScoringGroup)
                    {
                        // A copy of the list is cached, so merging changes the ParticipantModel
                        // objects shared with the result but not the cached list order.
                        cachedCombiRankings.Add(scoringGroupId, brankings.ToList());
                    }
                    else
                    {
                        cachedNonCombiRankings.Add(scoringGroupId, brankings.ToList());
                    }
                }
            }


            // Keep track of all combi rankings and non-combi rankings that have been updated
            var combiNonCombiRankingsUpdated = new HashSet<int>();
            // Now loop over all combi rankings and find relevant non-combi rankings
            foreach (var cachedCombiRanking in cachedCombiRankings)
            {
                foreach (var combiRanking in cachedCombiRanking.Value)
                {
                    var affectedScoringType = combiRanking.ScoringType;
                    // A combined section maps each scoring side back to the section the pair
                    // originally came from; the participant number is assumed to be the same in
                    // both.
                    var sourceSectionLetter =
                        sectionMapping.GetCombiSourceSectionLetter(combiRanking.SectionLetterId, combiRanking.ScoringSide);
                    // Find the relevant non-combi ranking
                    foreach (var cachedNonCombiRanking in cachedNonCombiRankings)
                    {
                        var affectedRankings =
                            cachedNonCombiRanking.Value.Where(r =>
                                r.SectionLetterId == sourceSectionLetter && r.ParticipantNumber == combiRanking.ParticipantNumber)
                                .ToList();
                        if (!affectedRankings.Any()) continue;

                        // At least one matching ranking was found: the non-combi group has to be ranked again
                        combiNonCombiRankingsUpdated.Add(cachedNonCombiRanking.Key);
                        // Only a single match is merged; more than one match goes straight to
                        // re-ranking without merging, and a second Single call here would throw on
                        // more than one match.
                        if (affectedRankings.Count == 1)
                        {
                            var affected = affectedRankings.Single();
                            if (affectedScoringType == ScoringTypes.MP)
                            {
                                var amountOfNonCombinedResults = affected.CalculatedResults.Count(r => r.HasCalculatableResult);
                                var amountOfCombinedResults = combiRanking.CalculatedResults.Count(r => r.HasCalculatableResult);
                                // avoid division by zero
                                if (amountOfNonCombinedResults + amountOfCombinedResults == 0) continue;
                                // MP scores are percentages, so they are combined as a weighted
                                // average by the number of calculatable results. For example, 60
                                // over 4 results and 50 over 6 combined results gives (240 + 300)
                                // / 10 = 54.
                                affected.MatchScore = (affected.MatchScore * amountOfNonCombinedResults + combiRanking.MatchScore * amountOfCombinedResults)
                                    / (amountOfCombinedResults + amountOfNonCombinedResults);
                            }
                            else
                            {
                                // Other scoring types are sums, so the combined score is added to
                                // the source pair's score.
                                affected.MatchScore += combiRanking.MatchScore;
                            }

                            // The combined results are appended so that a later merge into the
                            // same participant weights by the new count.
                            affected.CalculatedResults.AddRange(combiRanking.CalculatedResults);
                        }

                    }

                }
            }

            // Now recalculate all rankings that have been updated via a combi ranking (from cachedNonCombiRankings)
            foreach (var affectedCombiSourceGroupId in combiNonCombiRankingsUpdated)
            {
                // Grab the list of participantmodels
                var updatedCachedCombiRanking = cachedNonCombiRankings[affectedCombiSourceGroupId];

                // recalculate them
                updatedCachedCombiRanking = new RankApplicator<ParticipantModel, decimal>()
                    .ApplyRank(updatedCachedCombiRanking, ListSortDirection.Descending, 1, 0m)
                    .ToList();
                // The group was added in the first loop, because only groups with a successful
                // calculation reach the non-combi cache, so exactly one entry matches.
                var existingResultTuple =
                result.Single(r => r.ScoringGroupId == affectedCombiSourceGroupId);
                var calculatedResults = existingResultTuple.Scores.Results;
                var top = existingResultTuple.Scores.HighestTopPerSection;
                var pairRankings = existingResultTuple.Scores.PairRankings;
                var highestTopByScoringGroup = existingResultTuple.Top;
                // The entry is replaced rather than edited in place, because value tuples in a
                // list cannot be changed through the indexer.
                result.Remove(existingResultTuple);
                // And put them back in the result list
                result.Add(new(affectedCombiSourceGroupId,
                    highestTopByScoringGroup,
                    (calculatedResults, new(updatedCachedCombiRanking), pairRankings, top)));

                // Add the participantmodels to the list
                allRankings.AddRange(updatedCachedCombiRanking);
            }

            return result;

        }
    /// <summary>
    /// Calculates match points for a single scoringgroupid (may consist of 1 or more sections).
    /// </summary>
    protected async Task<(List<DomainCalculatableBoardResult> Results,
        ParticipantListModel Rankings,
        ParticipantListModel? PairRankings,
        int? Top,
        Dictionary<string, (int Top, WinnersType Winners)> HighestTopPerSection)> CalculateResultsInScoringGroup(
        int scoringGroupId,
        List<TwinnedBoardResult> resultsInScoringGroup,
        SectionModelMapping sectionMapping)
        {
            var scoringType = sectionMapping.GetScoringType(scoringGroupId);

            if (scoringType == ScoringTypes.None)
                throw new InvalidOperationException($"No valid scoringtype found for scoringgroup with id {scoringGroupId}");

            scoringType = scoringType.ToSupportedScoringType();

            var getCalculatedResults = await GetCalculatedResults(resultsInScoringGroup, sectionMapping);

            var results = getCalculatedResults.Results;
            var highestTopPerSection = getCalculatedResults.HighestTopPerSection;
            // Only one scoring group is passed in, so there is at most one top; it is null when
            // the group had no results.
            var topForScoringGroup = getCalculatedResults.TopsPerScoringGroup.Values.FirstOrDefault();

            // NS and EW are ranked separately only if every section has two winners
            var hasTwoWinners = highestTopPerSection.All(kvp => kvp.Value.Winners == WinnersType.TwoWinners);

            var participantList = new ParticipantListModel(resultsInScoringGroup
                .SelectMany(br => br.GetParticipants(sectionMapping.GetWinners(br.SectionLetters))));

            var calculatableRankingResults = results.Where(ms => ms.HasCalculatableResult);

            // The individual sections that are ranked per player instead of per pair
            // (see SectionQualifiesForPlayerRanking). A combi scoring group has no player rankings.
            var pairSectionsScoringGroup = sectionMapping.GetSectionLettersForScoringGroup(scoringGroupId).ToList();
            // A combi group never gets player rankings, even if its sections are individual.
            var individualSections = sectionMapping.isCombiScoringGroup(scoringGroupId)
                ? new List<string>()
                : pairSectionsScoringGroup.Where(letters => SectionQualifiesForPlayerRanking(letters, sectionMapping)).ToList();
            var pairSections = pairSectionsScoringGroup.Except(individualSections).ToList();

            // Player rankings
            var playerRankings = individualSections.Any()
                ? CalculatePlayerRankings(scoringGroupId, individualSections, calculatableRankingResults, scoringType, topForScoringGroup)
                : new ParticipantListModel();

            // Add the pair sections of a group that also contains individual sections
            if (individualSections.Any() && pairSections.Any())
            {
                // In a mixed group the pair sections are appended to the player ranking, so
                // PairRankings holds both players and pairs.
                playerRankings.AddRange(CalculateDisplayPairRankings(
                    pairSections, calculatableRankingResults, sectionMapping, scoringType, topForScoringGroup));
            }

            // One ranking, or a ranking for NS followed by one for EW
            var rankings = !hasTwoWinners
                ? RankingCalculators.CalculateRankings(scoringType, participantList, calculatableRankingResults, topForScoringGroup)
                : RankingCalculators.CalculateRankings(scoringType,
                    participantList.Where(p => p.ScoringSide == B3I_ScoringSide.NorthSouth), calculatableRankingResults, topForScoringGroup);

            if (hasTwoWinners)
            {
                rankings.AddRange(
                    RankingCalculators.CalculateRankings(scoringType,
                        participantList.Where(p => p.ScoringSide == B3I_ScoringSide.EastWest), calculatableRankingResults, topForScoringGroup));
            }

            // PairRankings holds the player rankings, or an empty list for a group without
            // individual sections.
            return (Results: results, Rankings: rankings, PairRankings: playerRankings,
                Top: topForScoringGroup, HighestTopPerSection: highestTopPerSection);
        }

    /// <summary>
    /// Ranks the board results of individual sections as individual players: all players of the scoring
    /// group's individual sections form one combined ranking.
    ///
    /// The players are found from the live participations of each section: a board result is matched to the
    /// participations at the same table, round and direction. A player is identified by a ranking number that
    /// is assigned from the player number or, failing that, the name. Participations without either are left out.
    /// </summary>
    private ParticipantListModel CalculatePlayerRankings(
        int scoringGroupId,
        IReadOnlyList<string> individualSections,
        IEnumerable<DomainCalculatableBoardResult> calculatableResults,
        ScoringTypes scoringType,
        int? top)
    {
        var participantCache = new Dictionary<(string SectionLetters, int PlayerNumber), ParticipantModel>();
        var playerResults = new List<DomainCalculatableBoardResult>();

        foreach (var sectionLetters in individualSections)
        {
            // Only live participations are used, so seats without a live participation are left
            // out.
            var participations = _reader.GetParticipationsForSection(sectionLetters, 1, true)
                .Where(p => p.Moment == B3I_Moment.Live).ToList();

            // Ranking numbers per identity of the participations of this section.
            var playerNumbers = PlayerNumberRules.AssignRankingNumbers(participations.Select(
                p => PlayerNumberRules.GetRankingIdentity(p.PlayerNumberId, p.CompositeName)));

            // A seat is matched by table, round and direction; an individual direction can hold
            // more than one player, and each one gets their own copy of the result.
            var playerSittings = participations.ToLookup(p => (p.TableNumberId, p.RoundId, p.ScoringSide));
            foreach (var result in calculatableResults.Where(r => r.SectionLetters == sectionLetters))
            {
                foreach (var participation in playerSittings[
                             (result.BoardResultModel.TableNumberId, result.RoundNumber, result.BoardResultModel.ScoringSide)])
                {
                    var identity = PlayerNumberRules.GetRankingIdentity(participation.PlayerNumberId, participation.CompositeName);
                    if (identity is null)
                    {
                        // No usable number and no name: the seat takes no part in the ranking. Reported once,
                        // because calculations are repeated several times per meeting.
                        var problemKey = $"{scoringGroupId}|playerNumber|{participation.PlayerNumberId}";
                        if (_reportedCalculationFailures.TryAdd(problemKey, 0))
                        {
                            ClientServerMonitor.DebugLogger.Warn(
                                $"Participation {participation} has neither a usable number nor a name; " +
                                $"the seat is left out of the individual ranking.");
                        }
                        continue;
                    }

                    // The ranking numbers are assigned per section, so the same player number in
                    // two sections gives two participants.
                    var playerNumber = playerNumbers[identity];
                    if (!participantCache.TryGetValue((sectionLetters, playerNumber), out var participant))
                    {
                        // Players are ranked regardless of direction, so every player gets the
                        // default scoring side.
                        participant = new ParticipantModel(sectionLetters, playerNumber, default(B3I_ScoringSide))
                        {
                            Pairname = participation.CompositeName
                        };
                        participantCache.Add((sectionLetters, playerNumber), participant);
                    }
                    else if (participant.Pairname.IsNullOrWhiteSpace() && !participation.CompositeName.IsNullOrWhiteSpace())
                    {
                        // The player had no name yet: take the name of this participation.
                        participant.Pairname = participation.CompositeName;
                    }

                    // The result is cloned, so the pair ranking that uses the original result
                    // keeps its own participant.
                    var playerResult = result.Clone();
                    playerResult.Participant = participant;
                    playerResults.Add(playerResult);
                }
            }
        }

        // One ranking for the calculatable results of all individual sections, using the top of the scoring group.
        return RankingCalculators.CalculateRankings(scoringType, participantCache.Values, playerResults, top);
    }

    /// <summary>
    /// Ranks pair sections within a scoring group that also contains individual player sections.
    /// The pairs are ranked per section, pair number and direction.
    /// </summary>
    private static ParticipantListModel CalculateDisplayPairRankings(
        IReadOnlyList<string> pairSections,
        IEnumerable<DomainCalculatableBoardResult> calculatableResults,
        SectionModelMapping sectionMapping,
        ScoringTypes scoringType,
        int? top)
    {
        var participantCache =
            new Dictionary<(string sectionLetterId, int participantNumber, B3I_ScoringSide scoringSide), ParticipantModel>();
        var pairResults = new List<DomainCalculatableBoardResult>();

        foreach (var result in calculatableResults.Where(r => pairSections.Contains(r.SectionLetters)))
        {
            var source = result.Participant;
            // Results without a participant cannot be assigned to a pair and are left out.
            if (source == null) continue;

            var key = (source.SectionLetterId, source.ParticipantNumber, source.ScoringSide);
            if (!participantCache.TryGetValue(key, out var participant))
            {
                participant = new ParticipantModel(source.SectionLetterId, source.ParticipantNumber, source.ScoringSide)
                {
                    Pairname = source.Pairname
                };
                participantCache.Add(key, participant);
            }

            // A clone keeps the shared result pointing at its original participant while the
            // cached participant gathers the scores.
            var clone = result.Clone();
            clone.Participant = participant;
                pairResults.Add(clone);
        }

        // The NS and EW sides are ranked separately only if every pair section has two winners;
        // otherwise there is one ranking over both directions.
        if (!pairSections.All(letters => sectionMapping.GetWinners(letters) == WinnersType.TwoWinners))
        {
            return RankingCalculators.CalculateRankings(scoringType, participantCache.Values, pairResults, top);
        }

        // Two winners: rank NS and EW separately
        // First calculate NS
        var rankings = RankingCalculators.CalculateRankings(scoringType,
            participantCache.Values.Where(p => p.ScoringSide == B3I_ScoringSide.NorthSouth), pairResults, top);
        rankings.AddRange(RankingCalculators.CalculateRankings(scoringType,
            participantCache.Values.Where(p => p.ScoringSide == B3I_ScoringSide.EastWest), pairResults, top));
        return rankings;
    }

        protected async Task<(List<DomainCalculatableBoardResult> Results,
            Dictionary<int, int?> TopsPerScoringGroup,
            Dictionary<string, (int Top, WinnersType Winners)> HighestTopPerSection)> GetCalculatedResults(
            IEnumerable<TwinnedBoardResult> boardResults, SectionModelMapping sectionMapping)
        {
            var giveAverageIfNoComparableScores = _scoreSettings.GiveAverageIfNoComparableScores;

            // Dictionary to store highest TOP for each scoring group
            var topsPerScoringGroup = new Dictionary<int, int?>();

            // Group board results by scoring group ID
            var boardResultsPerScoringGroup = boardResults.GroupBy(br => sectionMapping.GetScoringGroupId(br.SectionLetters));

            var matchScores = new List<DomainCalculatableBoardResult>();
            var highestTopPerSection = new Dictionary<string, (int Top, WinnersType Winners)>();
            foreach (var resultsForScoringGroup in boardResultsPerScoringGroup)
            {
                var scoringGroupId = resultsForScoringGroup.Key;
                // Scoring group ids start at 1; a lower id means a section without a valid group
                // and fails the whole calculation.
                if (scoringGroupId < 1)
                {
                    throw new InvalidOperationException($"Invalid scoringgroup id: {scoringGroupId}");
                }

                // A scoring group without results gets no top
                if (resultsForScoringGroup.Any())
                {
                    // Get highest TOP for the section
                    var highestTopInSection = await Task.Run(() => _reader.GetHightestTop(scoringGroupId));
                    // The raw top is stored per group, before the substitution below, so a zero
                    // top stays zero in the returned tops.
                    topsPerScoringGroup.Add(scoringGroupId, highestTopInSection);

                    // A top of 0 means there are no comparable scores. When average is given, a
                    // top of 2 is used so the number of scores and the average can still be
                    // derived.
                    if (highestTopInSection == 0 && giveAverageIfNoComparableScores)
                    {
                        // The substituted top is what is stored per section and used for the match
                        // points.
                        highestTopInSection = 2;
                    }

                    var sectionsInScoringGroup = sectionMapping.GetSectionsForScoringGroup(scoringGroupId);
                    foreach (var section in sectionsInScoringGroup)
                    {
                        // Add throws on a duplicate section letter, so a section must belong to
                        // only one scoring group.
                        highestTopPerSection.Add(section.SectionLetterId, (highestTopInSection, section.Winners));
                    }

                    var winnersTypes = sectionsInScoringGroup.ToDictionary(s => s.SectionLetterId, s => s.Winners);

                    // Calculate matchpoints for each scoring group
                    var scoringType =
                        sectionMapping
                            .GetScoringType(scoringGroupId)
                            .ToSupportedScoringType();

                    var matchPointCalc =
                        MatchScoreCalculators.CalculateMatchpointsForScoringGroup(
                            resultsForScoringGroup.ToList(), winnersTypes, scoringType,
                            ImpCalculationSettings.Instance(), giveAverageIfNoComparableScores,
                            highestTopInSection.ToNumberOfScores());

                    matchScores.AddRange(matchPointCalc);
                }
            }

            return (matchScores, topsPerScoringGroup, highestTopPerSection);
        }
    }
