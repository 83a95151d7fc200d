namespace BellaLin.Bridgemate3.DapperBwsProvider;

// Table and column names of the .bws schema, as BwsDatabaseUpdater and the queries use them.
internal static class EntityConstants { public const string IdField = "ID"; }
internal static class ClientFields { public const string TableName = "Clients", Computer = "Computer", ShutdownBPCNow = "ShutDownBPCNow"; }
internal static class SessionFields
{
    public const string TableName = "Session", Id = "ID", Name = "Name", Status = "Status", ShowInApp = "ShowInApp", GUID = "GUID",
        Date = "Date", Time = "Time", PairsMoveAcrossField = "PairsMoveAcrossField", EWReturnHome = "EWReturnHome";
}
internal static class SectionFields
{
    public const string TableName = "Section", Session = "Session", ScoringType = "ScoringType", Winners = "Winners",
        EWMoveBeforePlay = "EWMoveBeforePlay", OnlineEventGUID = "OnlineEventGUID", OnlineEventRoundDuration = "OnlineEventRoundDuration";
}
internal static class TablesFields { public const string TableName = "Tables", Group = "Group", OfflineMode = "OfflineMode"; }
internal static class RoundDataFields { public const string TableName = "RoundData", CustomBoards = "CustomBoards"; }
internal static class SettingsFields { public const string TableName = "Settings"; }
internal static class BM2Fields { public const string Section = "Section"; }
internal static class BM3Fields { public const string AutoShutdownbpc = "AutoShutDownBPC"; }
internal static class PlayerNameFields { public const string TableName = "PlayerNames", Name = "Name", Strid = "strID"; }
internal static class PlayerNumbersFields
{
    public const string TableName = "PlayerNumbers", Name = "Name", Round = "Round", Updated = "Updated", Processed = "Processed", Timelog = "TimeLog";
}
internal static class ReceivedDataFields
{
    public const string TableName = "ReceivedData", Processed = "Processed", Processed1 = "Processed1", Processed2 = "Processed2",
        Processed3 = "Processed3", Processed4 = "Processed4", SuspiciousContract = "SuspiciousContract";
}
internal static class HandEvaluationFields
{
    public const string TableName = "HandEvaluation", Section = "Section", Board = "Board", OptimumTricks = "OptimumTricks",
        NorthSpades = "NorthSpades", NorthHearts = "NorthHearts", NorthDiamonds = "NorthDiamonds", NorthClubs = "NorthClubs", NorthNoTrump = "NorthNoTrump",
        EastSpades = "EastSpades", EastHearts = "EastHearts", EastDiamonds = "EastDiamonds", EastClubs = "EastClubs", EastNoTrump = "EastNoTrump",
        SouthSpades = "SouthSpades", SouthHearts = "SouthHearts", SouthDiamonds = "SouthDiamonds", SouthClubs = "SouthClubs", SouthNoTrump = "SouthNoTrump",
        WestSpades = "WestSpades", WestHearts = "WestHearts", WestDiamonds = "WestDiamonds", WestClubs = "WestClubs", WestNoTrump = "WestNoTrump",
        NorthHCP = "NorthHCP", EastHCP = "EastHCP", SouthHCP = "SouthHCP", WestHCP = "WestHCP";
}

// Names used when reading and writing participations (PlayerNumbers) and player names.
internal static class SQLQueries
{
    internal static class PlayerNumbers { public const string TableName = PlayerNumbersFields.TableName; }
    internal static class PlayerNames { public const string TableName = PlayerNameFields.TableName; }
}
internal static class SQLClauses
{
    internal static class Participations { public const string Section = "Section", Table = "Table", Round = "Round", Direction = "Direction"; }
    internal static class PlayerNames { public const string Name = PlayerNameFields.Name; }
}
