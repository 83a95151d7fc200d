using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Extensions;

/// <summary>Conversions between the models and the data connector's transfer objects.</summary>
public static class DtoExtensions
{
    public static TableDirection ToDTOTableDirection(this B3I_Direction direction) => direction switch
    {
        B3I_Direction.East => TableDirection.E, B3I_Direction.South => TableDirection.S, B3I_Direction.West => TableDirection.W, _ => TableDirection.N
    };

    public static B3I_Direction ToB3IDirection(this TableDirection direction) => (B3I_Direction)((int)direction + 1);

    public static PlayerModel ToPlayerModel(this PlayerDataDTO dto) => new PlayerModel(dto.PlayerNumber, B3I_Source.ScoringProgram)
    {
        FirstName = dto.FirstName ?? "", LastName = dto.LastName ?? "", CountryCode = dto.CountryCode ?? "", SessionGuid = dto.SessionGuid
    };

    public static PlayerDataDTO ToPlayerDataDto(this PlayerModel player) => new PlayerDataDTO
    {
        SessionGuid = player.SessionGuid, PlayerNumber = player.PlayerNumberId, FirstName = player.FirstName, LastName = player.LastName, CountryCode = player.CountryCode
    };

    public static ParticipationModel ToParticipationModel(this ParticipationDTO dto)
        => new ParticipationModel(dto.PlayerNumber ?? "", dto.SectionLetters, dto.TableNumber, dto.RoundNumber, dto.Direction.ToB3IDirection(),
            B3I_Source.ScoringProgram, B3I_Moment.Changed, "", dto.LastName ?? "", "");

    public static ParticipationDTO ToParticipationDTO(this ParticipationModel participation, string sessionGuid) => new ParticipationDTO
    {
        SessionGuid = sessionGuid, SectionLetters = participation.SectionLetterId, TableNumber = participation.TableNumberId,
        RoundNumber = participation.RoundId, Direction = participation.Position.ToDTOTableDirection(),
        PlayerNumber = participation.GetPlayerNumber(), LastName = participation.CompositeName
    };

    /// <summary>The DTO writes the ten as T, the scoring file as 10.</summary>
    public static HandRecordModel ToHandrecordModel(this HandrecordDTO dto)
    {
        static string Suit(string cards) => (cards ?? "").ToUpperInvariant().Replace("T", "10");
        return new HandRecordModel(dto.ScoringGroupNumber, dto.BoardNumber, B3I_Source.ScoringProgram)
        {
            NorthSpades = Suit(dto.NorthSpades), NorthHearts = Suit(dto.NorthHearts), NorthDiamonds = Suit(dto.NorthDiamonds), NorthClubs = Suit(dto.NorthClubs),
            EastSpades = Suit(dto.EastSpades), EastHearts = Suit(dto.EastHearts), EastDiamonds = Suit(dto.EastDiamonds), EastClubs = Suit(dto.EastClubs),
            SouthSpades = Suit(dto.SouthSpades), SouthHearts = Suit(dto.SouthHearts), SouthDiamonds = Suit(dto.SouthDiamonds), SouthClubs = Suit(dto.SouthClubs),
            WestSpades = Suit(dto.WestSpades), WestHearts = Suit(dto.WestHearts), WestDiamonds = Suit(dto.WestDiamonds), WestClubs = Suit(dto.WestClubs)
        };
    }

    public static HandrecordDTO ToHandrecordDto(this HandRecordModel model, string sessionGuid, string sectionLetters) => new HandrecordDTO
    {
        SessionGuid = sessionGuid, SectionLetters = sectionLetters, ScoringGroupNumber = model.ScoringGroupId, BoardNumber = model.BoardNumberId,
        NorthSpades = model.NorthSpades.ToHandrecordDtoSuit(), NorthHearts = model.NorthHearts.ToHandrecordDtoSuit(),
        NorthDiamonds = model.NorthDiamonds.ToHandrecordDtoSuit(), NorthClubs = model.NorthClubs.ToHandrecordDtoSuit(),
        EastSpades = model.EastSpades.ToHandrecordDtoSuit(), EastHearts = model.EastHearts.ToHandrecordDtoSuit(),
        EastDiamonds = model.EastDiamonds.ToHandrecordDtoSuit(), EastClubs = model.EastClubs.ToHandrecordDtoSuit(),
        SouthSpades = model.SouthSpades.ToHandrecordDtoSuit(), SouthHearts = model.SouthHearts.ToHandrecordDtoSuit(),
        SouthDiamonds = model.SouthDiamonds.ToHandrecordDtoSuit(), SouthClubs = model.SouthClubs.ToHandrecordDtoSuit(),
        WestSpades = model.WestSpades.ToHandrecordDtoSuit(), WestHearts = model.WestHearts.ToHandrecordDtoSuit(),
        WestDiamonds = model.WestDiamonds.ToHandrecordDtoSuit(), WestClubs = model.WestClubs.ToHandrecordDtoSuit()
    };

