using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>Makes the models of an event from its rows: the way back of <see cref="ModelToEntityConverter"/>.</summary>
internal static class EntityToModelConverter
{
    public static ModelBasedEventData ToModel(BM3BasedEntityModel entities, bool includeResults)
    {
        var model = new ModelBasedEventData
        {
            AutoShutDownBPCSetting = entities.Sessions.Any(session => session.AutoShutDownBPC),
            Players = new PlayerListModel(entities.Players.Select(ToModel))
        };

        var participations = entities.Participations.ToLookup(p => (p.SectionLetters, p.TableNumber, p.RoundNumber));
        var results = includeResults
            ? ToTwinnedResults(entities.BoardResults).ToLookup(r => (r.SectionLetters, r.TableNumber, r.RoundNumber))
            : Enumerable.Empty<TwinnedBoardResult>().ToLookup(r => (r.SectionLetters, r.TableNumber, r.RoundNumber));
        var rounds = entities.Rounds.ToLookup(r => (r.SectionLetters, r.TableNumber));
        var tables = entities.Tables.ToLookup(t => t.SectionLetters);
        var sections = entities.Sections.OrderBy(s => s.SectionLetters).ToLookup(s => s.SessionGuid);

        foreach (var sessionEntity in entities.Sessions.OrderBy(s => s.SessionId).ThenBy(s => s.Id))
        {
            var session = ToModel(sessionEntity);
            foreach (var sectionEntity in sections[sessionEntity.SessionGuid])
            {
                var section = ToModel(sectionEntity);
                section.SettingsForAllTables = entities.Settings
                    .Where(setting => setting.Kind == SettingKind.Bridgemate3 && setting.SectionLetters == section.SectionLetterId)
                    .ToDictionary(setting => setting.Name, setting => setting.Value);
                foreach (var tableEntity in tables[section.SectionLetterId].OrderBy(t => t.TableNumber))
                {
                    var table = ToModel(tableEntity);
                    foreach (var roundRows in rounds[(table.SectionLetterId, table.TableNumberId)].GroupBy(r => r.RoundNumber).OrderBy(g => g.Key))
                    {
                        var first = roundRows.First();
                        var movements = roundRows.Where(r => r.HasMovement).Select(ToModel).ToList();
                        // A seat goes to the movement of its moment, or else to the round's latest movement.
                        foreach (var participation in participations[(first.SectionLetters, first.TableNumber, first.RoundNumber)].OrderBy(p => p.Position))
                        {
                            (movements.LastOrDefault(m => m.Moment == participation.Moment) ?? movements.LastOrDefault())?.Participations.Add(ToModel(participation));
                        }
                        var round = new RoundModel(first.SectionLetters, first.TableNumber, first.RoundNumber, ParseBoards(first.BoardNumbers), movements);
                        round.BoardModel.BoardResults.AddRange(results[(first.SectionLetters, first.TableNumber, first.RoundNumber)]
                            .OrderBy(r => r.BoardNumber));
                        table.Rounds.Add(round);
                    }
                    section.Tables.Add(table);
                }
                session.Sections.Add(section);
            }
            model.Sessions.Add(session);
        }

        var handRecords = entities.HandRecords.ToLookup(h => h.ScoringGroupId);
        foreach (var groupEntity in entities.ScoringGroups.OrderBy(g => g.ScoringGroupId))
        {
            var group = new ScoringGroupModel(groupEntity.ScoringGroupId, groupEntity.ScoringMethod);
            group.HandRecords.AddRange(handRecords[group.ScoringGroupId].OrderBy(h => h.BoardNumber).Select(ToModel));
            group.Sections.AddRange(model.GetSections(section => section.ScoringGroupId == group.ScoringGroupId));
            model.ScoringGroups.Add(group);
        }

        return model;
    }

    public static SessionModel ToModel(SessionEntity entity) => new(entity.SessionGuid, entity.Name)
    {
        EventGuid = entity.EventGuid, SessionId = entity.SessionId, EventDate = entity.EventDate, ShowInApp = entity.ShowInApp,
        EventName = entity.EventName, EventRound = entity.EventRound, ClubName = entity.ClubName, BrowserySessionName = entity.BrowserySessionName,
        LastOpened = entity.LastOpened, FullFilename = string.Empty
    };

    public static SectionModel ToModel(SectionEntity entity) => new(entity.SessionGuid, entity.SectionLetters, entity.ScoringGroupId)
    {
        SectionName = entity.SectionName, MovingGroupId = entity.MovingGroupId, Winners = entity.Winners, GameType = entity.GameType,
        IntendedScoringType = entity.IntendedScoringType, IsCombiSection = entity.IsCombiSection, UsesCombiSection = entity.UsesCombiSection,
        HideCombiForBridgemate3 = entity.HideCombiForBridgemate3, CombinedSectionDirection = entity.CombinedSectionDirection,
        OnlineEventGuid = entity.OnlineEventGuid, OnlineEventRoundDuration = entity.OnlineEventRoundDuration, MissingPair = entity.MissingPair
    };

    public static BridgeTableModel ToModel(TableEntity entity) => new(entity.SectionLetters, entity.TableNumber)
    {
        GroupNumber = entity.GroupNumber, KeepBridgematesAlive = entity.KeepBridgematesAlive, HasClientUpdate = entity.HasClientUpdate,
        HasServerUpdate = entity.HasServerUpdate, HasNamesChangesOnly = entity.HasNamesChangesOnly, DeletionRequested = entity.DeletionRequested,
        SettingsUpdateRequested = entity.SettingsUpdateRequested, ResetRequested = entity.ResetRequested,
        KeepAliveUpdateRequested = entity.KeepAliveUpdateRequested, UpdateFromRound = entity.UpdateFromRound,
        DeleteMovementFromRound = entity.DeleteMovementFromRound
    };

