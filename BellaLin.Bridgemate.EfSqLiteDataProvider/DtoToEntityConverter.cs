using System.Globalization;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>Makes the rows of an event from what the data connector sends: sessions with their movements, players, seats, deals and settings.</summary>
internal static class DtoToEntityConverter
{
    /// <summary>The data connector's scoring method codes: 1x pairs, 2x butler, 3x cross imps, 40 and up teams.</summary>
    public static ScoringTypes ToScoringType(int scoringMethod) => scoringMethod switch
    {
        >= 20 and < 30 => ScoringTypes.Butler,
        >= 30 and < 40 => ScoringTypes.CrossImp,
        >= 40 => ScoringTypes.Teams,
        _ => ScoringTypes.Matchpoints
    };

    public static GameTypes ToGameType(int scoringMethod) => scoringMethod switch
    {
        >= 20 and < 40 => GameTypes.IMP,
        >= 40 => GameTypes.Team,
        _ => GameTypes.Matchpoints
    };

    public static B3I_Direction ToDirection(TableDirection direction) => direction switch
    {
        TableDirection.N => B3I_Direction.North,
        TableDirection.E => B3I_Direction.East,
        TableDirection.S => B3I_Direction.South,
        _ => B3I_Direction.West
    };

    public static void AddSession(BM3BasedEntityModel entities, SessionDTO session)
    {
        entities.Sessions.Add(new SessionEntity
        {
            SessionGuid = session.SessionGuid, Name = session.Name ?? string.Empty, ShowInApp = session.ShowInApp,
            EventDate = session.Year > 0 ? new DateTime(session.Year, Math.Max(1, session.Month), Math.Max(1, session.Day), session.Hour, session.Minute, 0) : default,
            SessionId = entities.Sessions.Count + 1, EventName = session.Name ?? string.Empty, LastOpened = DateTime.Now
        });
        foreach (var group in session.ScoringGroups.Where(group => !group.IsDeleted))
        {
            if (!entities.ScoringGroups.Any(g => g.ScoringGroupId == group.ScoringGroupNumber))
            {
                entities.ScoringGroups.Add(new ScoringGroupEntity { ScoringGroupId = group.ScoringGroupNumber, ScoringMethod = ToScoringType(group.ScoringMethod) });
            }
            foreach (var section in group.Sections)
            {
                AddSection(entities, session.SessionGuid, group.ScoringGroupNumber, group.ScoringMethod, section);
            }
        }
    }

    public static void AddSection(BM3BasedEntityModel entities, string sessionGuid, int scoringGroupId, int scoringMethod, SectionDTO section)
    {
        entities.Sections.Add(new SectionEntity
        {
            SessionGuid = sessionGuid, SectionLetters = section.Letters, SectionName = section.Letters, ScoringGroupId = scoringGroupId,
            Winners = (WinnersType)Math.Max(1, section.Winners), GameType = ToGameType(scoringMethod), IntendedScoringType = ToScoringType(scoringMethod),
            IsCombiSection = section.IsCombiSection, MissingPair = section.MissingPair
        });
        AddMovement(entities, section);
    }

    /// <summary>The tables and rounds of a section; a round's boards run from its low to its high board number.</summary>
    public static void AddMovement(BM3BasedEntityModel entities, SectionDTO section)
    {
        foreach (var table in section.Tables)
        {
            entities.Tables.Add(new TableEntity { SectionLetters = section.Letters, TableNumber = table.TableNumber });
            foreach (var round in table.Rounds)
            {
                var boards = round.LowBoardNumber > 0 && round.HighBoardNumber >= round.LowBoardNumber
                    ? Enumerable.Range(round.LowBoardNumber, round.HighBoardNumber - round.LowBoardNumber + 1)
                    : Enumerable.Empty<int>();
                entities.Rounds.Add(new RoundEntity
                {
                    SectionLetters = section.Letters, TableNumber = table.TableNumber, RoundNumber = round.RoundNumber,
                    BoardNumbers = string.Join(",", boards), HasMovement = true, Moment = B3I_Moment.ViewingBoards,
                    PairNorthSouth = round.PairNS, PairEastWest = round.PairEW, TeamOpponentSection = round.MatesTableSectionLetters,
                    TeamOpponentTable = round.MatesTableTableNumber == 0 ? null : round.MatesTableTableNumber,
                    TeamOpponentRound = round.MatesTableRoundNumber == 0 ? null : round.MatesTableRoundNumber
                });
            }
        }
    }

