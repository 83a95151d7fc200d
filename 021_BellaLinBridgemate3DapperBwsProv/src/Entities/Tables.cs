/*
 * Models one row of the Bridgemate Tables table and decodes its UpdateFromRound code. It builds
 * the SQL text to insert and delete rows and keeps the per-round seatings for the table.
 * InsertQuery writes only Section, Table and Group as @ parameters, which PersistableObject fills.
 * GetFieldsForSql and CreateValuesString give nine columns, with the values written as literal
 * numbers. Writing UpdateFromRound sets KeepBridgematesAlive and stores a decoded value, which the
 * request properties then test.
 */
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    public class Tables : BwsEntity
    {
        internal const string TableName = nameof(Tables), ConstTables = TableName, SectionFieldName = "Section", TableFieldName = "Table",
            TableNumberFieldName = TableFieldName, UpdateFromRoundFieldName = "UpdateFromRound", ConstUpdateFromRound = UpdateFromRoundFieldName,
            OfflineModeFieldName = "OfflineMode", LogOnOffFieldName = "LogOnOff";
        public const int VariableUpdate = -1;
        public const int NoUpdates = 0;
        /// <summary>
        /// Offset added to a round number to ask for keep-alive; the UpdateFromRound setter strips
        /// it off again.
        /// </summary>
        public const int WaitForNewRoundInfo = 256;
        public const int StopWaitingForNewRoundInfo = WaitForNewRoundInfo * -1;
        public const int DeleteTable = 999;
        public const int ResetBridgemate = 998;
        public const int UpdateSettingsOnBridgemate = 997;
        public const int HandrecordUpdate = 996;
        public const int SpecialProcedure = 990;
        
        public const int Status_UploadedToServers = 1;
        public const int Status_NotUploadedToServers = 0;

        public const int Logon_LogOff = 2;
        public const int Logon_LogOn = 1;
   
        public static string InsertQuery()
        {
            // Columns and parameters both come from FieldNamesList, so they match position by
            // position.
            return $"Insert into [{nameof(Tables)}] ({AllFields()}) Values({AllParameters()})";
        }

        public static string DeleteQuery(int sectionId, int? tableNumber = null)
        {
            // The numbers go straight into the text. With sectionId 2 and tableNumber 5 this gives
            // "Delete * From [Tables] Where [Section]=2 And [Table]=5 ". A null tableNumber
            // deletes every table of the section.
            var result = $"Delete * From [{nameof(Tables)}] " +
                         $"Where [{nameof(Section)}]={sectionId} ";
            if (tableNumber != null)
            {
                result += $"And [{nameof(Table)}]={tableNumber.Value} ";
            }

            return result;
        }

        private static string AllFields()
        {
            return FieldsString("[", "]");
        }

        private static string AllParameters()
        {
            return FieldsString("@", "");
        }

        private static string FieldsString(string before = "", string after = "")
        {
            var fieldNames = FieldNamesList().ToList();
            return string.Join(",", fieldNames.Surround(before, after));
        }

        private static IEnumerable<string> FieldNamesList()
        {
            return [
                nameof(Section), 
                nameof(Table), 
                nameof(Group)
            ];
        }

        public object PersistableObject()
        {
            return new { Section, Table, Group };
        }

        /// <summary>
        /// The one flag value a request stands for. UpdateFromRound and DeleteMovements stand for
        /// ranges of values (see ResetUpdateRequests) and throw here, as does any request not listed.
        /// </summary>
        public static int ToTableUpdateFromdRound(UpdateRequest updateRequest)
        {
            switch (updateRequest)
            {
                case UpdateRequest.None:
                    return NoUpdates;
                case UpdateRequest.KeepAlive:
                    // KeepAlive maps to -256, the value KeepAliveUpdateRequested looks for.
                    return StopWaitingForNewRoundInfo;
                case UpdateRequest.DeleteTable:
                    return DeleteTable;
                case UpdateRequest.ResetBridgemate:
                    return ResetBridgemate;
                case UpdateRequest.UpdateSettingsOnBridgemate:
                    return UpdateSettingsOnBridgemate;
                case UpdateRequest.HandrecordUpdate:
                    return HandrecordUpdate;
            }

            throw new ArgumentOutOfRangeException("updateRequest");
        }

        public Tables()
        {
            // Starts empty, so AddSeating can add without a null check.
            Seatings = new List<RoundData>();
        }

        public Section Parent { get; set; }
        public int Section { get; set; }
        public int Table { get; set; }
        public int ComputerId { get; set; }
        public int Status { get; set; }
        public int LogOnOff { get; set; }
        public int CurrentRound { get; set; }
        public int CurrentBoard { get; set; }

        /// <summary>
        /// Holds the decoded value, with the 256 offset removed.
        /// </summary>
        private int _updateFromRound;

        public int UpdateFromRound
        {
            get => _updateFromRound;
            set
            {
                // Values from 256 to 989 mean keep-alive plus a round. For example, 259 sets
                // KeepBridgematesAlive and stores 3, so reading back gives 3. Codes 990 and up,
                // zero and negatives are stored unchanged, with keep-alive cleared.
                if (value >= WaitForNewRoundInfo && value < SpecialProcedure)
                {
                    KeepBridgematesAlive = true;
                    _updateFromRound = value - WaitForNewRoundInfo;
                }
                else
                {
                    KeepBridgematesAlive = false;
                    _updateFromRound = value;
                }
            }
        }

        /// <summary>
        /// 999 is above the keep-alive range, so it is stored as it is and this compare can match.
        /// </summary>
        public bool DeletionRequested => UpdateFromRound == DeleteTable;
        public bool SettingsUpdateRequested => UpdateFromRound == UpdateSettingsOnBridgemate;
        public bool ResetRequested => UpdateFromRound == ResetBridgemate;

        public bool KeepAliveUpdateRequested =>
            UpdateFromRound == StopWaitingForNewRoundInfo;

        /// <summary>
        /// Includes -1 (VariableUpdate): the movement is deleted from round 1 on.
        /// </summary>
        public bool MovementDeletionRequested => UpdateFromRound < 0 && !KeepAliveUpdateRequested;
        public bool KeepBridgematesAlive { get; private set; }
        /// <summary>
        /// HandrecordUpdate (996) and KeepBridgematesAlive are not counted here.
        /// </summary>
        public bool HasSpecialUpdate => 
            DeletionRequested ||
            SettingsUpdateRequested || 
            ResetRequested || 
            MovementDeletionRequested ||
            KeepAliveUpdateRequested;
        
        public int Group { get; set; }

        public bool OfflineMode { get; set; }
        public List<RoundData> Seatings { get; set; }

        public RoundData AddSeating(int roundNumber, int ns, int ew, int lowBoard, int highBoard)
        {
            // Copies this table's current Section and Table into the seating, so set them before
            // calling. Later changes are not carried over.
            var result = new RoundData()
            {
                Section = Section,
                Table = Table,
                Round = roundNumber,
                NSPair = ns,
                EWPair = ew,
                LowBoard = lowBoard,
                HighBoard = highBoard
            };
            this.Seatings.Add(result);
            return result;
        }

        public override IEnumerable<string> GetFieldsForSql(bool includeId = false)
        {
            // includeId is ignored. The order must match CreateValuesString.
            return
            [
                $"[{nameof(Section)}]",
                $"[{nameof(Table)}]",
                $"{nameof(ComputerId)}",
                $"{nameof(Status)}",
                $"{nameof(LogOnOff)}",
                $"{nameof(CurrentRound)}",
                $"{nameof(CurrentBoard)}",
                $"{nameof(UpdateFromRound)}",
                $"[{nameof(Group)}]",
            ];
        }

        public override string CreateValuesString(bool includeId = false)
        {
            var separator = ",";
            // Numbers joined in the same order as GetFieldsForSql. UpdateFromRound is the decoded
            // value, so a stored 259 is written as 3.
            return string.Join(separator, [
                this.Section, 
                this.Table,
                this.ComputerId,
                this.Status,
                this.LogOnOff,
                this.CurrentRound, 
                this.CurrentBoard, 
                this.UpdateFromRound,
                this.Group,
            ]);
        }

        public override string ToString()
        {
            var updateFromRound = $"(UpdateFromRound {UpdateFromRound})";
            // The suffix is shown only for a positive value: section 2, table 5, round 3 gives
            // "2-5 (UpdateFromRound 3)". Zero or a negative value leaves "2-5 " with a trailing
            // space.
            return $"{this.Section}-{this.Table} {(UpdateFromRound > 0 ? updateFromRound : string.Empty)}";
        }
    }
}