    public static MovementModel ToModel(RoundEntity entity) =>
        new(entity.SectionLetters, entity.TableNumber, entity.RoundNumber, entity.Moment)
        {
            PairNorthSouth = entity.PairNorthSouth, PairEastWest = entity.PairEastWest, North = entity.North, East = entity.East,
            South = entity.South, West = entity.West, TeamNS = entity.TeamNS, TeamEW = entity.TeamEW, TeamOpponentSection = entity.TeamOpponentSection,
            TeamOpponentTable = entity.TeamOpponentTable, TeamOpponentRound = entity.TeamOpponentRound
        };

    public static ParticipationModel ToModel(ParticipationEntity entity) =>
        new(entity.PlayerNumber, entity.SectionLetters, entity.TableNumber, entity.RoundNumber, entity.Position, entity.Source, entity.Moment,
            entity.FirstName, entity.LastName, entity.CountryCode)
        {
            PlayerInPairDirection = entity.PlayerInPairDirection, IsCombiTableParticipation = entity.IsCombiTableParticipation
        };

    public static PlayerModel ToModel(PlayerEntity entity) => new(entity.PlayerNumber, entity.Source)
    {
        FirstName = entity.FirstName, LastName = entity.LastName, CountryCode = entity.CountryCode, SessionGuid = entity.SessionGuid
    };

    /// <summary>The two sides of each result slot as one result; a slot with one side only is completed from it.</summary>
    public static List<TwinnedBoardResult> ToTwinnedResults(IEnumerable<BoardResultEntity> entities) =>
        entities.GroupBy(e => (e.SectionLetters, e.TableNumber, e.RoundNumber, e.BoardNumber))
            .Select(slot =>
            {
                var northSouth = slot.Where(e => e.ScoringSide != BM3Infrastructure.Enums.B3I_ScoringSide.EW).Select(ToModel).FirstOrDefault();
                var eastWest = slot.Where(e => e.ScoringSide == BM3Infrastructure.Enums.B3I_ScoringSide.EW).Select(ToModel).FirstOrDefault();
                northSouth ??= eastWest.GetInvertedClone(eastWest.Opponent);
                eastWest ??= northSouth.GetInvertedClone(northSouth.Opponent);
                return new TwinnedBoardResult(northSouth, eastWest) { ScoringGroupId = slot.First().ScoringGroupId };
            })
            .OrderBy(r => r.SectionLetters).ThenBy(r => r.TableNumber).ThenBy(r => r.RoundNumber).ThenBy(r => r.BoardNumber)
            .ToList();

    public static BoardResultModel ToModel(BoardResultEntity entity) =>
        new(entity.TickId, entity.ResultId, entity.SectionLetters, entity.TableNumber, entity.RoundNumber, entity.BoardNumber, entity.ScoringSide,
            entity.Source, entity.PairSwitch)
        {
            Complete = entity.Complete, PairPlayer = entity.PairPlayer, Opponent = entity.Opponent, TimeStamp = entity.TimeStamp,
            IsDeleted = entity.IsDeleted, IsBackupScore = entity.IsBackupScore, Level = entity.Level,
            OpponentArtificialResult = entity.OpponentArtificialResult, Denomination = entity.Denomination, Stake = entity.Stake,
            Tricks = entity.Tricks, DeclarerDirection = entity.DeclarerDirection, LeadCardSuit = entity.LeadCardSuit,
            LeadCardRank = entity.LeadCardRank, SuspicionLevel = entity.SuspicionLevel
        };

    public static HandRecordModel ToModel(HandRecordEntity entity)
    {
        var handRecord = new HandRecordModel(entity.ScoringGroupId, entity.BoardNumber, entity.Source)
        {
            NorthSpades = entity.NorthSpades, NorthHearts = entity.NorthHearts, NorthDiamonds = entity.NorthDiamonds, NorthClubs = entity.NorthClubs,
            EastSpades = entity.EastSpades, EastHearts = entity.EastHearts, EastDiamonds = entity.EastDiamonds, EastClubs = entity.EastClubs,
            SouthSpades = entity.SouthSpades, SouthHearts = entity.SouthHearts, SouthDiamonds = entity.SouthDiamonds, SouthClubs = entity.SouthClubs,
            WestSpades = entity.WestSpades, WestHearts = entity.WestHearts, WestDiamonds = entity.WestDiamonds, WestClubs = entity.WestClubs
        };
        handRecord.SetOptimalTricks(ModelToEntityConverter.OptimalTrickOrder
            .Select((key, index) => (key, tricks: index < entity.OptimalTricks.Length && entity.OptimalTricks[index] <= 13 ? entity.OptimalTricks[index] : (int?)null))
            .ToDictionary(t => t.key, t => t.tricks));
        return handRecord;
    }

    public static TDCallModel ToModel(TDCallEntity entity) => new(entity.SectionLetters, entity.TableNumber, entity.RoundNumber)
    {
        Id = entity.Id, Status = entity.Status, Direction = entity.Direction, TimeStamp = entity.TimeStamp
    };

    public static List<int> ParseBoards(string boards) =>
        (boards ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
}
