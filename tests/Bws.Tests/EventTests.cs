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
    public void ParticipationsOfASectionStartAtTheGivenRound()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        bws.HandlePlayerEventQueueItem(new SetPlayerDataEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Manual, "A", 1,
            B3I_Direction.North, 1, B3I_Moment.EndSitout, "1234", B3I_Direction.East, "Ann", "Smith"));

        Assert.Single(bws.GetParticipationsForSection("A", 1, false));
        Assert.Empty(bws.GetParticipationsForSection("A", 2, false));
    }

    /// <summary>A new event from the data connector's transfer objects: section B, table 2, round 1 on boards 1-2, on 5 January 2026 at 19:30.</summary>
    private static bool CreateEvent(string path, IEnumerable<HandrecordDTO>? handrecords = null, IEnumerable<Bridgemate3SettingsDTO>? bridgemate3Settings = null,
        int scoringMethod = 0, SectionDTO[]? otherSections = null)
    {
        BwsFile.MakeTemplate();
        var round = new RoundDTO { SectionLetters = "B", TableNumber = 2, RoundNumber = 1, PairNS = 3, PairEW = 4, LowBoardNumber = 1, HighBoardNumber = 2 };
        var session = new SessionDTO
        {
            SessionGuid = BwsFile.SessionGuid, Name = "Club", Year = 2026, Month = 1, Day = 5, Hour = 19, Minute = 30,
            ScoringGroups = [new ScoringGroupDTO { ScoringGroupNumber = 1, ScoringMethod = scoringMethod, Sections = [new SectionDTO { Letters = "B", Winners = 2, Tables = [new TableDTO { SectionLetters = "B", TableNumber = 2, Rounds = [round] }] }, .. otherSections ?? []] }]
        };
        return BwsFile.Open("").CreateEvent([session], path, handrecords: handrecords, bridgemate3Settings: bridgemate3Settings);
    }

    [Fact]
    public void EventIsCreatedFromSessionDtos()
    {
        using var file = BwsFile.Unmade();
        Assert.True(CreateEvent(file.Path));

        var bws = BwsFile.Open(file.Path);
        var eventData = bws.GetFullSessions();
        var read = Assert.Single(eventData.GetRounds());
        Assert.Equal(("B", 2, 1), (read.SectionLetterId, read.TableNumberId, read.RoundId));
        Assert.Equal(new DateTime(2026, 1, 5, 19, 30, 0), Assert.Single(eventData.Sessions).EventDate);
        Assert.Equal(CommunicationResult.Success, bws.SetUpdateFromRound(2, "B"));
        Assert.Equal(2L, BwsFile.Sql(file.Path, "SELECT UpdateFromRound FROM Tables"));
    }

    [Fact]
    public void HandrecordsOfANewEventAreReadBack()
    {
        using var file = BwsFile.Unmade();
        var deal = new HandrecordDTO
        {
            SectionLetters = "B", BoardNumber = 1, NorthSpades = "AKQJT98765432", EastHearts = "AKQJT98765432", SouthDiamonds = "AKQJT98765432", WestClubs = "AKQJT98765432"
        };

        Assert.True(CreateEvent(file.Path, handrecords: [deal]));

        var read = Assert.Single(BwsFile.Open(file.Path).GetFullSessions().GetHandrecords()).GetHandrecord();
        Assert.Equal((BridgeHandrecord.AllCards, BridgeHandrecord.AllCards, BridgeHandrecord.AllCards, BridgeHandrecord.AllCards),
            (read.NorthSpades, read.EastHearts, read.SouthDiamonds, read.WestClubs));
    }

    [Fact]
    public void HandrecordOfANewEventIsStoredWithItsSection()
    {
        using var file = BwsFile.Unmade();
        var deal = new HandrecordDTO
        {
            SectionLetters = "B", BoardNumber = 1, NorthSpades = "AKQJT98765432", EastHearts = "AKQJT98765432", SouthDiamonds = "AKQJT98765432", WestClubs = "AKQJT98765432"
        };

        Assert.True(CreateEvent(file.Path, handrecords: [deal], otherSections: [new SectionDTO { Letters = "A", Winners = 2 }]));

        Assert.Equal(BwsFile.Sql(file.Path, "SELECT ID FROM Section WHERE Letter = 'B'"), BwsFile.Sql(file.Path, "SELECT Section FROM HandRecord"));
    }

    [Fact]
    public void TeamsSectionOfANewEventIsScoredAsTeams()
    {
        using var file = BwsFile.Unmade();
        Assert.True(CreateEvent(file.Path, scoringMethod: 51)); // the code a teams section is sent with, see ConvertToDTOScoringType

        var section = Assert.Single(Assert.Single(BwsFile.Open(file.Path).GetFullSessions().Sessions).Sections);
        Assert.Equal(ScoringTypes.CrossImpNotTotalled, section.IntendedScoringType);
    }

    [Fact]
    public void NewEventWithBridgemate3SettingsIsSavedToAFreshFile()
    {
        using var file = BwsFile.Unmade();
        using var copy = BwsFile.Unmade();
        Assert.True(CreateEvent(file.Path, bridgemate3Settings: [new Bridgemate3SettingsDTO { SectionLetters = "B", BM3ScreenBrightness = 9, BM3PINcode = "4321" }]));
        BwsFile.CreateFromTemplate(copy.Path);

        Assert.True(DapperBwsCommunicator.SaveFullSessions(new Bm3ToBm2Converter().Convert(BwsFile.Open(file.Path).GetFullSessions(true)), copy.Path));

        var read = Assert.Single(BwsFile.Open(copy.Path).GetFullSessions().GetRounds());
        Assert.Equal(("B", 2, 1), (read.SectionLetterId, read.TableNumberId, read.RoundId));
        Assert.Equal(9L, BwsFile.Sql(file.Path, "SELECT BM3ScreenBrightness FROM Settings"));
    }

    [Fact]
    public void Bridgemate3SettingsWrittenTwiceLeaveTheFileReadable()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);

        Assert.True(bws.AddOrUpdateBridgemate3Settings([new Bridgemate3SettingsDTO { SectionLetters = "A", BM3ScreenBrightness = 8, BM3SleepMode = 4, BM3PINcode = "4321" }]).Success);
        Assert.True(bws.AddOrUpdateBridgemate3Settings([new Bridgemate3SettingsDTO { SectionLetters = "A", BM3ScreenBrightness = 9, BM3SleepMode = 4, BM3PINcode = "4321" }]).Success);

        BwsFile.Open(file.Path).GetFullSessions(true);
        Assert.Equal("9,4,4321,0", BwsFile.Sql(file.Path, "SELECT BM3ScreenBrightness || ',' || BM3SleepMode || ',' || BM3PINcode || ',' || BM3ConnectionMode FROM Settings WHERE Section = 1"));
    }

    [Fact]
    public void SessionTimeIsReadBack()
    {
        using var file = new BwsFile();

        Assert.Equal(new DateTime(2026, 1, 5, 19, 30, 0), Assert.Single(BwsFile.Open(file.Path).GetFullSessions().Sessions).EventDate);
    }

    [Fact]
    public void SectionWithTwoWinnersIsRankedInTwoFields()
    {
        using var file = new BwsFile();
        BwsFile.Sql(file.Path, "UPDATE Section SET MissingPair = -2"); // the missing pair of a two-winner section is an east-west pair
        var bws = BwsFile.Open(file.Path);

        var eventData = bws.GetFullSessions();
        var section = Assert.Single(Assert.Single(eventData.Sessions).Sections);
        Assert.Equal((WinnersType.TwoWinners, WinnersType.TwoWinners), (section.Winners, bws.GetWinnersForSection("A")));
        Assert.Equal(2, Bm3ToBm2Converter.ConvertFromWinners(section.Winners));
        var movement = Assert.Single(eventData.GetRounds()).GetMovement();
        Assert.Equal((1, 0), (movement.PairNorthSouth, movement.PairEastWest));
    }

    [Fact]
    public void AFileThatIsNotADatabaseIsRefused()
    {
        using var file = BwsFile.Unmade();
        File.WriteAllText(file.Path, "not a scoring file");

        Assert.Throws<InvalidOperationException>(() => BwsFile.Open(file.Path));
    }
}
