/*
 * Holds one section of a session with its tables, player numbers, hand records and settings, and
 * builds the SQL for the Section table. Player lookup runs in two cached stages.
 * ValidPlayerNumbers filters PlayerNumbers. CreatePlayersDictionary joins that result with the
 * table seatings into a dictionary keyed by pair, direction and round, and GetPlayersForPairNumber
 * queries it. Each cache is built on the first access that finds it empty, so SectionTables and
 * PlayerNumbers should be filled before the first lookup. ShallowClone gives a copy with empty
 * lists and empty caches.
 */
using BellaLin.Framework.Net5.Extensions;
using System.ComponentModel.DataAnnotations.Schema;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities;

public class Section : BwsEntity
{
    internal const string TableName = nameof(Section), TablesFieldName = nameof(Tables);
    public static string InsertQuery() => $"Insert into [Section] ({AllFields()}) Values({AllParameters()})";

    private static string AllFields() => FieldsString("[", "]");
    private static string AllParameters() => FieldsString("@", "");

    private static string FieldsString(string before = "", string after = "")
    {
        var asList = FieldNamesList().ToList();
        return string.Join(",", asList.Surround(before, after));
    }

    private static IEnumerable<string> FieldNamesList() =>
    [
        "ID",
        "EWMoveBeforePlay",
        "Letter",
        "MissingPair",
        "ScoringType",
        "Session",
        "Tables",
        "Winners"
    ];

    public object PersistableObject() => new {ID, EWMoveBeforePlay, Letter, MissingPair, ScoringType, Session, Tables, Winners};

    public short ID { get; set; }

    /// <summary>
    /// Another name for ID: reading or writing either changes the same value.
    /// </summary>
    public short SectionId
    {
        get { return ID; }
        set { ID = value; }
    }

    public short? ScoringGroupNumber { get; set; } = null;

    public string Letter { get; set; } = string.Empty;

    public int Tables { get; set; }
    public int MissingPair { get; set; }
    public int EWMoveBeforePlay { get; set; }
    public short Session { get; set; }
    public BwsScoringTypes ScoringType { get; set; }
    public int Winners { get; set; }

    public List<Tables> SectionTables { get; set; } = [];

    /// <summary>
    /// besides teams, this collection is never larger than 2* number of tables, but typically there are fewer numbers than this
    /// if the event is paired so that players move from round to round
    /// </summary>
    public List<PlayerNumbers> PlayerNumbers { get; set; } = [];

    public List<Handrecord> Handrecords { get; set; } = [];
    public List<HandEvaluation> HandEvaluations { get; set; } = [];
    public string? OnlineEventGUID { get; set; }
    public short OnlineEventRoundDuration { get; set; }

    [NotMapped]
    public bool? IsCombiSection { get; set; }
    [NotMapped]
    public string? NorthSouthSourceSection { get; set; }
    [NotMapped]
    public string EastWestSourceSection { get; set; }

    /// <summary>
    /// MemberwiseClone shares every list and both player caches with the original; ShallowClone
    /// replaces them.
    /// </summary>
    public Section Clone() => (Section)MemberwiseClone();

    /// <summary>
    /// Determines the lowest usable tablegroup number from existing sectiontables
    /// </summary>
    /// <param name="defaultGroupNumber">shown when there are no sectiontables</param>
    public int GetGroupNumberFromTables(int defaultGroupNumber) => Math.Max(1, SectionTables.Select(table => table.Group).DefaultIfEmpty(defaultGroupNumber).Min());

    /// <summary>
    /// The player numbers that have no generated id or that have a name
    /// </summary>
    public IEnumerable<PlayerNumbers> ValidPlayerNumbers
    {
        get
        {
            // The filtered list is kept once built; while the filter yields nothing, it is rebuilt
            // on every access.
            if (!_validPlayerNumbers.Any())
            {
                _validPlayerNumbers = PlayerNumbers.Where(pn => pn.HasGeneratedNumberId == false || string.IsNullOrEmpty(pn.Name) == false).ToList();
            }
            return _validPlayerNumbers;
        }
    }

    /// <summary>
    /// API for finding players by (pairnumber, direction, roundnumber)
    /// </summary>
    /// <param name="currentDirection">When mustBeCurrentDirection is true, this must be the pair's <b>current</b> direction</param>
    public IEnumerable<(char direction, PlayerNumbers player)> GetPlayersForPairNumber(int pairNumber, char currentDirection, bool mustBeCurrentdirection, int roundNumber)
    {
        // Finds the partner seat on the same axis; any character other than N, S, E or W throws
        // ArgumentOutOfRangeException.
        var oppositeDirection = currentDirection switch
        {
            'N' => 'S',
            'S' => 'N',
            'E' => 'W',
            'W' => 'E',
            _ => throw new ArgumentOutOfRangeException()
        };
        // Clamped to match the keys, which CreatePlayersDictionary stores with a round of at least
        // 1.
        roundNumber = Math.Max(1, roundNumber);
        // Keeps entries for this pair from rounds up to roundNumber, and, when required, only on
        // the axis of currentDirection. Keys stored as N or E report as currentDirection, and S or
        // W as its opposite. A pair stored as N/S and asked for with 'E' therefore reports its N
        // player as E and its S player as W. Grouping by round after sorting descending keeps only
        // the latest round: entries at rounds 1 and 3 with roundNumber 4 give the round-3 players.
        // No match gives an empty sequence.
        return Players.Where(player => player.Key.Item1 == pairNumber && player.Key.Item3 <= roundNumber &&
                                       (!mustBeCurrentdirection || player.Key.Item2 == currentDirection || player.Key.Item2 == oppositeDirection))
             .Select(player => new
             {
                 player,
                 newDirection = player.Key.Item2 == 'E' || player.Key.Item2 == 'N' ? currentDirection:
                                    oppositeDirection
             })
        .OrderByDescending(el => el.player.Key.Item3)
            .Select(el => (el.player.Key.Item3, el.newDirection, el.player.Value))
        .GroupBy(el => el.Item1)
            .FirstOrDefault()?
            .Select(el => (el.newDirection, el.Value)) ?? [];
    }


