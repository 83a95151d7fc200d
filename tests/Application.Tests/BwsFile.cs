using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Microsoft.Data.Sqlite;

namespace Application.Tests;

/// <summary>A .bws made from the shipped template schema, with one session: section A, table 1, round 1 pairs 1 and 2 on boards 1-3.</summary>
public sealed class BwsFile : IDisposable
{
    public const string SessionGuid = "0123456789ABCDEF0123456789ABCDEF";
    public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"bws-{Guid.NewGuid():N}.bws");

    public BwsFile(string inserts = "")
    {
        using var connection = new SqliteConnection($"Data Source={Path};Pooling=False");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "template.bws.sql")) +
            $"INSERT INTO Session (ID, Name, Date, Time, GUID, Status, ShowInApp) VALUES (1, 'Club', '2026-01-05 00:00:00', '1899-12-30 19:30:00', '{SessionGuid}', 0, 0);" +
            "INSERT INTO Section (ID, Letter, Tables, MissingPair, EWMoveBeforePlay, Session, ScoringType, Winners) VALUES (1, 'A', 1, 0, 0, 1, 1, 2);" +
            "INSERT INTO Tables ([Section], [Table], ComputerID, Status, LogOnOff, CurrentRound, CurrentBoard, UpdateFromRound, [Group]) VALUES (1, 1, 1, 0, 0, 0, 0, 0, 1);" +
            "INSERT INTO RoundData ([Section], [Table], Round, NSPair, EWPair, LowBoard, HighBoard, CustomBoards) VALUES (1, 1, 1, 1, 2, 1, 3, '');" + inserts;
        command.ExecuteNonQuery();
        Bws = new(new Bm2ToBm3Converter(new EmptyScoreSettings()), Path, new EmptyScoreSettings(), () => false, () => "");
    }

    public DapperBwsCommunicator Bws { get; }

    public void Dispose() => File.Delete(Path);
}
