using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using Xunit;

namespace Bws.Tests;

public class EventTests
{
    [Fact]
    public void WholeEventIsReadAsTheBm3Model()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);

        var eventData = bws.GetFullSessions(true);

        Assert.Equal(BwsFile.SessionGuid, Assert.Single(eventData.Sessions).SessionGuid);
        var round = Assert.Single(eventData.GetRounds());
        Assert.Equal(("A", 1, 1), (round.SectionLetterId, round.TableNumberId, round.RoundId));
    }

    [Fact]
    public void SavedHandrecordIsReadBack()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        const CardFlags none = 0, all = BridgeHandrecord.AllCards;
        var deal = new BridgeHandrecord
        {
            BoardNumber = 3, NorthSpades = all, NorthHearts = none, NorthDiamonds = none, NorthClubs = none,
            EastSpades = none, EastHearts = all, EastDiamonds = none, EastClubs = none, SouthSpades = none, SouthHearts = none, SouthDiamonds = all,
            SouthClubs = none, WestSpades = none, WestHearts = none, WestDiamonds = none, WestClubs = all
        };

        bws.AddOrUpdateHandrecords(["A"], [deal], B3I_Source.Manual);

        var read = Assert.Single(bws.GetFullSessions().GetHandrecords());
        Assert.Equal((3, all, all, all), (read.BoardNumberId, read.GetHandrecord().NorthSpades, read.GetHandrecord().EastHearts, read.GetHandrecord().WestClubs));
    }

    [Fact]
    public void SeatedPlayerIsReadBackWithName()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);

        var written = bws.HandlePlayerEventQueueItem(new SetPlayerDataEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Manual, "A", 1,
            B3I_Direction.North, 1, B3I_Moment.EndSitout, "1234", B3I_Direction.East, "Ann", "Smith"));

        Assert.Equal(CommunicationResult.Success, written.Result);
        var player = Assert.Single(bws.GetPlayers("A"));
        Assert.Equal(("1234", "Ann Smith"), (player.PlayerNumberId, player.CompositeName()));
    }

    [Fact]
    public void EventIsCreatedFromSessionDtos()
    {
        if (!File.Exists(DapperBwsCommunicator.BwsTemplatePath)) BwsFile.CreateFromTemplate(DapperBwsCommunicator.BwsTemplatePath);
        var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"new-{Guid.NewGuid():N}.bws");
        var round = new RoundDTO { SectionLetters = "B", TableNumber = 2, RoundNumber = 1, PairNS = 3, PairEW = 4, LowBoardNumber = 1, HighBoardNumber = 2 };
        var session = new SessionDTO
        {
            SessionGuid = BwsFile.SessionGuid, Name = "Club", Year = 2026, Month = 1, Day = 5, Hour = 19, Minute = 30,
            ScoringGroups = [new ScoringGroupDTO { ScoringGroupNumber = 1, Sections = [new SectionDTO { Letters = "B", Winners = 2, Tables = [new TableDTO { SectionLetters = "B", TableNumber = 2, Rounds = [round] }] }] }]
        };
        try
        {
            Assert.True(BwsFile.Open("").CreateEvent([session], path));

            var bws = BwsFile.Open(path);
            var read = Assert.Single(bws.GetFullSessions().GetRounds());
            Assert.Equal(("B", 2, 1), (read.SectionLetterId, read.TableNumberId, read.RoundId));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void Bridgemate3SettingsAreStoredInTheirOwnColumns()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);

        Assert.True(bws.AddOrUpdateBridgemate3Settings([new Bridgemate3SettingsDTO { SectionLetters = "A", BM3ScreenBrightness = 9, BM3SleepMode = 4, BM3PINcode = "4321" }]).Success);

        Assert.Equal("9,4,4321", BwsFile.Sql(file.Path, "SELECT BM3ScreenBrightness || ',' || BM3SleepMode || ',' || BM3PINcode FROM Settings WHERE Section = 1"));
    }
}
