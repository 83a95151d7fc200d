/*
 * Pairs the three Bm3ScoreRecapOption values with resource texts held in one descriptor that
 * Instance() builds on first call and reuses afterwards.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3ScoreRecapDescriptor : WinUIEnumDescriptor<Bm3ScoreRecapOption>
{
    private static BM3ScoreRecapDescriptor? _instance;
    public static BM3ScoreRecapDescriptor Instance()
    {
        _instance ??= new BM3ScoreRecapDescriptor();
        return _instance;
    }

    private BM3ScoreRecapDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        // Order is Disabled, at end of round only, Always; the key for Always is also used by the
        // ranking display descriptor.
        Items.Add(new EnumDescriptionItem<Bm3ScoreRecapOption>(Bm3ScoreRecapOption.Bm3ScoreRecapOption_Disabled, ResourceLoader.GetString("Bm3ScoreRecapOption_Disabled")));
        Items.Add(new EnumDescriptionItem<Bm3ScoreRecapOption>(Bm3ScoreRecapOption.Bm3ScoreRecapOption_EnabledAtEndOfRoundOnly, ResourceLoader.GetString("Bm3ScoreRecapOption_EnabledAtEndOfRoundOnly")));
        Items.Add(new EnumDescriptionItem<Bm3ScoreRecapOption>(Bm3ScoreRecapOption.Bm3ScoreRecapOption_Always, ResourceLoader.GetString("Bm3ScoreRecapOption_Always")));
    }
}
