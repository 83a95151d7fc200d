using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>Makes the rows of an event from its models.</summary>
public class ModelToEntityConverter
{
    /// <summary>The seats and denominations in the order <see cref="HandRecordEntity.OptimalTricks"/> holds their tricks.</summary>
    internal static readonly (PlayerDirection Declarer, Denomination Denomination)[] OptimalTrickOrder =
        (from declarer in new[] { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West }
         from denomination in new[] { Denomination.Clubs, Denomination.Diamonds, Denomination.Hearts, Denomination.Spades, Denomination.NoTrump }
         select (declarer, denomination)).ToArray();

    /// <summary>The whole event: its sessions with sections, tables, rounds, movements and participations, the board results, the scoring groups
    /// with their hand records, and the players. The rows carry the event guid of the first session.</summary>
    public BM3BasedEntityModel Convert(ModelBasedEventData model)
    {
        var entities = new BM3BasedEntityModel();
        foreach (var session in model.Sessions)
        {
            entities.Sessions.Add(new SessionEntity
            {
                SessionGuid = session.SessionGuid ?? string.Empty, SessionId = session.SessionId, Name = session.Name ?? string.Empty,
                EventDate = session.EventDate, ShowInApp = session.ShowInApp, EventName = session.EventName ?? string.Empty,
                EventRound = session.EventRound, ClubName = session.ClubName ?? string.Empty,
                BrowserySessionName = session.BrowserySessionName ?? string.Empty, LastOpened = session.LastOpened,
                AutoShutDownBPC = model.AutoShutDownBPCSetting
            });
            foreach (var section in session.Sections)
            {
                entities.Sections.Add(ToEntity(section, section.SessionGuid ?? session.SessionGuid));
                entities.Settings.AddRange(section.SettingsForAllTables.Select(setting => new SettingEntity
                {
                    Kind = SettingKind.Bridgemate3, SectionLetters = section.SectionLetterId, Name = setting.Key, Value = setting.Value ?? string.Empty
                }));
                foreach (var table in section.Tables)
                {
                    entities.Tables.Add(ToEntity(table));
                    foreach (var round in table.Rounds)
                    {
                        AddRound(entities, round);
                        if (round.BoardModel != null)
                        {
                            entities.BoardResults.AddRange(round.BoardModel.BoardResults.SelectMany(result => ToEntities(result, section.ScoringGroupId)));
                        }
                    }
                }
            }
        }

        foreach (var scoringGroup in model.ScoringGroups)
        {
            entities.ScoringGroups.Add(new ScoringGroupEntity { ScoringGroupId = scoringGroup.ScoringGroupId, ScoringMethod = scoringGroup.ScoringGroupMethod });
            entities.HandRecords.AddRange(scoringGroup.HandRecords.Select(handRecord => ToEntity(handRecord, scoringGroup.ScoringGroupId)));
        }

        entities.Players.AddRange(model.Players.Select(ToEntity));

        var eventGuid = model.Sessions.Select(session => session.EventGuid).FirstOrDefault(guid => !string.IsNullOrEmpty(guid)) ?? string.Empty;
        SetEventGuid(entities, eventGuid);
        return entities;
    }

    internal static void SetEventGuid(BM3BasedEntityModel entities, string eventGuid)
    {
        foreach (var entity in entities.AllRows())
        {
            entity.EventGuid = eventGuid;
        }
    }

    internal static SectionEntity ToEntity(SectionModel section, string sessionGuid) => new()
    {
        SessionGuid = sessionGuid ?? string.Empty, SectionLetters = section.SectionLetterId, SectionName = section.SectionName ?? string.Empty,
        ScoringGroupId = section.ScoringGroupId, MovingGroupId = section.MovingGroupId, Winners = section.Winners, GameType = section.GameType,
        IntendedScoringType = section.IntendedScoringType, IsCombiSection = section.IsCombiSection, UsesCombiSection = section.UsesCombiSection ?? string.Empty,
        HideCombiForBridgemate3 = section.HideCombiForBridgemate3, CombinedSectionDirection = section.CombinedSectionDirection,
        OnlineEventGuid = section.OnlineEventGuid ?? string.Empty, OnlineEventRoundDuration = section.OnlineEventRoundDuration, MissingPair = section.MissingPair
    };

    internal static TableEntity ToEntity(BridgeTableModel table) => new()
    {
        SectionLetters = table.SectionLetterId, TableNumber = table.TableNumberId, GroupNumber = table.GroupNumber,
        KeepBridgematesAlive = table.KeepBridgematesAlive, HasClientUpdate = table.HasClientUpdate, HasServerUpdate = table.HasServerUpdate,
        HasNamesChangesOnly = table.HasNamesChangesOnly, DeletionRequested = table.DeletionRequested, SettingsUpdateRequested = table.SettingsUpdateRequested,
        ResetRequested = table.ResetRequested, KeepAliveUpdateRequested = table.KeepAliveUpdateRequested, UpdateFromRound = table.UpdateFromRound,
        DeleteMovementFromRound = table.DeleteMovementFromRound
    };

