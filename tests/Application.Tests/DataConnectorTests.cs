using BellaLin.BCS.Net.Application.Common;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using Bws.Tests;
using Xunit;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace Application.Tests;

public class DataConnectorTests
{
    [Fact]
    public async Task MonitorReadsPlayersTheScoringProgramPutInTheDataConnector()
    {
        using var service = new RunningService();
        await service.ScoringProgram(ScoringProgramCommand.Put, DataConnectorResponseData.Players, "S1",
            new[] { new PlayerDataDTO { SessionGuid = "S1", PlayerNumber = "12", LastName = "Smith" } });
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var monitor = new ClientServerMonitor(() => "E1", () => bws, () => bws, MockServerCommunicator.Instance) { DataConnectorClient = service.Bcs() };

        // S0 has nothing put: its empty poll is passed over
        var players = await monitor.GetDataConnectorPlayerData(["S0", "S1"]);

        Assert.Equal(("12", "Smith"), (Assert.Single(players).PlayerNumberId, players[0].LastName));
    }

    [Fact]
    public async Task ParticipationsFromTheDataConnectorReachTheServersWithTheirTables()
    {
        using var service = new RunningService();
        await service.ScoringProgram(ScoringProgramCommand.Put, DataConnectorResponseData.Participations, BwsFile.SessionGuid, new[] { new ParticipationDTO
            { SessionGuid = BwsFile.SessionGuid, SectionLetters = "A", TableNumber = 1, RoundNumber = 1, Direction = TableDirection.N, PlayerNumber = "12", LastName = "Smith" } });
        using var file = new BwsFile();
        var (monitor, _, _) = await MonitoringTests.MonitorWithBridgemate3(file.Path);
        monitor.DataConnectorClient = service.Bcs();

        var results = await monitor.ProcessNewExternalPlayerData(false, [BridgemateServerType.Bridgemate3]);

        var section = Assert.Single(Assert.Single(results).UpdatedSections);
        Assert.Equal(("A", 1), (section.SectionLetters, Assert.Single(section.Tables).TableNumber));
    }
}
