/*
 * Represents one round at one table of a section, and builds the SQL that stores or removes it in
 * the RoundData table. A row holds the pair numbers, the board range or custom board list, and the
 * player names seated for that round. InsertQuery pairs bracketed column names with @-prefixed
 * parameters taken from one field list, and PersistableObject supplies an anonymous object whose
 * property names match those parameters. CreateValuesString gives literal values in the order
 * GetFieldsForSql lists the columns. NorthSouthPair, EastWestPair and GetBoardNumbers turn the
 * stored data into display names and board numbers.
 */
using System.ComponentModel.DataAnnotations.Schema;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities;

public class RoundData : BwsEntity
{
    internal const string TableName = nameof(RoundData), Ast_TableName = TableName, Ast_Section_ColumnName = nameof(Section), Ast_Table_ColumnName = nameof(Table),
        Ast_Round_ColumnName = nameof(Round), Ast_NSPair_ColumnName = nameof(NSPair), Ast_EWPair_ColumnName = nameof(EWPair);
    public int Section { get; set; }
    public int Table { get; set; }
    public int Round { get; set; }
    public int NSPair { get; set; }
    public int EWPair { get; set; }
    public int LowBoard { get; set; }
    public int HighBoard { get; set; }
    public string? CustomBoards { get; set; }

    /// <summary>
    /// A pair number of 0 marks an empty seat: IsEmpty needs both seats empty, HasSitout needs only
    /// one.
    /// </summary>
    public bool IsEmpty { get { return NSPair == 0 && EWPair == 0; } }
    public bool HasSitout { get { return NSPair == 0 || EWPair == 0; } }
    /// <summary>
    /// Returns the pair that is actually present in a sitout round, so NSPair=0 and EWPair=7 gives
    /// 7; a full table, or one with both seats empty, gives 0.
    /// </summary>
    public int SitoutPair { get { return HasSitout ? NSPair != 0 ? NSPair : EWPair : 0; } }

    /// <summary>
    /// Filled from outside this class. NorthSouthPair and EastWestPair expect at most one entry per
    /// direction.
    /// </summary>
    public List<(char direction, PlayerNumbers player)> PlayerNames = [];

    public static string InsertQuery() => $"Insert into [RoundData] ({AllFields()}) Values({AllParameters()})";

    /// <summary>
    /// The round filter is applied only when a table number is given. Section 2, table 3, round 4
    /// with deleteSubsequentRounds=true gives "... [Section]=2 And [Table]=3 And [Round]&gt;=4";
    /// with false it gives "[Round]=4".
    /// </summary>
    public static string DeleteQuery(int sectionId, int? tableNumber, int? startingFromRound, bool deleteSubsequentRounds)
    {
        var result = $"Delete * From RoundData Where [Section]={sectionId} ";
        if (tableNumber != null)
        {
            result += $"And [Table]={tableNumber} ";
            if (startingFromRound != null)
            {
                if (deleteSubsequentRounds)
                {
                    result += $"And [Round]>={startingFromRound} ";
                }
                else
                {
                    result += $"And [Round]={startingFromRound} ";
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each filter is added only when the one before it is present, so with no section the
    /// statement has no Where clause and targets every row.
    /// </summary>
    public static string DeleteQuery(int? sectionId = null, int? tableNumber = null, int? roundNumber = null)
    {
        var result = $"Delete from RoundData ";
        if (sectionId != null)
        {
            result += $"Where [Section]={sectionId.Value} ";
            if (tableNumber != null)
            {
                result += $"And [Table]={tableNumber.Value} ";
                if (roundNumber != null)
                {
                    result += $"And Round={roundNumber.Value}";
                }
            }
        }
        return result;
    }

    private static string AllFields() => FieldsString("[", "]");
    private static string AllParameters() => FieldsString("@", "");

    private static string FieldsString(string before = "", string after = "")
    {
        var asList = FieldNamesList().ToList();
        return string.Join(",", asList.Surround(before, after));
    }

    private static IEnumerable<string> FieldNamesList() =>
    [
       "Section",
       "Table",
       "Round",
       "NSPair",
       "EWPair",
       "LowBoard",
       "HighBoard"
    ];

    public object PersistableObject() => new {Section, Table, Round, NSPair, EWPair, LowBoard, HighBoard};

    /// <summary>
    /// Gets north and south player names as a string.
    /// </summary>
    /// <returns>Player names separated by "&amp;"</returns>
    public string NorthSouthPair()
    {
        // DefaultIfEmpty gives "" for a direction with no entry; two entries for the same
        // direction make Single throw.
        var n = PlayerNames.Where(pn => pn.direction == 'N').Select(pn => pn.player.Name).DefaultIfEmpty("").Single();
        var s = PlayerNames.Where(pn => pn.direction == 'S').Select(pn => pn.player.Name).DefaultIfEmpty("").Single();
        // The separator is added only when the first name is present, so N="Ann" with no S gives
        // "Ann & ", and no N with S="Bob" gives "Bob".
        return (string.IsNullOrEmpty(n) ? "" : n + " & ") + s;
    }

    /// <summary>
    /// Gets east and west player names as a string.
    /// </summary>
    /// <returns>Player names separated by "&amp;"</returns>
    public string EastWestPair()
    {
        var e = PlayerNames.Where(pn => pn.direction == 'E').Select(pn => pn.player.Name).DefaultIfEmpty("").Single();
        var w = PlayerNames.Where(pn => pn.direction == 'W').Select(pn => pn.player.Name).DefaultIfEmpty("").Single();
        return (string.IsNullOrEmpty(e) ? "" : e + " & ") + w;
    }

    public List<int> GetBoardNumbers()
    {
        // Without custom boards the range is inclusive: LowBoard 5 and HighBoard 8 give 5,6,7,8. A
        // HighBoard below LowBoard-1 makes the count negative, and Range then throws.
        if (string.IsNullOrEmpty(CustomBoards))
            return Enumerable.Range(LowBoard, HighBoard - LowBoard + 1).ToList();
        // Custom boards are comma separated, so "1,4,9" gives [1,4,9]; an entry that is not an
        // integer makes int.Parse throw.
        return CustomBoards.Split(',').Select(value => int.Parse(value)).ToList();
    }

    public override string ToString() => $"S{Section} T{Table} R{Round}; {NSPair}-{EWPair}: ({LowBoard}-{HighBoard})";
    public override IEnumerable<string> GetFieldsForSql(bool includeId = false) => ["[Section]", "[Table]", "Round", "NSPair", "EWPair", "LowBoard", "HighBoard"];

    /// <summary>
    /// includeId is ignored. The values follow the column order of GetFieldsForSql, and all of them
    /// are numbers, so none is quoted.
    /// </summary>
    public override string CreateValuesString(bool includeId = false)
    {
        const string separator = ",";
        var strings = new object[]
        {
            Section,
            Table,
            Round,
            NSPair,
            EWPair,
            LowBoard,
            HighBoard,
        }.ToList();
        return string.Join(separator, strings);
    }
}
