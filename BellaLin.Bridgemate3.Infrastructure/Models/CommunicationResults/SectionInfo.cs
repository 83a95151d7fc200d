using System.Collections.Generic;

namespace BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;

/// <summary>What a server call did to one section, for the log.</summary>
public class SectionInfo
{
    public string SectionLetters { get; set; }
    public bool HasUpdatedHandrecords { get; set; }
    public bool HasUpdatedBoardResults { get; set; }
    public int NumberOfHandrecords { get; set; }
    public int NumberOfBoardResults { get; set; }
    public List<TableInfo> Tables { get; set; } = new List<TableInfo>();
}

/// <summary>What a server call did to one table, for the log.</summary>
public class TableInfo
{
    public enum TableUpdateResult { None = 0, Success, SuccessfullyUpdated = Success, Failiure, Failed = Failiure, Added }

    public int TableNumber { get; set; }
    public int NumberOfRounds { get; set; }
    public int NumberOfBoards { get; set; }
    public List<int> UpdatedRounds { get; set; } = new List<int>();
    public List<int> DeletedRounds { get; set; } = new List<int>();
    public List<int> UpdatedBoardResults { get; set; } = new List<int>();
    public TableUpdateResult HasUpdatedRounds { get; set; }
    public TableUpdateResult HasDeletedRounds { get; set; }
    public TableUpdateResult HasSettingsUpdate { get; set; }
    public TableUpdateResult WasReset { get; set; }
    public TableUpdateResult WasDeleted { get; set; }
}
