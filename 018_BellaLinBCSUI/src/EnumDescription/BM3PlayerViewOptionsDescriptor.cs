/*
 * Pairs the two BM3PlayerViewOption values, north on top and north at the bottom, with resource
 * texts in one shared descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3PlayerViewOptionsDescriptor : WinUIEnumDescriptor<BM3PlayerViewOption>
{
    private static BM3PlayerViewOptionsDescriptor? _instance;
    public static BM3PlayerViewOptionsDescriptor Instance()
    {
        _instance ??= new BM3PlayerViewOptionsDescriptor();
        return _instance;
    }

    private BM3PlayerViewOptionsDescriptor()
    {
    }

    /// <summary>
    /// The keys start with Bm3PlayerViewOption_ while the enum type is spelled BM3PlayerViewOption.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<BM3PlayerViewOption>(BM3PlayerViewOption.NorthOnTop, ResourceLoader.GetString("Bm3PlayerViewOption_NorthOnTop")));
        Items.Add(new EnumDescriptionItem<BM3PlayerViewOption>(BM3PlayerViewOption.NorthOnTheBottom, ResourceLoader.GetString("Bm3PlayerViewOption_NorthOnTheBottom")));
    }

}
