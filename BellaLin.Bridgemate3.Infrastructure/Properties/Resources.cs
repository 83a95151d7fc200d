namespace BellaLin.Bridgemate3.Infrastructure.Properties;

/// <summary>Texts of the log lines (English).</summary>
public static class Resources
{
    public static string Logging_Board => "Board";
    public static string Logging_Section => "Section";
    public static string Logging_Table => "Table";
    public static string Logging_Round => "Round";
    public static string Logging_Pair => "Pair";
    public static string Logging_By => "By";
    public static string Logging_Lead => "Lead";
    public static string Logging_PlayerNumber => "Player number";
    public static string Logging_IsConnected => "is connected";
    public static string Logging_IsDisconnected => "is disconnected";
    public static string Logging_ScoreCleared => "score cleared";
    public static string Logging_HandrecordEntered => "hand record entered";
    public static string Logging_HandrecordCleared => "hand record cleared";
    public static string Logging_HandrecordsAdded => "{0} hand records added.";
    public static string Logging_HandrecordsModified => "{0} hand records modified.";
    public static string Logging_TableNr => " table {0}";
    public static string Logging_Startwith => "starting with";
    public static string Logging_For => "for";
    public static string Logging_Rounddata_Deleted => "Round data of section {0}{1} deleted {2} round {3}.";
    public static string Logging_UpdateFromRoundSet => "Update from round {0} set";
    public static string Logging_ForSection => " for section {0}";
    public static string Logging_ForTable => " for table {0}";
    public static string Logging_North_Short => "N";
    public static string Logging_East_Short => "E";
    public static string Logging_South_Short => "S";
    public static string Logging_West_Short => "W";
    public static string Logging_NorthSouth_Short => "NS";
    public static string Logging_EastWest_Short => "EW";
    public static string Logging_SpadesShort => "S";
    public static string Logging_Hearts_Short => "H";
    public static string Logging_Diamonds_Short => "D";
    public static string Logging_Clubs_Short => "C";
    public static string Logging_Ace_Short => "A";
    public static string Logging_King_Short => "K";
    public static string Logging_Queen_Short => "Q";
    public static string Logging_Jack_Short => "J";
    public static string Logging_Ten_Short => "10";
}
