/*
 * Pairs the two Bm3ViewHandrecordOption values, disabled and enabled, with resource texts in one
 * shared descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3ViewHandrecordDescriptor : WinUIEnumDescriptor<Bm3ViewHandrecordOption>
{
    private static BM3ViewHandrecordDescriptor? _instance;
    /// <summary>
    /// Instance() creates the descriptor once and hands back the same object on every later call;
    /// the private constructor keeps it the only one.
    /// </summary>
    public static BM3ViewHandrecordDescriptor Instance()
    {
        _instance ??= new BM3ViewHandrecordDescriptor();
        return _instance;
    }

    private BM3ViewHandrecordDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3ViewHandrecordOption>(Bm3ViewHandrecordOption.Bm3ViewHandrecordOption_Disabled, ResourceLoader.GetString("Bm3ViewHandrecordOption_Disabled")));
        Items.Add(new EnumDescriptionItem<Bm3ViewHandrecordOption>(Bm3ViewHandrecordOption.Bm3ViewHandrecordOption_Enabled, ResourceLoader.GetString("Bm3ViewHandrecordOption_Enabled")));
    }
}
