/*
 * Pairs each of the three Bm3EnterHandrecordOption values with a text fetched by resource key,
 * held in one shared descriptor object.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3EnterHandrecordDescriptor : WinUIEnumDescriptor<Bm3EnterHandrecordOption>
{
    private static BM3EnterHandrecordDescriptor? _instance;
    public static BM3EnterHandrecordDescriptor Instance()
    {
        // The first call builds the instance and stores it; every later call returns that same
        // object, and the private constructor below blocks any other instance.
        _instance ??= new BM3EnterHandrecordDescriptor();
        return _instance;
    }

    private BM3EnterHandrecordDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3EnterHandrecordOption>(Bm3EnterHandrecordOption.Bm3EnterHandrecordOption_Disabled, ResourceLoader.GetString("Bm3EnterHandrecordOption_Disabled")));
        // Both remaining keys start with Bm3HandrecordOption, as do their enum members.
        Items.Add(new EnumDescriptionItem<Bm3EnterHandrecordOption>(Bm3EnterHandrecordOption.Bm3HandrecordOption_AtEndOfRound, ResourceLoader.GetString("Bm3HandrecordOption_AtEndOfRound")));
        Items.Add(new EnumDescriptionItem<Bm3EnterHandrecordOption>(Bm3EnterHandrecordOption.Bm3HandrecordOption_AtEndOfBoard, ResourceLoader.GetString("Bm3HandrecordOption_AtEndOfBoard")));
    }
}
