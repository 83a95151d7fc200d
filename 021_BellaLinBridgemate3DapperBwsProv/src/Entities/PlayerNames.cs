/*
 * Represents one row of the PlayerNames table, holding a player's string id, numeric id and name,
 * and builds the SQL used to read and write it. The Ast_ queries take their columns and @
 * parameters from one three-name list that Ast_PersistableObject mirrors. The DbFieldsInformation
 * lists treat strID as the only key and pair with PersistableObject. Select and Update filters are
 * written as literal text with single quotes doubled, while the Set values are bound as
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public class PlayerNames
    {
        public static string Ast_InsertQuery() {
            return $"Insert into [{TableName}] ({Ast_AllFields()}) Values({Ast_AllParameters()})";
        }

        private string _name;

        /// <summary>
        /// Sets ID, strID and Name from parameters and matches the row on the literal player number
        /// with its quotes doubled: "A'1" becomes strID='A''1', and a null number gives strID=''.
        /// </summary>
        public static string Ast_UpdateQuery(string playerNumber) {
            List<string> fieldAssignments = new List<string>();
            string[] fields = Ast_FieldNamesList().ToArray();
            for (int i = 0; i < fields.Count(); i++) { fieldAssignments.Add($"[{fields[i]}]=@{fields[i]}"); }
            string fieldAssignmentsString = string.Join(", ", fieldAssignments);

            return $"Update [{TableName}] Set {fieldAssignmentsString} " +
                   $"Where {nameof(strID)}='{playerNumber?.Replace("'", "''")}'";
        }
        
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
        /// Verified: 2021-10-24
        /// </order>
        private static IEnumerable<string> Ast_FieldNamesList() {
            return new[] { 
                nameof(ID), 
                nameof(strID), 
                nameof(Name) 
                };
        }

        /// <order>
        /// Verified: 2021-10-24
        /// </order>
        public object Ast_PersistableObject() {
            return new { ID, strID, Name };
        }

        public PlayerNames() { }

        /// <summary>
        /// ID is filled only when the text passes IsNumber; otherwise it stays 0.
        /// </summary>
        public PlayerNames(string stringId) : this() {
            strID = stringId;
            if (stringId.IsNumber()) {
                ID = stringId.ToInteger();
            }
        }

        public int ID { get; set; }

        /// <summary>
        /// Null becomes empty text on both read and write, and stored values are trimmed, so " Ann
        /// " is kept as "Ann".
        /// </summary>
        public string Name {
            get => _name ?? "";
            set => _name = (value ?? "").Trim();
        }

        public string strID { get; set; }

        /// <summary>
        /// Prefers strID. When strID is null or empty, the numeric ID is used instead, so ID 42
        /// gives "42".
        /// </summary>
        public string StringId
        {
            get
            {
                if (!string.IsNullOrEmpty(strID))
                {
                    return strID;
                }
                return ID.ToString();
            }
        }

        internal static string TableName => nameof(Entities.PlayerNames);

        private static string ClassName() {
            return nameof(Entities.PlayerNames);
        }

        /// <summary>
        /// The filter is appended directly, so the caller's select text must end where a Where
        /// clause can follow.
        /// </summary>
        public static string SelectPlayerNameQuery(string selectAllQuery, long? lngId = null, string strId = null) {
            return selectAllQuery + IdFilter(lngId, strId);
        }

        private static string IdFilter(long? lngId = null, string strId = null) {
            if (lngId == null && strId == null) { throw new ArgumentException("One of the paramateres must be non-empty"); }
            // The numeric id wins when both ids are given. With only strId, its quotes are doubled
            // inside the literal.
            if (lngId != null) {
                return $" Where {nameof(ID)} = {lngId.ToString()} ";
            }
            return $" Where {nameof(strID)} = '{strId.Replace("'", "''")}' ";
        }
        
        public static IEnumerable<DbFieldsInformation> FieldNamesList() {
            return ValueFieldNamesList().Union(KeyFieldNamesList());
        }

        /// <summary>
        /// strID alone identifies a row here; ID is handled as an ordinary value column.
        /// </summary>
        public static IEnumerable<DbFieldsInformation> KeyFieldNamesList() {
            return new List<DbFieldsInformation> {
                new DbFieldsInformation(parameterName:nameof(strID), dbColumnName:nameof(strID))
            };
        }

        public static IEnumerable<DbFieldsInformation> ValueFieldNamesList() {
            return new List<DbFieldsInformation> {
                new DbFieldsInformation(parameterName:nameof(ID), dbColumnName:nameof(ID)),
                new DbFieldsInformation(parameterName:nameof(Name), dbColumnName:nameof(Name))
            };
        }

        /// <order>
        /// Verified: 2021-10-24
        /// </order>
        public object PersistableObject => new { ID, Name, strID };
    }
}
