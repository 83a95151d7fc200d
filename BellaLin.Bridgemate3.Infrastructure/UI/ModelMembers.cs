using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

// Members of the models that only the BCS screens use.
namespace BellaLin.Bridgemate3.Infrastructure.Models
{
    public partial class SessionModel
    {
        public string EventGuid { get; set; }
        public string EventName { get; set; }
        public int EventRound { get; set; }
        /// <summary>The scoring file the event was opened from; empty for an event of the data connector.</summary>
        public string FullFilename { get; set; }
        public DateTime LastOpened { get; set; }
        public string BrowserySessionName { get; set; }
        public string ClubName { get; set; }

        public IEnumerable<(int Id, IEnumerable<SectionModel> Sections)> GetSectionsPerScoringGroup()
            => Sections.GroupBy(s => s.ScoringGroupId).OrderBy(g => g.Key).Select(g => (g.Key, (IEnumerable<SectionModel>)g.ToList()));
    }

    public partial class SectionModel
    {
        private IEnumerable<MovementModel> CurrentMovements
            => Tables.SelectMany(t => t.Rounds).Select(r => r.GetMovement(B3I_Moment.Current)).Where(m => m != null);

        /// <summary>The current movement of each round the pair plays in, on its side (either side when it has none).</summary>
        public IEnumerable<MovementModel> GetMovementsForPair(int pairNumber, B3I_ScoringSide side)
            => CurrentMovements.Where(m => (side != B3I_ScoringSide.EW && m.PairNorthSouth == pairNumber) || (side != B3I_ScoringSide.NS && m.PairEastWest == pairNumber))
                .OrderBy(m => m.RoundId).ToList();

        /// <summary>Players are seated one by one (participations), not only by pair numbers.</summary>
        public bool HasExplicitParticipations => Tables.SelectMany(t => t.Rounds).SelectMany(r => r.Movements).Any(m => m.Participations.Any());
    }

    public partial class SectionModelMapping
    {
        /// <summary>The letters a section can have: A to Z.</summary>
        public static IReadOnlyList<string> AllowedSectionLetters { get; } = Enumerable.Range(1, 26).Select(ConvertToSectionLetters).ToList();
    }

    public partial class MovementModel
    {
        /// <summary>The names of the north-south and the east-west players, each pair's joined by " - ".</summary>
        public (string NorthSouth, string EastWest) GetPairNames()
        {
            string Names(B3I_ScoringSide side) => string.Join(" - ", Participations.Where(p => p.ScoringSide == side)
                .OrderBy(p => p.Position).Select(p => p.CompositeName).Where(n => n.Length > 0));
            return (Names(B3I_ScoringSide.NS), Names(B3I_ScoringSide.EW));
        }
    }

    public partial class BridgemateModel
    {
        public bool ConnectedState { get; set; }
        public BridgemateServerType ServerType { get; set; }
        public TDCallsListModel TDCalls { get; set; } = new TDCallsListModel();
    }

    public partial class TDCallModel
    {
        public B3I_Direction Direction { get; set; }
        public string TableLabel => $"{SectionLetterId}{TableNumberId}";
        public string Time => TimeStamp.ToString("HH:mm");
    }

    public partial class ParticipantModel
    {
        /// <summary>The pair stays north-south or east-west all session.</summary>
        public bool HasFixedDirection => ScoringSide is B3I_ScoringSide.NS or B3I_ScoringSide.EW;
        /// <summary>Sorts by pair number, then north-south before east-west.</summary>
        public int NumberSortOrder => ParticipantNumber * 10 + (int)ScoringSide;
    }

    public partial class HandRecordModel
    {
        public BridgeHandrecord ToHandrecord() => GetHandrecord();
    }

    public static partial class PlayerNumberRules
    {
        public static string DisplayRankingNumber(int rankingNumber) => rankingNumber.ToString();
    }

    public partial class ModelBasedEventData
    {
        /// <summary>As the scoring file gives them; in memory there are no update flags to clear.</summary>
        public List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1, bool clearUpdateFlags = true)
            => GetParticipations(p => p.SectionLetterId == sectionLetters && p.RoundId >= startingFromRound);
    }
}

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces
{
    public partial class PlayerRegistrationRecord
    {
        public string PositionDescription => BcsDirectionDescriptor.Instance.GetDescription(Position, string.Empty);
    }

    public static class SuspiciousContractSettingsExtensions
    {
        /// <summary>The settings BCS starts with.</summary>
        public static ISuspiciousContractSettings GetDefaults(this ISuspiciousContractSettings settings) => new DefaultSuspiciousContractSettings();

        private class DefaultSuspiciousContractSettings : ISuspiciousContractSettings
        {
            public bool UseDeviationFromDoubleDummyAnalysis { get; set; }
            public int DoubleDummyDeviationTrumpThreshold { get; set; } = 4;
            public int DoubleDummyDeviationNoTrumpThreshold { get; set; } = 4;
            public bool UseTotalNortSouthAndEastWestTricks { get; set; } = true;
            public int TotalNsEwTrumpContractThreshold { get; set; } = 14;
            public int TotalNsEwNoTrumpContractThreshold { get; set; } = 14;
        }
    }
}

namespace BellaLin.Bridgemate3.Infrastructure.ScoreCalculation
{
    public partial class DomainCalculatableBoardResult
    {
        public PairDirection Direction => BoardResultModel.ScoringSide == B3I_ScoringSide.EW ? PairDirection.EastWest : PairDirection.NorthSouth;
        public decimal MatchScore => CalculatedMatchScore;
        public decimal TotalMatchScore => CalculatedMatchScore;
        public ScoringTypes ScoringType => ScoreMethod.HasFlag(ScoreMethodFlags.IMP) ? ScoringTypes.Butler : ScoringTypes.Matchpoints;
        public string BoardKey => $"{SectionLetters}{BoardResultModel.TableNumberId} r{RoundNumber} b{BoardNumber}";
    }
}
