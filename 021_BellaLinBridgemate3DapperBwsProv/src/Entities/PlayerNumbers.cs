/*
 * Models one seat assignment in the PlayerNumbers table, keyed by section, table, compass
 * direction and round, and builds the SQL text that reads, writes and resets those rows.
 * PlayerDirectionText supplies the single-letter directions that the constructor validates and
 * that Opposite and PlayerSeating interpret. The Ast_ Update and Insert text draws its columns and
 * @ parameters from one name list that Ast_PersistableObject mirrors, while the
 * DbFieldsInformation lists pair with PersistableObject. The other queries embed ids, directions
 * and numbers as literals with single quotes doubled. They set the Updated and Processed columns
 * from caller flags that name which side made the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    /// <summary>
    /// Groups the four directions into two pairs. NotSetOrDefault is the value 0 and covers any
    /// other direction character.
    /// </summary>
    public enum PlayerSeating
    {
        NotSetOrDefault,
        NorthOrEast,
        SouthOrWest,
    }

    public static class PlayerDirectionText
    {
        public const char North = 'N';
        public const char East = 'E';
        public const char South = 'S';
        public const char West = 'W';

        /// <summary>
        /// A new set is built on every read, so a caller that changes the returned set affects
        /// nobody else.
        /// </summary>
        public static HashSet<char> AllDirections => new HashSet<char> { PlayerDirectionText.North, PlayerDirectionText.East, PlayerDirectionText.South, PlayerDirectionText.West };

        /// <summary>
        /// Maps N to S and E to W and back; any other character throws ArgumentOutOfRangeException,
        /// with the character itself as the parameter name.
        /// </summary>
        public static char Opposite(char direction)
        {
            switch (direction)
            {
                case PlayerDirectionText.North:
                    {
                        return PlayerDirectionText.South;
                    }
                case PlayerDirectionText.South:
                    {
                        return PlayerDirectionText.North;
                    }
                case PlayerDirectionText.East:
                    {
                        return PlayerDirectionText.West;
                    }
                case PlayerDirectionText.West:
                    {
                        return PlayerDirectionText.East;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException($"{direction}");
                    }
            }
        }
    }

    /// <summary>
    /// Equality and hashing use only Section, Table and Direction. Rows for different rounds of one
    /// seat therefore compare equal, and a HashSet keeps only one of them.
    /// </summary>
    public class PlayerNumbers : IEquatable<PlayerNumbers>
    {
        private string _number;
        public const string ClearedSeatValue = " ";
        /// <remark> When player does not exist, insert should be made </remark>
        public static string Ast_UpdateQuery(int sectionId, int tableNumber, char direction) {
            // Sets all eight Ast_ fields from @ parameters and filters on Section, Table and the
            // quoted direction. Round is written rather than filtered, so every round row of that
            // seat receives the values. For 1, 3 and 'N' the filter is "Where [Section]=1 And
            // [Table]=3 And Direction='N'".
            List<string> fieldAssignments = new List<string>();
            string[] fields = Ast_FieldNamesList().ToArray();
            for (int i = 0; i < fields.Count(); i++) { fieldAssignments.Add($"[{fields[i]}]=@{fields[i]}"); }
            string fieldAssignmentsString = string.Join(", ", fieldAssignments);

            return $"Update [{TableName}] Set {fieldAssignmentsString} " +
                   $"Where [{nameof(Section)}]={sectionId} " +
                   $"And [{nameof(Table)}]={tableNumber} " +
                   $"And {nameof(Direction)}='{direction}'";
        }

        /// <remark> When player does not exist, insert should be made </remark>
        public static string Ast_InsertQuery() {
            // Columns and @ parameters come from the same list, so they pair by position; TimeLog
            // is not among them.
            return $"Insert into [{TableName}] ({Ast_AllFields()}) Values({Ast_AllParameters()})";
        }

        internal static string TableName => nameof(Entities.PlayerNumbers);
        /// <summary>
        /// Every constant is the nameof of a property, so column and property constants hold the
        /// same text: Ast_Section_ColumnName and PropertyName_Section are both "Section".
        /// </summary>
        internal const string Ast_TableName = nameof(PlayerNumbers), Ast_Section_ColumnName = nameof(Section), Ast_Table_ColumnName = nameof(Table),
            Ast_Round_ColumnName = nameof(Round), Ast_Direction_ColumnName = nameof(Direction), Ast_ProcessedColumnName = nameof(Processed),
            Ast_UpdatedColumnName = nameof(Updated), PropertyName_Section = nameof(Section), PropertyName_Table = nameof(Table),
            PropertyName_Direction = nameof(Direction), PropertyName_Round = nameof(Round), PropertyName_Name = nameof(Name), PropertyName_Updated = nameof(Updated);

        private static string Ast_AllFields() {
            return Ast_FieldsString("[", "]");
        }

        private static string Ast_AllParameters() {
            return Ast_FieldsString("@");
        }

        private static string Ast_FieldsString(string before = "", string after = "") {
            var list = Ast_FieldNamesList().ToList();
            return string.Join(@",", list.Surround(before, after));
        }

        /// <order>
        /// Verified: 2021-10-25
        /// </order>
        private static IEnumerable<string> Ast_FieldNamesList() {
            return new[] {
                nameof(Section),
                nameof(Table),
                nameof(Direction),
                nameof(Round),
                nameof(Number),
                nameof(Name),
                nameof(Updated),
                nameof(Processed)
            };
        }

        /// <order>
        /// Verified: 2021-10-24
        /// </order>
        public object Ast_PersistableObject() {
            return new { Section, Table, Direction, Round, Number, Name, Updated, Processed };
        }
        
        public static string ResetUpdateFlagQuery(IEnumerable<string> playerNumbers) {
            // Quotes each number and doubles any quotes inside it, so "1001" and "O'Hara" become
            // '1001','O''Hara', and a null becomes ''. Turning the result into a list lets Join
            // and Any read it without enumerating the caller's sequence again.
            playerNumbers = playerNumbers.Select((pn) => $"'{pn?.Replace("'", "''")}'").ToList();
            var playerNumbersString = string.Join(",", playerNumbers);
            // https://stackoverflow.com/questions/2548153/when-to-use-single-quote-double-quote-or-backticks
            string q = $"Update PlayerNumbers ";
            q += $"Set Updated=False ";
            // With no numbers the Where clause is left out, and the statement clears Updated on
            // every row of the table.
            if (playerNumbers.Any()) { q += $"Where Number In ({playerNumbersString}) "; }
            return q;
        }

        /// <param name="playerSeatings">Non-empty</param>
        /// <remark>Unittest: Single seating, two seatings for the same player and two seatings for different players</remark>
        public static string ResetUpdateFlagQuery(IEnumerable<(int table, char direction)> playerSeatings) {            
            // Each seating becomes "([Table]=3 And Direction='N')", and the parts are joined with
            // Or; Section and Round are not filtered. An empty input leaves "Where " with nothing
            // after it, which is why the input must not be empty.
            List<string> parts = new();
            foreach (var (table, direction) in playerSeatings)
            {
                parts.Add($"([{nameof(Table)}]={table} And {nameof(Direction)}='{direction}')");
            }

            string wheres = string.Join(" Or ", parts);

            // https://stackoverflow.com/questions/2548153/when-to-use-single-quote-double-quote-or-backticks
            string q = $"Update PlayerNumbers " +
                       $"Set Updated=False " +
                       $"Where " + wheres;
            return q;
        }

        public static string SelectPlayerNumberQuery(int sectionId, int tableNumber, char direction, int? roundNumber = null) {
            string selectPlayerNumberQuery = $"Select * From {TableName} " +
                                             $"Where [{nameof(Section)}]={sectionId} " +
                                             $"And {nameof(Table)}={tableNumber} " +
                                             $"And {nameof(Direction)}='{direction}' ";
            // Without a round the query returns the seat's rows for every round.
            if (roundNumber != null) {
                selectPlayerNumberQuery += $"And {nameof(Round)}={roundNumber}";
            }
            
            return selectPlayerNumberQuery;
        }

        /// <summary>
        /// Matches the number across all sections; a null number is searched as the empty string.
        /// </summary>
        public static string SelectPlayerNumberQuery(string playerNumber) {
            string selectPlayerNumberQuery = $"Select * From {TableName} " +
                                             $"Where [{nameof(Number)}]='{(playerNumber ?? "").Replace("'", "''")}'";
            return selectPlayerNumberQuery;
        }

        /// <example> Where Section=1 And Number='1001' Order By Round </example>
        public static string SelectPlayerNumberQuery(int sectionId, string playerNumber)
        {
            string selectPlayerNumberQuery = $"Select * From {TableName} " +
                                             $"Where [{nameof(Section)}]={sectionId} " +
                                             $"And [{nameof(Number)}]='{(playerNumber ?? "").Replace("'", "''")}' " +
                                             $"Order By [{nameof(Round)}]";
            return selectPlayerNumberQuery;
        }

        /// <summary>
        /// Writes Number, Name and Round as literals and matches the seat by Section, Table and
        /// Direction only. Updated takes isUpdatedByScoringProgram and Processed takes the negation
        /// of isUpdatedByServer, printed as True or False. The defaults therefore give Updated=True
        /// and Processed=False. A null playerNumber is written as ''.
        /// </summary>
        public static string UpdatePlayerNumberQuery(int sectionId, int tableNumber, char direction, int roundNumber, 
                                                     string playerNumber = null, 
                                                     string name = null, 
                                                     /** <remark>Should only be false in the scenario 'NotUploaded': When
                                                                 - the row has been updated by
                                                                 - and the scoring program updated the row is not included in the next sync</remark> */
                                                     bool isUpdatedByScoringProgram = true,
                                                     /** <remark>Should only be true in the scenario 'NotUploaded'</remark> */
                                                     bool isUpdatedByServer = true
            ) {
            return $"Update {TableName} " +
                   $"Set [{nameof(Number)}]='{playerNumber?.Replace("'", "''")}', {nameof(Name)}='{name.EscapeSingleQuotes()}', {nameof(Round)}={roundNumber}, {nameof(Updated)}={isUpdatedByScoringProgram}, {nameof(Processed)}={!isUpdatedByServer} " +
                   $"Where [{nameof(Section)}]={sectionId} " +
                   $"And {nameof(Table)}={tableNumber} " +
                   $"And {nameof(Direction)}='{direction}' ";
        }

        /// <summary>
        /// Starts empty, so Name does not read null even after the parameterless constructor.
        /// </summary>
        private string _name = "";

        /// <remark> Make changes above if you change string formats </remark>
        public PlayerNumbers() { }

        /// <param name="round">Use round 0 for the hand in progress</param>
        public PlayerNumbers(int sectionId, int tableNumber, char direction, int round = 0)
        {
            // Rejects any direction other than N, E, S or W before any field is set; Name and the
            // number then start empty.
            if (!PlayerDirectionText.AllDirections.Contains(direction)) { throw new ArgumentOutOfRangeException(nameof(direction)); }
            Section = sectionId;
            Table = tableNumber;
            Direction = direction;
            Round = round;
            Name = "";
            _number = "";
        }

        // Not exposed to save space. Mapping filters make this work properly
        /// <param name="value">Can be empty, the result is empty. Can be null, the result is empty</param>
        protected string Number {
            get => _number;
            set {
                // Blank input and any value starting with '*' are stored as empty: "*12" becomes
                // "", while "1001" is kept unchanged.
                if (value.IsNullOrWhiteSpace()) { _number = ""; return; }
                if (value.StartsWith("*")) { _number = ""; return; }
                _number = value;
            }
        }

        /// <remark> deprecated, should probably use GeneratedNumber string for section, side and table and round </remark>
        public string GeneratedNumber => ParticipationModel.GeneratedNumber(SectionModelMapping.ConvertToSectionLetters(Section), Table, Round== 0? 1: Round, 
            Bm2ToBm3Converter.ConvertToDirection(Direction));

        
            /// <summary>Gets the number as stored in the BWS database.</summary>
        /// <returns>A number with no spaces and no asterisks.</returns>
        public string GetRecordPlayerNumber() {
            // Returns the value the Number setter stored, so it is empty rather than null or
            // starred.
            return Number;
        }
        
        /// <summary>
        /// Sets the player number.
        /// </summary>
        /// <param name="newValue">Null is stored as empty.</param>
        public void SetNumber(string newValue) {
            // Null is replaced before the setter runs; the setter then applies its blank and '*'
            // rules.
            Number = newValue ?? "";
        }
        
        /// <param name="fullName">Can be empty, the result is empty. Can be null, the result is empty.</param>
        public void SetName(string fullName) {
            Name = fullName;
        }

        public string NumberId {
            get {
                // A stored number wins; when there is none, the seat-based GeneratedNumber is
                // used, which treats round 0 as round 1.
                if (!string.IsNullOrWhiteSpace(Number)) { return Number; }
                return GeneratedNumber;
            }
        }

        /// <summary>Is the NumberId generated?</summary>
        public bool HasGeneratedNumberId => PlayerNumberRules.IsSeatGenerated(NumberId);

        [Key]
        public int Section { get; set; }
        [Key]
        public int Table { get; set; }
        [Key]
        public char Direction { get; set; }
        // Used internally in the server and when communicating with scoring program
        public string Name { get => _name;
            // Blank text becomes empty; any other text is kept exactly as given, without trimming.
            set => _name = value.IsNullOrWhiteSpace()? "": value;
        }
        [Key]
        public int Round { get; set; }
        // Not always set, use properties in property table rather than in here
        public bool Processed { get; set; }
        // Not always set
        public bool Updated { get; set; }
        // Not always set
        public DateTime TimeLog { get; set; }

        /// <remark> hardcoded compass directions </remark>
        public PlayerSeating PlayerSeating
        {
            get
            {
                // 'N' or 'E' gives NorthOrEast and 'S' or 'W' gives SouthOrWest. Anything else,
                // such as the '\0' left by the parameterless constructor, gives NotSetOrDefault.
                if (Direction == PlayerDirectionText.North || Direction == PlayerDirectionText.East)
                {
                    return PlayerSeating.NorthOrEast;
                }

                if (Direction == PlayerDirectionText.South || Direction == PlayerDirectionText.West)
                {
                    return PlayerSeating.SouthOrWest;
                }

                return PlayerSeating.NotSetOrDefault;
            }
        }

        public override string ToString()
        {
            // For section 1, table 3, direction N and name Ann this gives "(S1 T3 DN 'Ann')".
            return $"(S{Section} T{Table} D{Direction} '{Name}')";
        }

        private static string LocationFilter(int sectionId, int tableNumber, char direction, int roundNumber) {
            // Unlike the Update text above, this filter includes Round, so it targets a single
            // row.
            return $" Where [{nameof(Section)}]={sectionId} And {nameof(Table)}= {tableNumber} And {nameof(Direction)} =  '{direction}' And {nameof(Round)} = {roundNumber}";
        }

        /// <summary>
        /// Joins the five value fields and the four keys into nine entries, in the same order as
        /// PersistableObject; this includes TimeLog, which the Ast_ list lacks.
        /// </summary>
        public static IEnumerable<DbFieldsInformation> FieldNamesList() {
            return ValueFieldNamesList().Union(KeyFieldNamesList());
        }

        /// <order>
        /// Verified: 2021-10-24
        /// </order>
        public static IEnumerable<DbFieldsInformation> KeyFieldNamesList() {
            return new List<DbFieldsInformation> {
                new DbFieldsInformation(parameterName:nameof(Direction), dbColumnName:nameof(Direction)),
                new DbFieldsInformation(parameterName:nameof(Round), dbColumnName:nameof(Round)),
                new DbFieldsInformation(parameterName:nameof(Section), dbColumnName:nameof(Section)),
                new DbFieldsInformation(parameterName:nameof(Table), dbColumnName:nameof(Table))
            };
        }

        /// <remark> Alphabetized </remark>
        public static IEnumerable<DbFieldsInformation> ValueFieldNamesList() {
            return new List<DbFieldsInformation>
            {
                new DbFieldsInformation(parameterName:nameof(Name), dbColumnName:nameof(Name)),
                new DbFieldsInformation(parameterName:nameof(Number), dbColumnName:nameof(Number)),
                new DbFieldsInformation(parameterName:nameof(Processed), dbColumnName:nameof(Processed)),
                new DbFieldsInformation(parameterName:nameof(TimeLog), dbColumnName:nameof(TimeLog)),
                new DbFieldsInformation(parameterName:nameof(Updated), dbColumnName:nameof(Updated))
            };
        }

        private static string ClassName() {
            return nameof(Entities.PlayerNumbers);
        }

        /// <order>
        /// Verified: 2021-10-24
        /// </order>
        public object PersistableObject => new {
            Name = Name.EscapeSingleQuotes(),
            Number, Processed, TimeLog, Updated, Direction, Round, Section, Table
        };

        /// <summary>
        /// Not used in mapping so values are preserved.
        /// </summary>
        public void SetDateAndTime()
        {
            // Drops the sub-second part of the local clock, so 14:05:07.823 becomes 14:05:07.
            var now = DateTime.Now;
            TimeLog = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }

        /// <param name="updatedByServer">Whether the database is source of updated values rather than scoring server</param>
        public string UpdateQuery(bool updatedByServer)
        {
            // updatedByServer true writes Updated=False and Processed=False; false writes
            // Updated=True and Processed=True.
            return UpdatePlayerNumberQuery(Section, Table, Direction, Round,
                Number, Name,
                isUpdatedByScoringProgram: !updatedByServer,
                isUpdatedByServer: updatedByServer);
        }

        #region Equality
        public bool Equals(PlayerNumbers other)
        {
            // Round, Name and Number are not compared.
            if (other is null) { return false; }
            return Section == other.Section && Table == other.Table && Direction == other.Direction;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PlayerNumbers);
        }

        public override int GetHashCode()
        {
            // Direction adds its character code: section 1, table 3 and 'N' (78) give 10000 + 30 +
            // 78 = 10108. Equal objects share these three fields, so they hash alike.
            return Section * 10000 + Table * 10 + Direction;
        }
        #endregion Equality
    }
}