    /// <summary>
    /// Only seatings with at least one pair present are used. Round 1 also takes player numbers
    /// with a round of 0 or less, and later rounds need an exact round match. Two valid player
    /// numbers for the same table, round and direction make SingleOrDefault throw, and a repeated
    /// key makes Add throw.
    /// </summary>
    Dictionary<(int pairNr, char direction, int roundNr), PlayerNumbers> CreatePlayersDictionary()
    {
        var result = new Dictionary<(int pairNr, char direction, int roundNr), PlayerNumbers>();
        foreach (var seating in SectionTables.SelectMany(tble => tble.Seatings, (tble, seating) => seating).Where(seating => seating.NSPair != 0 || seating.EWPair != 0))
        {
            var roundNumber = Math.Max(1, seating.Round);
            var players = new Dictionary<(char direction, int roundNr), PlayerNumbers>();
            foreach (var direction in new[] { 'N', 'S', 'E', 'W' })
            {
                var player = ValidPlayerNumbers.Where(pn => pn.Table == seating.Table && (seating.Round == 1 ? pn.Round <= seating.Round : pn.Round == seating.Round)
                                                                    && pn.Direction == direction
                                                                ).Select(pn => pn).SingleOrDefault();
                if (player != null)
                    players.Add((direction, roundNumber), player);
            }

            // North and south are keyed by NSPair, east and west by EWPair, so in a sitout the
            // seats of the missing pair are keyed under pair 0.
            if (players.ContainsKey(('N', roundNumber))) result.Add((seating.NSPair, 'N', roundNumber), players[('N', roundNumber)]);
            if (players.ContainsKey(('S', roundNumber))) result.Add((seating.NSPair, 'S', roundNumber), players[('S', roundNumber)]);
            if (players.ContainsKey(('E', roundNumber))) result.Add((seating.EWPair, 'E', roundNumber), players[('E', roundNumber)]);
            if (players.ContainsKey(('W', roundNumber))) result.Add((seating.EWPair, 'W', roundNumber), players[('W', roundNumber)]);
        }
        return result;
    }

    /// <summary>
    /// The new table takes this section's SectionId. A player dictionary that is already built is
    /// not rebuilt to include it.
    /// </summary>
    public Tables AddTable(int tableNumber, int updateFromRound = 1, int group = 1)
    {
        var t = new Tables { Section = SectionId, Table = tableNumber, UpdateFromRound = updateFromRound, Group = group };
        SectionTables.Add(t);
        return t;
    }

    /// <summary>
    /// Returns null when no table has this number and throws when more than one does.
    /// </summary>
    public Tables? GetTable(int tableNumber) => SectionTables.SingleOrDefault(table => table.Table == tableNumber);

    private List<PlayerNumbers> _validPlayerNumbers = [];
    /// <summary>
    /// Cache for Players; an empty dictionary means not yet built.
    /// </summary>
    private Dictionary<(int, char, int), PlayerNumbers> _players = new();
    private Dictionary<(int, char, int), PlayerNumbers> Players
    {
        get
        {
            if (!_players.Any())
                _players = CreatePlayersDictionary();
            return _players;
        }
    }

    public Dictionary<string, string> Settings { get; set; } = [];

    /// <summary>
    /// Scalar values, Handrecords, HandEvaluations and Settings still refer to the same objects as
    /// the original.
    /// </summary>
    public Section ShallowClone()
    {
        // The clone gets its own empty table and player lists and its own empty player
        // lookups.
        var c = (Section)MemberwiseClone();
        c.SectionTables = [];
        c.PlayerNumbers = [];
        c._validPlayerNumbers = [];
        c._players = new();
        return c;
    }

    public override IEnumerable<string> GetFieldsForSql(bool includeId = false)
    {
        // The order must match CreateValuesString, which writes the same ten values.
        return new[] { "ID", "Letter", "Tables", "MissingPair", "EWMoveBeforePlay", "[Session]", "ScoringType", "Winners", "OnlineEventGUID", "OnlineEventRoundDuration" };
    }

    /// <summary>
    /// Text values are put in single quotes with inner quotes doubled, so O'Neil becomes 'O''Neil',
    /// and a null Letter or GUID becomes ''. ScoringType is written as its integer value.
    /// </summary>
    public override string CreateValuesString(bool includeId = false)
    {
        const string separator = @",";
        var strings = new object[]
        {
            SectionId,
            "'" + Letter?.Replace("'", "''") + "'",
            Tables,
            MissingPair,
            EWMoveBeforePlay,
            Session,
            (int)ScoringType,
            Winners,
            "'"+OnlineEventGUID?.Replace("'", "''")+"'",
            OnlineEventRoundDuration,
        }.ToList();
        return string.Join(separator, strings);
    }

    /// <summary>
    /// Written to SQL as integers, NotSet=0 through Teams=4.
    /// </summary>
    public enum BwsScoringTypes { NotSet, Pairs, Butler, XIMP, Teams }
}
