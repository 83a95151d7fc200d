/*
 * Pairs the three Bm3PlayerRegistrationOption values with their resource texts and exposes them
 * through one lazily created descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3PlayerRegistrationDescriptor : WinUIEnumDescriptor<Bm3PlayerRegistrationOption>
{
    private static BM3PlayerRegistrationDescriptor? _instance;
    /// <summary>
    /// Instance() is a method here, so callers need parentheses; it builds the descriptor on first
    /// call and afterwards returns the stored one.
    /// </summary>
    public static BM3PlayerRegistrationDescriptor Instance()
    {
        _instance ??= new BM3PlayerRegistrationDescriptor();
        return _instance;
    }

    private BM3PlayerRegistrationDescriptor()
    {
    }

    /// <summary>
    /// Entries go in as Disabled, FirstRoundOnly, AllRounds, and each key is identical to its enum
    /// member name.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3PlayerRegistrationOption>(Bm3PlayerRegistrationOption.Bm3PlayerRegistrationOption_Disabled, ResourceLoader.GetString("Bm3PlayerRegistrationOption_Disabled")));
        Items.Add(new EnumDescriptionItem<Bm3PlayerRegistrationOption>(Bm3PlayerRegistrationOption.Bm3PlayerRegistrationOption_FirstRoundOnly, ResourceLoader.GetString("Bm3PlayerRegistrationOption_FirstRoundOnly")));
        Items.Add(new EnumDescriptionItem<Bm3PlayerRegistrationOption>(Bm3PlayerRegistrationOption.Bm3PlayerRegistrationOption_AllRounds, ResourceLoader.GetString("Bm3PlayerRegistrationOption_AllRounds")));
    }
}
