/*
 * Pairs the four Bm3RankingDisplayOption values with resource texts in one shared descriptor that
 * Instance() builds on first call.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class Bm3RankingDisplayDescriptor : WinUIEnumDescriptor<Bm3RankingDisplayOption>
{
    private static Bm3RankingDisplayDescriptor? _instance;
    public static Bm3RankingDisplayDescriptor Instance()
    {
        _instance ??= new Bm3RankingDisplayDescriptor();
        return _instance;
    }

    private Bm3RankingDisplayDescriptor()
    {
    }

    protected override void FillDescriptions()
    {
        // The first three keys come from the ShowRankingOption_ group rather than matching the
        // enum member names.
        Items.Add(new EnumDescriptionItem<Bm3RankingDisplayOption>(Bm3RankingDisplayOption.Bm3_RankingDisplay_Off, ResourceLoader.GetString("ShowRankingOption_DoNotShow")));
        Items.Add(new EnumDescriptionItem<Bm3RankingDisplayOption>(Bm3RankingDisplayOption.Bm3_RankingDisplay_EachRound, ResourceLoader.GetString("ShowRankingOption_ShowAfterEachRound")));
        Items.Add(new EnumDescriptionItem<Bm3RankingDisplayOption>(Bm3RankingDisplayOption.Bm3_RankingDisplay_LastRoundOnly, ResourceLoader.GetString("ShowRankingOption_ShowAfterLastRoundOnly")));
        // Always borrows the Bm3ScoreRecapOption_Always key, so this label and the score recap
        // Always label show the same text and change together.
        Items.Add(new EnumDescriptionItem<Bm3RankingDisplayOption>(Bm3RankingDisplayOption.Bm3_RankingDisplay_Always, ResourceLoader.GetString("Bm3ScoreRecapOption_Always")));
    }
}
