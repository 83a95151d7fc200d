using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EfSqLite.Tests;

/// <summary>An event database of its own in a temporary folder, with one event of section A: two tables, one round, boards 1 and 2, the deal of board 2.</summary>
public sealed class EventDatabase : IDisposable
{
    public const string EventGuid = "E1";
    public const string SessionGuid = "S1";
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "efsqlite-" + Guid.NewGuid().ToString("N"));

    public EventDatabase()
    {
        // the event-queue log of 015 that a new event starts lives under the local application data folder
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
        BcsSqLiteDataContext.FullDbatabasePath = Path.Combine(Folder, BcsSqLiteDataContext.DatabaseFileName);
        BcsSqLiteDataContext.UpdateDatabase();
    }

    public static EntityFrameworkSqLiteBwsDataProvider Provider(string eventGuid = EventGuid) => new(eventGuid, () => false, () => string.Empty);

    public static SessionDTO Session(string sessionGuid = SessionGuid, string name = "Monday") => new()
    {
        EventGuid = EventGuid, SessionGuid = sessionGuid, Name = name, Year = 2026, Month = 12, Day = 14, Hour = 19, Minute = 30,
        ScoringGroups =
        [
            new ScoringGroupDTO
            {
                SessionGuid = sessionGuid, ScoringGroupNumber = 1, ScoringMethod = 10,
                Sections =
                [
                    new SectionDTO
                    {
                        SessionGuid = sessionGuid, ScoringGroupNumber = 1, Letters = "A", Winners = 2,
                        Tables =
                        [
                            new TableDTO { TableNumber = 1, Rounds = [new RoundDTO { RoundNumber = 1, PairNS = 1, PairEW = 2, LowBoardNumber = 1, HighBoardNumber = 2 }] },
                            new TableDTO { TableNumber = 2, Rounds = [new RoundDTO { RoundNumber = 1, PairNS = 3, PairEW = 4, LowBoardNumber = 1, HighBoardNumber = 2 }] }
                        ]
                    }
                ]
            }
        ]
    };

    public static bool CreateEvent(string eventGuid = EventGuid, string name = "Monday")
        => Provider(eventGuid).CreateEvent([Session("S-" + eventGuid, name)], "",
            [new PlayerDataDTO { PlayerNumber = "1234", FirstName = "Ann", LastName = "Smith" }],
            [new ParticipationDTO { SectionLetters = "A", TableNumber = 1, RoundNumber = 1, Direction = TableDirection.N, PlayerNumber = "1234", LastName = "Smith" }],
            [new HandrecordDTO { SectionLetters = "A", BoardNumber = 2, NorthClubs = "AT62" }]);

    public void Dispose()
    {
        BcsSqLiteDataContext.FullDbatabasePath = string.Empty;
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(Folder, true);
    }
}
