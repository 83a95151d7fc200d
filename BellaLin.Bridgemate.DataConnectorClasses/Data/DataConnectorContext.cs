using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using Microsoft.EntityFrameworkCore;

namespace BellaLin.Bridgemate.DataConnectorClasses.Data;

/// <summary>One piece of data put by one side and kept until the other side accepts it.</summary>
public class DataItem
{
    public int Id { get; set; }
    /// <summary>True: put by a scoring program for BCS; false: sent by BCS for scoring programs.</summary>
    public bool ToBcs { get; set; }
    public DataConnectorResponseData DataType { get; set; }
    public string? SessionGuid { get; set; }
    public string? SectionLetters { get; set; }
    public string SerializedData { get; set; } = "";
    public bool Accepted { get; set; }
    public DateTime Created { get; set; }
}

/// <summary>The data connector database.</summary>
public abstract class DataConnectorContext : DbContext
{
    public static string SqliteConnectionString => $"Data Source={DataConnectorCommunicator.FullDatabasePath}";

    public DbSet<DataItem> DataItems { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<DataItem>().HasIndex(item => new { item.ToBcs, item.DataType, item.SessionGuid });
    }
}

public class SqliteDataConnectorContext : DataConnectorContext
{
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite(SqliteConnectionString);
    }
}

public static class DataConnectorStartupState
{
    /// <summary>Set once the start-up migration has run; requests are answered only after that.</summary>
    public static bool DbReady { get; set; }
}
