using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using Xunit;

namespace EfSqLite.Tests;

public class EventTests
{
    private const string SessionOfE1 = "S-" + EventDatabase.EventGuid;

    /// <summary>The servers' reports of an event: a board result of table 1, the deal of board 1 and the east player of table 1.</summary>
    private static void WriteResultDealAndPlayer(IBwsWriter writer)
    {
        var result = new BoardResultModel(0, 0, "A", 1, 1, 1, B3I_ScoringSide.NS, B3I_Source.Manual)
        {
            Level = B3I_ContractLevel.Level4, Denomination = B3I_Denomination.Spades, Tricks = 10, DeclarerDirection = B3I_Direction.North,
            PairPlayer = 1, Opponent = 2
        };
        Assert.Equal(CommunicationResult.Success, writer.HandleEventQueueItem(new SaveBoardResultEventQueueItem(result, SessionOfE1, 1, B3I_Source.Manual)));
        const CardFlags none = 0, all = BridgeHandrecord.AllCards;
        var deal = new BridgeHandrecord
        {
            NorthSpades = all, NorthHearts = none, NorthDiamonds = none, NorthClubs = none, EastSpades = none, EastHearts = all, EastDiamonds = none,
            EastClubs = none, SouthSpades = none, SouthHearts = none, SouthDiamonds = all, SouthClubs = none, WestSpades = none, WestHearts = none,
            WestDiamonds = none, WestClubs = all
        };
        Assert.Equal(CommunicationResult.Success, writer.HandleEventQueueItem(new SetHandRecordBoardEventQueueItem(SessionOfE1, 2, B3I_Source.Manual, 1, 1, deal)));
        Assert.True(writer.HandlePlayerEventQueueItem(new SetPlayerDataEventQueueItem(SessionOfE1, 3, B3I_Source.Manual, "A", 1, B3I_Direction.East, 1,
            B3I_Moment.ViewingBoards, "5678", B3I_Direction.East, "Bob", "Jones")).Succeeded);
    }

    private static void AssertHoldsResultDealAndPlayers(ModelBasedEventData read)
    {
        var section = Assert.Single(read.GetSections());
        Assert.Equal(("A", WinnersType.TwoWinners, 2), (section.SectionLetterId, section.Winners, section.Tables.Count));
        var round = read.GetRounds(r => r.TableNumberId == 1).Single();
        Assert.Equal(new[] { 1, 2 }, round.GetBoardIds());
        var movement = round.GetMovement();
        Assert.Equal((1, 2), (movement.PairNorthSouth, movement.PairEastWest));
        Assert.Equal(new[] { ("1234", "Smith", B3I_Direction.North), ("5678", "Bob Jones", B3I_Direction.East) },
            movement.Participations.Select(p => (p.PlayerNumberId, p.CompositeName, p.Position)));
        var result = Assert.Single(read.GetBoardResults());
        Assert.Equal((B3I_ContractLevel.Level4, B3I_Denomination.Spades, 10, B3I_Direction.North, 1, 2),
            (result.NorthSouthResult.Level, result.NorthSouthResult.Denomination, result.NorthSouthResult.Tricks, result.NorthSouthResult.DeclarerDirection,
             result.NorthSouthResult.PairPlayer, result.NorthSouthResult.Opponent));
        Assert.Equal((B3I_ScoringSide.EW, 2, 1), (result.EastWestResult.ScoringSide, result.EastWestResult.PairPlayer, result.EastWestResult.Opponent));
        var handrecords = read.GetHandrecords();
        Assert.Equal(new[] { 1, 2 }, handrecords.Select(h => h.BoardNumberId));
        Assert.Equal((BridgeHandrecord.AllCards, BridgeHandrecord.AllCards), (handrecords[0].GetHandrecord().EastHearts, handrecords[0].GetHandrecord().WestClubs));
        // board 2 as the data connector sent it, its ten written T
        Assert.Equal(CardFlags.Ace | CardFlags.Ten | CardFlags.Six | CardFlags.Two, handrecords[1].GetHandrecord().NorthClubs);
    }

