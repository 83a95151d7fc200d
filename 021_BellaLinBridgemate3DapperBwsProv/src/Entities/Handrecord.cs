/*
 * Holds one board's deal for a section and builds the SQL text and parameter objects for the
 * Handrecord table. The sixteen suit properties all read and write one Suits dictionary keyed by
 * (direction, suit), so they and the dictionary share storage. There are two matched sets of
 * helpers. The Ast_ methods build Update and Insert text from one ordered name list, which
 * Ast_PersistableObject mirrors. KeyFieldNamesList, ValueFieldNamesList and FieldNamesList
 * describe the same columns as DbFieldsInformation entries, which PersistableObject mirrors. In
 * each pair the object's property names must equal the @ parameter names, because Dapper binds
 * parameters by property name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public class Handrecord
    {
        /// <remark>
        /// When board does not exist, insert should be made
        /// </remark>
        public static string Ast_UpdateQuery(int sectionId, int boardNumber) {
            // Builds "[Name]=@Name" for each of the 18 names, so Section and Board are set from
            // parameters and also filtered by the literal ids in the Where clause. For sectionId 1
            // and boardNumber 5 the text ends "Where [Section]=1 And [Board]=5 ". The parameter
            // object must therefore supply all 18 names, as Ast_PersistableObject does.
            List<string> fieldAssignments = new List<string>();
            string[] fields = Ast_FieldNamesList().ToArray();
            for (int i = 0; i < fields.Count(); i++) { fieldAssignments.Add($"[{fields[i]}]=@{fields[i]}"); }
            string fieldAssignmentsString = string.Join(", ", fieldAssignments);

            return $"Update [{TableName}] Set {fieldAssignmentsString} " +
                   $"Where [{nameof(Section)}]={sectionId} " +
                   $"And [{nameof(Board)}]={boardNumber} ";
        }

        /// <remark> When board does not exist, insert should be made </remark>
        public static string Ast_InsertQuery() {
            // Columns and parameters come from the same list in the same order, so the nth column
            // pairs with the nth parameter: "([Section],[Board],…) Values(@Section,@Board,…)".
            return $"Insert into [{TableName}] ({Ast_AllFields()}) Values({Ast_AllParameters()})";
        }

        private static string Ast_AllFields() {
            return Ast_FieldsString("[", "]");
        }

        private static string Ast_AllParameters() {
            return Ast_FieldsString("@");
        }

        /// <summary>
        /// The two callers decide the wrapping: column names get square brackets and parameter
        /// names only an "@" prefix. The pieces are joined with commas and no spaces.
        /// </summary>
        private static string Ast_FieldsString(string before = "", string after = "") {
            var list = Ast_FieldNamesList().ToList();
            return string.Join(@",", list.Surround(before, after));
        }

        /// <order>
        /// Verified: 2021-10-26
        /// </order>
        private static IEnumerable<string> Ast_FieldNamesList() {
            // Each entry is a property name taken with nameof, so renaming a property renames its
            // column and parameter too; the database columns must carry exactly these names.
            return new[] {
                nameof(Section),
                nameof(Board),
                nameof(NorthClubs),
                nameof(NorthDiamonds),
                nameof(NorthHearts),
                nameof(NorthSpades),
                nameof(EastClubs),
                nameof(EastDiamonds),
                nameof(EastHearts),
                nameof(EastSpades),
                nameof(SouthClubs),
                nameof(SouthDiamonds),
                nameof(SouthHearts),
                nameof(SouthSpades),
                nameof(WestClubs),
                nameof(WestDiamonds),
                nameof(WestHearts),
                nameof(WestSpades)
            };
        }

        /// <order>
        /// Verified: 2021-10-25
        /// </order>
        public object Ast_PersistableObject() {
            // The anonymous object's property names match Ast_FieldNamesList one for one, so it
            // supplies a value for every @ parameter in the Ast_ queries; a new field has to be
            // added in both places.
            return new { Section, Board, NorthClubs, NorthDiamonds, NorthHearts, NorthSpades, EastClubs, EastDiamonds, EastHearts, EastSpades,
                SouthClubs, SouthDiamonds, SouthHearts, SouthSpades, WestClubs, WestDiamonds, WestHearts, WestSpades };
        }

        public Handrecord() {
            // Starts empty, so reading any suit property before it is set throws
            // KeyNotFoundException; each setter adds its key.
            Suits = new Dictionary<(HandDirection, HandSuit), string>();
        }

        public int Section { get; set; }
        public int Board { get; set; }
        /// <summary>
        /// Each suit property reads and writes the Suits entry for its (direction, suit) pair, so
        /// setting NorthSpades and setting Suits[(North, Spades)] change the same value.
        /// </summary>
        public string NorthSpades { get => Suits[(HandDirection.North, HandSuit.Spades)]; set => Suits[(HandDirection.North, HandSuit.Spades)] = value; }
        public string NorthHearts { get => Suits[(HandDirection.North, HandSuit.Hearts)]; set => Suits[(HandDirection.North, HandSuit.Hearts)] = value; }
        public string NorthDiamonds { get => Suits[(HandDirection.North, HandSuit.Diamonds)]; set => Suits[(HandDirection.North, HandSuit.Diamonds)] = value; }
        public string NorthClubs { get => Suits[(HandDirection.North, HandSuit.Clubs)]; set => Suits[(HandDirection.North, HandSuit.Clubs)] = value; }
        public string SouthSpades { get => Suits[(HandDirection.South, HandSuit.Spades)]; set => Suits[(HandDirection.South, HandSuit.Spades)] = value; }
        public string SouthHearts { get => Suits[(HandDirection.South, HandSuit.Hearts)]; set => Suits[(HandDirection.South, HandSuit.Hearts)] = value; }
        public string SouthDiamonds { get => Suits[(HandDirection.South, HandSuit.Diamonds)]; set => Suits[(HandDirection.South, HandSuit.Diamonds)] = value; }
        public string SouthClubs { get => Suits[(HandDirection.South, HandSuit.Clubs)]; set => Suits[(HandDirection.South, HandSuit.Clubs)] = value; }
        public string EastSpades { get => Suits[(HandDirection.East, HandSuit.Spades)]; set => Suits[(HandDirection.East, HandSuit.Spades)] = value; }
        public string EastHearts { get => Suits[(HandDirection.East, HandSuit.Hearts)]; set => Suits[(HandDirection.East, HandSuit.Hearts)] = value; }
        public string EastDiamonds { get => Suits[(HandDirection.East, HandSuit.Diamonds)]; set => Suits[(HandDirection.East, HandSuit.Diamonds)] = value; }
        public string EastClubs { get => Suits[(HandDirection.East, HandSuit.Clubs)]; set => Suits[(HandDirection.East, HandSuit.Clubs)] = value; }
        public string WestSpades { get => Suits[(HandDirection.West, HandSuit.Spades)]; set => Suits[(HandDirection.West, HandSuit.Spades)] = value; }
        public string WestHearts { get => Suits[(HandDirection.West, HandSuit.Hearts)]; set => Suits[(HandDirection.West, HandSuit.Hearts)] = value; }
        public string WestDiamonds { get => Suits[(HandDirection.West, HandSuit.Diamonds)]; set => Suits[(HandDirection.West, HandSuit.Diamonds)] = value; }
        public string WestClubs { get => Suits[(HandDirection.West, HandSuit.Clubs)]; set => Suits[(HandDirection.West, HandSuit.Clubs)] = value; }
        /// <summary>
        /// Assigning a new dictionary replaces all sixteen suit values at once; for any key it
        /// lacks, the matching property getter throws.
        /// </summary>
        public Dictionary<(HandDirection, HandSuit), string> Suits { get; set; }
        
        /// <summary>
        /// NotSet is the default value 0; the compass values run 1 to 4.
        /// </summary>
        public enum HandDirection {
            NotSet = 0,
            North = 1,
            East = 2,
            South = 3,
            West = 4
        }
        
        public enum HandSuit {
            NotSet = 0,
            Clubs = 1,
            Diamonds = 2,
            Hearts = 3,
            Spades = 4
        }

        private static readonly ILoggingService Logger = LoggingProvider.GetClassLogger(typeof(Handrecord));

        /// <summary>
        /// Uses the same numbers as HandSuit for the four suits and adds NoTrump as 5.
        /// </summary>
        public enum HandDenomination { NotSet=0, Clubs=1, Diamonds=2, Hearts=3, Spades=4, NoTrump=5 }
        
        /// <summary>
        /// The table name is the class name, "Handrecord".
        /// </summary>
        public static string TableName => nameof(Handrecord);

        /// <summary>
        /// Board and Section identify a row; each entry uses the same text for parameter name and
        /// column name.
        /// </summary>
        public static IEnumerable<DbFieldsInformation> KeyFieldNamesList() {
            return new List<DbFieldsInformation> {
                new DbFieldsInformation(parameterName:nameof(Board), dbColumnName:nameof(Board)),
                new DbFieldsInformation(parameterName:nameof(Section), dbColumnName:nameof(Section))
            };
        }

        public static IEnumerable<DbFieldsInformation> ValueFieldNamesList() {
            return new List<DbFieldsInformation> {
                new DbFieldsInformation(parameterName:nameof(EastClubs), dbColumnName:nameof(EastClubs)),
                new DbFieldsInformation(parameterName:nameof(EastDiamonds), dbColumnName:nameof(EastDiamonds)),
                new DbFieldsInformation(parameterName:nameof(EastHearts), dbColumnName:nameof(EastHearts)),
                new DbFieldsInformation(parameterName:nameof(EastSpades), dbColumnName:nameof(EastSpades)),
                new DbFieldsInformation(parameterName:nameof(NorthClubs), dbColumnName:nameof(NorthClubs)),
                new DbFieldsInformation(parameterName:nameof(NorthDiamonds), dbColumnName:nameof(NorthDiamonds)),
                new DbFieldsInformation(parameterName:nameof(NorthHearts), dbColumnName:nameof(NorthHearts)),
                new DbFieldsInformation(parameterName:nameof(NorthSpades), dbColumnName:nameof(NorthSpades)),
                new DbFieldsInformation(parameterName:nameof(SouthClubs), dbColumnName:nameof(SouthClubs)),
                new DbFieldsInformation(parameterName:nameof(SouthDiamonds), dbColumnName:nameof(SouthDiamonds)),
                new DbFieldsInformation(parameterName:nameof(SouthHearts), dbColumnName:nameof(SouthHearts)),
                new DbFieldsInformation(parameterName:nameof(SouthSpades), dbColumnName:nameof(SouthSpades)),
                new DbFieldsInformation(parameterName:nameof(WestClubs), dbColumnName:nameof(WestClubs)),
                new DbFieldsInformation(parameterName:nameof(WestDiamonds), dbColumnName:nameof(WestDiamonds)),
                new DbFieldsInformation(parameterName:nameof(WestHearts), dbColumnName:nameof(WestHearts)),
                new DbFieldsInformation(parameterName:nameof(WestSpades), dbColumnName:nameof(WestSpades))
            };
        }

        /// <summary>
        /// Union keeps first-seen order and the two lists share no name, so the result is the 16
        /// suit fields followed by Board and Section, 18 entries, the same order PersistableObject
        /// uses.
        /// </summary>
        public static IEnumerable<DbFieldsInformation> FieldNamesList() {
            return ValueFieldNamesList().Union(KeyFieldNamesList());
        }

        /// <order>
        /// Verified: 2021-10-25
        /// </order>
        public object PersistableObject => new
            { EastClubs, EastDiamonds, EastHearts, EastSpades, NorthClubs, NorthDiamonds, NorthHearts, NorthSpades, SouthClubs, SouthDiamonds,
                SouthHearts, SouthSpades, WestClubs, WestDiamonds, WestHearts, WestSpades, Board, Section };

        /// <summary>
        /// Counts only North's four suit strings. For "AKQ", "JT9", "8765" and "432" the lengths
        /// add up to 13, so this is true. A null suit adds nothing to the concatenation, while a
        /// missing dictionary key throws.
        /// </summary>
        public bool HasCards => (NorthClubs + NorthDiamonds + NorthHearts + NorthSpades).Length == 13;

        /// <summary>
        /// The record stores Section as a number, so the caller passes the section letters for the
        /// log text; Board and the deletion flag are forwarded as they are.
        /// </summary>
        public string LogFileText(string sectionLetters, bool wasDeleted = false)
        {
            return Bridgemate3Support.HandrecordLogFileText(sectionLetters, Board, wasDeleted);
        }
    }
}