    /// <summary>A round without movement gives one row with its boards; otherwise one row per movement, each with the round's boards.</summary>
    private static void AddRound(BM3BasedEntityModel entities, RoundModel round)
    {
        var boards = string.Join(",", round.GetBoardIds());
        if (!round.Movements.Any())
        {
            entities.Rounds.Add(new RoundEntity
            {
                SectionLetters = round.SectionLetterId, TableNumber = round.TableNumberId, RoundNumber = round.RoundId, BoardNumbers = boards
            });
            return;
        }

        foreach (var movement in round.Movements)
        {
            entities.Rounds.Add(ToEntity(movement, boards));
            entities.Participations.AddRange(movement.Participations.Select(ToEntity));
        }
    }

    internal static RoundEntity ToEntity(MovementModel movement, string boards) => new()
    {
        SectionLetters = movement.SectionLetterId, TableNumber = movement.TableNumberId, RoundNumber = movement.RoundId, BoardNumbers = boards,
        HasMovement = true, Moment = movement.Moment, PairNorthSouth = movement.PairNorthSouth, PairEastWest = movement.PairEastWest,
        North = movement.North, East = movement.East, South = movement.South, West = movement.West, TeamNS = movement.TeamNS, TeamEW = movement.TeamEW,
        TeamOpponentSection = movement.TeamOpponentSection, TeamOpponentTable = movement.TeamOpponentTable, TeamOpponentRound = movement.TeamOpponentRound
    };

    internal static ParticipationEntity ToEntity(ParticipationModel participation) => new()
    {
        SectionLetters = participation.SectionLetterId, TableNumber = participation.TableNumberId, RoundNumber = participation.RoundId,
        Moment = participation.Moment, Position = participation.Position, PlayerNumber = participation.GetPlayerNumber(),
        FirstName = participation.PlayerFirstName ?? string.Empty, LastName = participation.PlayerLastName ?? string.Empty,
        CountryCode = participation.PlayerCountryCode ?? string.Empty, Source = participation.Source,
        PlayerInPairDirection = participation.PlayerInPairDirection, IsCombiTableParticipation = participation.IsCombiTableParticipation
    };

    internal static PlayerEntity ToEntity(PlayerModel player) => new()
    {
        SessionGuid = player.SessionGuid, PlayerNumber = player.PlayerNumberId ?? string.Empty, FirstName = player.FirstName ?? string.Empty,
        LastName = player.LastName ?? string.Empty, CountryCode = player.CountryCode ?? string.Empty, Source = player.Source
    };

    /// <summary>Both sides of the result; a side that is missing is made from the other.</summary>
    internal static IEnumerable<BoardResultEntity> ToEntities(TwinnedBoardResult result, int scoringGroupId)
    {
        var northSouth = result.NorthSouthResult ?? result.EastWestResult.GetInvertedClone(result.EastWestResult.Opponent);
        var eastWest = result.EastWestResult ?? northSouth.GetInvertedClone(northSouth.Opponent);
        return new[] { ToEntity(northSouth, scoringGroupId), ToEntity(eastWest, scoringGroupId) };
    }

    internal static BoardResultEntity ToEntity(BoardResultModel result, int scoringGroupId) => new()
    {
        ScoringGroupId = scoringGroupId, TickId = result.TickId, ResultId = result.Id, SectionLetters = result.SectionLetterId,
        TableNumber = result.TableNumberId, RoundNumber = result.RoundId, BoardNumber = result.BoardId, ScoringSide = result.ScoringSide,
        Source = result.Source, PairSwitch = result.PairSwitch, Complete = result.Complete, PairPlayer = result.PairPlayer, Opponent = result.Opponent,
        TimeStamp = result.TimeStamp, IsDeleted = result.IsDeleted, IsBackupScore = result.IsBackupScore, Level = result.Level,
        OpponentArtificialResult = result.OpponentArtificialResult, Denomination = result.Denomination, Stake = result.Stake, Tricks = result.Tricks,
        DeclarerDirection = result.DeclarerDirection, LeadCardSuit = result.LeadCardSuit, LeadCardRank = result.LeadCardRank,
        SuspicionLevel = result.SuspicionLevel
    };

    internal static HandRecordEntity ToEntity(HandRecordModel handRecord, int scoringGroupId)
    {
        var optimalTricks = handRecord.GetHandrecord().GetOptimalTricksDictionary();
        return new HandRecordEntity
        {
            ScoringGroupId = scoringGroupId, BoardNumber = handRecord.BoardNumberId, Source = handRecord.Source,
            NorthSpades = handRecord.NorthSpades, NorthHearts = handRecord.NorthHearts, NorthDiamonds = handRecord.NorthDiamonds, NorthClubs = handRecord.NorthClubs,
            EastSpades = handRecord.EastSpades, EastHearts = handRecord.EastHearts, EastDiamonds = handRecord.EastDiamonds, EastClubs = handRecord.EastClubs,
            SouthSpades = handRecord.SouthSpades, SouthHearts = handRecord.SouthHearts, SouthDiamonds = handRecord.SouthDiamonds, SouthClubs = handRecord.SouthClubs,
            WestSpades = handRecord.WestSpades, WestHearts = handRecord.WestHearts, WestDiamonds = handRecord.WestDiamonds, WestClubs = handRecord.WestClubs,
            OptimalTricks = OptimalTrickOrder
                .Select(key => optimalTricks.TryGetValue(key, out var tricks) && tricks is >= 0 and <= 13 ? (byte)tricks.Value : HandRecordModel.NoTricks)
                .ToArray()
        };
    }
}