    [Fact]
    public void WhatTheWriterOfAnEventStoresItsReaderReadsBack()
    {
        using var database = new EventDatabase();
        Assert.True(EventDatabase.CreateEvent());
        WriteResultDealAndPlayer(EventDatabase.Provider());

        IBwsReader reader = EventDatabase.Provider();

        AssertHoldsResultDealAndPlayers(reader.GetFullSessions(true));
        Assert.Single(reader.GetUpdatedBoardResults(false));
        Assert.Equal(new[] { 1, 2 }, reader.GetHandrecordsForSection("A").Select(h => h.BoardNumberId));
        // the init data carried no Bridgemate 3 settings: the section answers the defaults
        var settings = Assert.Single(reader.GetBridgemate3SettingsDictionary());
        Assert.Equal("A", settings.Key);
        Assert.Equal(new DefaultBridgemate3Options().GetBM3SettingsDictionary(), settings.Value);
        // nor Bridgemate II settings: the section answers an empty entry, as the scoring file does
        var bm2Settings = Assert.Single(reader.GetBridgemate2SettingsDictionary());
        Assert.Equal(("A", 0), (bm2Settings.Key, bm2Settings.Value.Count));
    }

    [Fact]
    public void EventListHoldsTheSessionsOfEveryEvent()
    {
        using var database = new EventDatabase();
        EventDatabase.CreateEvent("E1", "Monday");
        EventDatabase.CreateEvent("E2", "Tuesday");

        var sessions = EventDatabase.Provider(string.Empty).GetEventsOverview();

        Assert.Equal(new[] { ("E1", "Monday", "A"), ("E2", "Tuesday", "A") },
            sessions.Select(s => (s.EventGuid, s.Name, Assert.Single(s.Sections).SectionLetterId)));
        // the list's sessions name no file: deleting an event from the list must not delete the database
        Assert.All(sessions, s => Assert.Empty(s.FullFilename));
    }

    [Fact]
    public void CopiedEventHoldsTheDataOfItsSource()
    {
        using var database = new EventDatabase();
        EventDatabase.CreateEvent();
        WriteResultDealAndPlayer(EventDatabase.Provider());
        // as the mock event is made from an event: new guids for the event and its sessions
        var source = EventDatabase.Provider().GetFullSessions(true);
        foreach (var session in source.Sessions)
        {
            (session.SessionGuid, session.EventGuid) = ("S-E2", "E2");
            session.Sections.ForEach(section => section.SessionGuid = "S-E2");
        }

        Assert.True(EventDatabase.Provider("E2").CreateEvent(new ModelToEntityConverter().Convert(source), initializeEventQueue: true));

        var copy = EventDatabase.Provider("E2").GetFullSessions(true);
        Assert.Equal("S-E2", Assert.Single(copy.Sessions).SessionGuid);
        AssertHoldsResultDealAndPlayers(copy);
        Assert.Equal(SessionOfE1, Assert.Single(EventDatabase.Provider().GetFullSessions(true).Sessions).SessionGuid);
    }

    [Fact]
    public async Task DeletedEventIsGoneAndTheOthersStay()
    {
        using var database = new EventDatabase();
        EventDatabase.CreateEvent("E1");
        EventDatabase.CreateEvent("E2");
        WriteResultDealAndPlayer(EventDatabase.Provider("E2"));

        Assert.True(await EventDatabase.Provider(string.Empty).DeleteEvent("E2", null));

        Assert.False(EventDatabase.Provider().DoesEventExist("E2"));
        Assert.Equal("E1", Assert.Single(EventDatabase.Provider(string.Empty).GetEventsOverview()).EventGuid);
        var deleted = EventDatabase.Provider("E2").GetFullSessions(true);
        Assert.Empty(deleted.Sessions);
        Assert.Empty(EventDatabase.Provider("E2").GetBoardResults("A", false));
    }

    [Fact]
    public void FailedCreateKeepsWhatTheEventHeld()
    {
        using var database = new EventDatabase();
        EventDatabase.CreateEvent();
        var broken = new BM3BasedEntityModel
        {
            Sessions = [new SessionEntity { SessionGuid = "S-new", Name = "New" }],
            Sections = [new SectionEntity { SessionGuid = "S-new", SectionLetters = null! }]
        };

        Assert.False(EventDatabase.Provider().CreateEvent(broken, true));

        Assert.Equal("Monday", Assert.Single(EventDatabase.Provider().GetFullSessions().Sessions).Name);
    }
}
