using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using Xunit;

namespace Application.Tests;

public class PagerAndSuspicionTests
{
    [Fact]
    public void APagerIdIsHeldOnceAmongTheUsbClients()
    {
        var manager = PagerManager.Instance(new EmptyApplicationSettings(), ["A"]);
        manager.UsbClients = [new Pager(BridgemateUSBPager.DefaultId)];

        Assert.False(manager.UsbClients.Add(new Pager(BridgemateUSBPager.DefaultId)));
    }

    [Fact]
    public void MoreTricksForBothSidesInOneDenominationThanTheThresholdMakeTheResultsSuspicious()
    {
        TwinnedBoardResult Result(int table, B3I_Direction declarer, B3I_Denomination denomination, int tricks) =>
            TwinnedBoardResult.Create(new BoardResultModel(1, table, "A", table, 1, 1, B3I_ScoringSide.NS, B3I_Source.Bwsdb)
                { Level = B3I_ContractLevel.Level4, Denomination = denomination, Tricks = tricks, DeclarerDirection = declarer });
        var (northSpades, eastSpades, northNoTrump) = (Result(1, B3I_Direction.North, B3I_Denomination.Spades, 10),
            Result(2, B3I_Direction.East, B3I_Denomination.Spades, 6), Result(3, B3I_Direction.North, B3I_Denomination.NoTrump, 9));
        var monitor = new ClientServerMonitor(() => null, () => null, () => null, new ServerCommunicator(), ScoreSettingsManager.Instance);

        var suspicious = monitor.GetSuspiciousResults([northSpades, eastSpades, northNoTrump], SuspiciousContractSettingsExtensions.GetDefaults(null!));

        Assert.Equal([northSpades, eastSpades], suspicious);
    }
}
