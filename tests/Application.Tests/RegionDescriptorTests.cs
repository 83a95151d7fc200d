using BellaLin.BCS.Net.Application.Com.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using Xunit;

namespace Application.Tests;

public class RegionDescriptorTests
{
    [Fact]
    public void ARegionIsDescribedByTheTextOfTheApplicationResources()
    {
        Assert.Equal("North America", RegionDescriptor.Instance().GetDescription(ServerInfo.Regions.USA));
    }
}