    public static PlayerEntity ToEntity(PlayerDataDTO player) => new()
    {
        SessionGuid = player.SessionGuid, PlayerNumber = player.PlayerNumber ?? string.Empty, FirstName = player.FirstName ?? string.Empty,
        LastName = player.LastName ?? string.Empty, CountryCode = player.CountryCode ?? string.Empty, Source = B3I_Source.ScoringProgram
    };

    public static ParticipationEntity ToEntity(ParticipationDTO participation) => new()
    {
        SectionLetters = participation.SectionLetters, TableNumber = participation.TableNumber, RoundNumber = Math.Max(1, participation.RoundNumber),
        Moment = B3I_Moment.ViewingBoards, Position = ToDirection(participation.Direction), PlayerNumber = participation.PlayerNumber ?? string.Empty,
        LastName = participation.LastName ?? string.Empty, Source = B3I_Source.ScoringProgram
    };

    /// <summary>A deal goes to the scoring group it names, or else to the scoring group of its section.</summary>
    public static HandRecordEntity ToEntity(HandrecordDTO handrecord, int scoringGroupId) => ModelToEntityConverter.ToEntity(handrecord.ToHandrecordModel(), scoringGroupId);

    /// <summary>The Bridgemate II settings of a section under the names the scoring file gives them.</summary>
    public static IEnumerable<SettingEntity> ToEntities(Bridgemate2SettingsDTO settings) =>
        typeof(Bridgemate2SettingsDTO).GetProperties()
            .Where(property => property.Name is not (nameof(Bridgemate2SettingsDTO.SessionGuid) or nameof(Bridgemate2SettingsDTO.SectionLetters)))
            .Select(property => new SettingEntity
            {
                Kind = SettingKind.Bridgemate2, SectionLetters = settings.SectionLetters, Name = property.Name, Value = Format(property.GetValue(settings))
            });

    /// <summary>The Bridgemate 3 settings of a section under the keys the Bridgemate 3 server takes.</summary>
    public static IEnumerable<SettingEntity> ToEntities(Bridgemate3SettingsDTO settings) =>
        new Bridgemate3Options
        {
            AudioVolume = settings.BM3AudioVolume, DimMode = settings.BM3ScreenDimMode, Language = settings.BM3Language,
            LeadcardEntry = settings.BM3LeadCardEntry, NextRoundSeating = settings.BM3NextSeatings, PlayerRegistration = settings.BM3PlayerNumberEntry,
            PlayerRegistrationDuringPlay = settings.BM3PlayerNumberEntryDuringPlay, StartingPositions = settings.BM3StartingPositions,
            PlayerView = settings.BM3PlayerView, RankingDisplay = settings.BM3Ranking, ResultMethod = settings.BM3ResultMethod,
            ResultReentry = settings.BM3BoardResultReentry, ScoreRecap = settings.BM3ScoreRecap, ScreenBrightness = settings.BM3ScreenBrightness,
            ScreenOffMode = settings.BM3ScreenOffMode, SleepMode = settings.BM3SleepMode, TdCall = settings.BM3TDCall, ConfirmNP = settings.BM3ConfirmNP,
            TdPinCode = settings.BM3PINcode, ViewPercentages = settings.BMViewPercentages, ScoreColumn = settings.BM3ScoreColum,
            ViewResults = settings.BM3ViewResults, PlayerRegistrationMandatory = settings.BM3PlayerNumberMandatory,
            SessionSummary = settings.BM3SessionSummary, ViewHandrecord = settings.BM3ViewHandrecord, EnterHandrecord = settings.BM3EnterHandrecord
        }
        .GetBM3SettingsDictionary()
        .Select(setting => new SettingEntity { Kind = SettingKind.Bridgemate3, SectionLetters = settings.SectionLetters, Name = setting.Key, Value = setting.Value });

    private static string Format(object value) => value switch
    {
        null => string.Empty,
        bool b => b ? "1" : "0",
        Enum e => Convert.ToInt32(e).ToString(CultureInfo.InvariantCulture),
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}
