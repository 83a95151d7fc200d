using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Enums;
using Xunit;

namespace Bws.Tests;

public class TableFlagTests
{
    private static readonly int[] Flags = [-256, -3, -1, 3, 259, 996, 997, 998, 999];

    [Theory]
    [InlineData(new[] { UpdateRequest.KeepAlive }, new[] { -256 })]
    [InlineData(new[] { UpdateRequest.DeleteMovements }, new[] { -3, -1 })]
    [InlineData(new[] { UpdateRequest.UpdateFromRound }, new[] { 3, 259 })]
    [InlineData(new[] { UpdateRequest.Handrecords }, new[] { 996 })]
    [InlineData(new[] { UpdateRequest.UpdateSettings, UpdateRequest.ResetTable }, new[] { 997, 998 })]
    [InlineData(new[] { UpdateRequest.DeleteSection }, new[] { 999 })]
    [InlineData(new[] { UpdateRequest.KeepAlive, UpdateRequest.UpdateFromRound, UpdateRequest.UpdateSettings, UpdateRequest.ResetTable,
        UpdateRequest.DeleteSection, UpdateRequest.DeleteMovements, UpdateRequest.HandrecordUpdate }, new[] { -256, -3, -1, 3, 259, 996, 997, 998, 999 })]
    public void ResetClearsTheFlagsOfEachRequest(UpdateRequest[] requests, int[] cleared)
    {
        using var file = new BwsFile();
        BwsFile.Sql(file.Path, string.Concat(Flags.Select((flag, i) =>
            $"INSERT INTO Tables ([Section], [Table], ComputerID, Status, LogOnOff, CurrentRound, CurrentBoard, UpdateFromRound, [Group]) VALUES (1, {i + 2}, 1, 0, 0, 0, 0, {flag}, 1);")));

        Assert.Equal(CommunicationResult.Success, BwsFile.Open(file.Path).ResetUpdateRequests(requests, "A"));

        var left = Convert.ToString(BwsFile.Sql(file.Path, "SELECT group_concat(UpdateFromRound) FROM (SELECT UpdateFromRound FROM Tables WHERE UpdateFromRound <> 0 ORDER BY UpdateFromRound)"));
        Assert.Equal(string.Join(",", Flags.Except(cleared)), left);
    }
}
