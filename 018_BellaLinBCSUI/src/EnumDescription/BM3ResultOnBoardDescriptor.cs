/*
 * Pairs the four Bm3ViewResultsOption values with resource texts in one lazily built descriptor;
 * the class name speaks of results on board while the enum is Bm3ViewResultsOption.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;


namespace BellaLin.BCS.UI.EnumDescription;
public class BM3ResultOnBoardDescriptor : WinUIEnumDescriptor<Bm3ViewResultsOption>
{
    private static BM3ResultOnBoardDescriptor? _instance;
    public static BM3ResultOnBoardDescriptor Instance()
    {
        // Created on the first call, then reused on every later one.
        _instance ??= new BM3ResultOnBoardDescriptor();
        return _instance;
    }

    private BM3ResultOnBoardDescriptor()
    {
    }

    /// <summary>
    /// Entries run from Disabled, through own result only and own plus other results, to
    /// AtEndOfRound, and each resource key equals its enum member name.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3ViewResultsOption>(Bm3ViewResultsOption.Bm3ViewResultsOption_Disabled, ResourceLoader.GetString("Bm3ViewResultsOption_Disabled")));
        Items.Add(new EnumDescriptionItem<Bm3ViewResultsOption>(Bm3ViewResultsOption.Bm3ViewResultsOption_OwnResultOnly, ResourceLoader.GetString("Bm3ViewResultsOption_OwnResultOnly")));
        Items.Add(new EnumDescriptionItem<Bm3ViewResultsOption>(Bm3ViewResultsOption.Bm3ViewResultsOption_OwnResultAndOtherResults, ResourceLoader.GetString("Bm3ViewResultsOption_OwnResultAndOtherResults")));
        Items.Add(new EnumDescriptionItem<Bm3ViewResultsOption>(Bm3ViewResultsOption.Bm3ViewResultsOption_AtEndOfRound, ResourceLoader.GetString("Bm3ViewResultsOption_AtEndOfRound")));
    }
}
