using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Framework.Net5.Interfaces;
using Xunit;

/// <summary>The data connector's status on the ribbon, over a data connector that gives one answer to every request.</summary>
public class DataConnectorTests
{
    private sealed class Answers(BcsResponse response) : BcsDataConnectorClient("", "")
    {
        protected override Task<BcsResponse> SendRequestAsync(BcsRequest request) => Task.FromResult(response);
    }

    [Fact]
    public async Task A_ping_the_data_connector_does_not_know_keeps_the_link_connected()
    {
        var client = new Answers(new BcsResponse { DataType = DataConnectorResponseData.Error, ErrorType = ErrorType.MessageNotFound });
        var logger = new EmptyLogger();
        var status = new DataConnectorViewmodel(() => client, logger, logger, logger) { IsConnected = true };

        await status.PingCommand!.ExecuteAsync();

        Assert.True(status.IsConnected);
    }
}
