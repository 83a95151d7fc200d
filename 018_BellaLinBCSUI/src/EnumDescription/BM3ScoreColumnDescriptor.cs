/*
 * Pairs the two Bm3ScoreColumnOption values with resource texts in one shared, lazily created
 * descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3ScoreColumnDescriptor : WinUIEnumDescriptor<Bm3ScoreColumnOption>
{
    private static BM3ScoreColumnDescriptor? _instance;
    public static BM3ScoreColumnDescriptor Instance()
    {
        _instance ??= new BM3ScoreColumnDescriptor();
        return _instance;
    }

    private BM3ScoreColumnDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        // Unlike the other descriptors, these keys do not follow the enum member names; they come
        // from the Bm3Settings_Entry_ group, so renaming a member leaves its label key unchanged.
        Items.Add(new EnumDescriptionItem<Bm3ScoreColumnOption>(Bm3ScoreColumnOption.Bm3ScoreColumnOption_NSOnly, ResourceLoader.GetString("Bm3Settings_Entry_NSColumnOnly")));
        Items.Add(new EnumDescriptionItem<Bm3ScoreColumnOption>(Bm3ScoreColumnOption.Bm3ScoreColumnOption_NSAndEW, ResourceLoader.GetString("Bm3Settings_Entry_NSandEWColumn")));
    }
}
