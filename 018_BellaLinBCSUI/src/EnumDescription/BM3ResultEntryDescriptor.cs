/*
 * Pairs the three BM3ResultEntryMethod values, up/down tricks, total tricks and American, with
 * resource texts in one lazily built descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3ResultEntryDescriptor : WinUIEnumDescriptor<BM3ResultEntryMethod>
{
    private static BM3ResultEntryDescriptor? _instance;
    /// <summary>
    /// Returns the single descriptor, creating it on the first call; the private constructor blocks
    /// any other instance.
    /// </summary>
    public static BM3ResultEntryDescriptor Instance()
    {
        _instance ??= new BM3ResultEntryDescriptor();
        return _instance;
    }

    private BM3ResultEntryDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        // These keys keep the all-capital BM3 prefix of the enum type.
        Items.Add(new EnumDescriptionItem<BM3ResultEntryMethod>(BM3ResultEntryMethod.UpDownTricks, ResourceLoader.GetString("BM3ResultEntryMethod_UpDownTricks")));
        Items.Add(new EnumDescriptionItem<BM3ResultEntryMethod>(BM3ResultEntryMethod.TotalTricks, ResourceLoader.GetString("BM3ResultEntryMethod_TotalTricks")));
        Items.Add(new EnumDescriptionItem<BM3ResultEntryMethod>(BM3ResultEntryMethod.American, ResourceLoader.GetString("BM3ResultEntryMethod_American")));
    }
}