    /// <summary>A table of a changed section with its rounds (boards and pairs).</summary>
    public static BridgeTableModel ToTableUpdateModel(this TableDTO table) => new BridgeTableModel(table.SectionLetters, table.TableNumber)
    {
        Rounds = new RoundListModel(table.Rounds.Select(r => new RoundModel(table.SectionLetters, table.TableNumber, r.RoundNumber,
            Enumerable.Range(r.LowBoardNumber, System.Math.Max(0, r.HighBoardNumber - r.LowBoardNumber + 1)),
            new[] { new MovementModel(table.SectionLetters, table.TableNumber, r.RoundNumber, B3I_Moment.Changed) { PairNorthSouth = r.PairNS, PairEastWest = r.PairEW } })))
    };

    /// <summary>
    /// The result as the data connector takes it. Scoring direction 3 means the one DTO stands for both sides; otherwise it is
    /// this side's own (1 north-south, 2 east-west).
    /// </summary>
    public static ResultDTO ToDto(this BoardResultModel result, string sessionGuid, bool forBothSides = true)
    {
        var ns = result.ScoringSide != B3I_ScoringSide.EW;
        return new ResultDTO
        {
            SessionGuid = sessionGuid, SectionLetters = result.SectionLetterId, TableNumber = result.TableNumberId, RoundNumber = result.RoundId,
            BoardNumber = result.BoardId, PairNS = ns ? result.PairPlayer : result.Opponent, PairEW = ns ? result.Opponent : result.PairPlayer,
            Level = (int)result.Level, OpponentArtificialResult = (int?)result.OpponentArtificialResult, Denomination = (int)result.Denomination,
            Stake = (int)result.Stake, Tricks = result.Tricks, Declarer = (int)result.DeclarerDirection, LeadSuit = (int)result.LeadCardSuit,
            LeadRank = (int)result.LeadCardRank, IsDeleted = result.IsDeleted, IsSwitched = result.PairSwitch, TimeStamp = result.TimeStamp,
            ScoringDirection = forBothSides ? 3 : ns ? 1 : 2
        };
    }

    /// <summary>Results from the data connector; the two sides of one board sent separately are joined.</summary>
    public static IEnumerable<TwinnedBoardResult> ToTwinnedBoardResults(this IEnumerable<ResultDTO> results)
        => TwinnedBoardResult.CreateFromLinkedPairs(results.Select(dto =>
        {
            var ns = dto.ScoringDirection != 2;
            return new BoardResultModel(dto.TimeStamp.Ticks, 0, dto.SectionLetters, dto.TableNumber, dto.RoundNumber, dto.BoardNumber,
                ns ? B3I_ScoringSide.NS : B3I_ScoringSide.EW, B3I_Source.ScoringProgram, dto.IsSwitched)
            {
                PairPlayer = ns ? dto.PairNS : dto.PairEW, Opponent = ns ? dto.PairEW : dto.PairNS, Level = (B3I_ContractLevel)dto.Level,
                OpponentArtificialResult = (B3I_ContractLevel?)dto.OpponentArtificialResult, Denomination = (B3I_Denomination)dto.Denomination,
                Stake = (B3I_Stake)dto.Stake, Tricks = dto.Tricks, DeclarerDirection = (B3I_Direction)dto.Declarer, LeadCardSuit = (B3I_Suit)dto.LeadSuit,
                LeadCardRank = (B3I_CardRank)dto.LeadRank, IsDeleted = dto.IsDeleted, TimeStamp = dto.TimeStamp
            };
        }));
}
