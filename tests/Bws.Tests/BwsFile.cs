using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Microsoft.Data.Sqlite;

namespace Bws.Tests;

/// <summary>A .bws made from the shipped template schema, with one session: section A, table 1, round 1 pairs 1 and 2 on boards 1-3.</summary>
public sealed class BwsFile : IDisposable
{
    public const string SessionGuid = "0123456789ABCDEF0123456789ABCDEF";
    public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"bws-{Guid.NewGuid():N}.bws");

    private BwsFile(bool make) { }

    /// <summary>A path for a .bws that the test makes itself; the file is deleted at the end.</summary>
    public static BwsFile Unmade() => new(false);

    public BwsFile() => CreateFromTemplate(Path,
            $"INSERT INTO Session (ID, Name, Date, Time, GUID, Status, ShowInApp) VALUES (1, 'Club', '2026-01-05 00:00:00', '1899-12-30 19:30:00', '{SessionGuid}', 0, 0);" +
            "INSERT INTO Section (ID, Letter, Tables, MissingPair, EWMoveBeforePlay, Session, ScoringType, Winners) VALUES (1, 'A', 1, 0, 0, 1, 1, 2);" +
            "INSERT INTO Tables ([Section], [Table], ComputerID, Status, LogOnOff, CurrentRound, CurrentBoard, UpdateFromRound, [Group]) VALUES (1, 1, 1, 0, 0, 0, 0, 0, 1);" +
            "INSERT INTO RoundData ([Section], [Table], Round, NSPair, EWPair, LowBoard, HighBoard, CustomBoards) VALUES (1, 1, 1, 1, 2, 1, 3, '');");

    private static readonly Lazy<string> Template = new(() =>
    {
        File.Delete(DapperBwsCommunicator.BwsTemplatePath);
        CreateFromTemplate(DapperBwsCommunicator.BwsTemplatePath);
        return DapperBwsCommunicator.BwsTemplatePath;
    });

    /// <summary>Makes template.bws in the working directory, where CreateEvent copies it from, once per run.</summary>
    public static void MakeTemplate() => _ = Template.Value;

    /// <summary>Makes a .bws from the shipped template schema, then runs the given inserts.</summary>
    public static void CreateFromTemplate(string path, string inserts = "") =>
        Sql(path, File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "template.bws.sql")) + inserts);

    public static object? Sql(string path, string sql)
    {
        using var connection = new SqliteConnection($"Data Source={path};Pooling=False");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteScalar();
    }

    public static DapperBwsCommunicator Open(string path) =>
        new(new Bm2ToBm3Converter(new EmptyScoreSettings()), path, new EmptyScoreSettings(), () => false, () => "");

    public void Dispose() => File.Delete(Path);
}
