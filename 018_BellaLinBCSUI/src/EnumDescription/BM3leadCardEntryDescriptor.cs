/*
 * Pairs the four Bm3LeadCardEntryOption values with resource texts in one lazily created
 * descriptor; the class name is spelled with a lowercase lead.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3leadCardEntryDescriptor : WinUIEnumDescriptor<Bm3LeadCardEntryOption>
{
    private static BM3leadCardEntryDescriptor? _instance;
    public static BM3leadCardEntryDescriptor Instance()
    {
        // Built on the first call and returned unchanged on later ones.
        _instance ??= new BM3leadCardEntryDescriptor();
        return _instance;
    }

    private BM3leadCardEntryDescriptor()
    {
    }

    /// <summary>
    /// Entries are added as Disabled, NoValidation, ValidateMustComply, ValidateNoCompliance, and
    /// each resource key equals its enum member name.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3LeadCardEntryOption>(Bm3LeadCardEntryOption.Bm3LeadCardEntryOption_Disabled, ResourceLoader.GetString("Bm3LeadCardEntryOption_Disabled")));
        Items.Add(new EnumDescriptionItem<Bm3LeadCardEntryOption>(Bm3LeadCardEntryOption.Bm3LeadCardEntryOption_NoValidation, ResourceLoader.GetString("Bm3LeadCardEntryOption_NoValidation")));
        Items.Add(new EnumDescriptionItem<Bm3LeadCardEntryOption>(Bm3LeadCardEntryOption.Bm3LeadCardEntryOption_ValidateMustComply, ResourceLoader.GetString("Bm3LeadCardEntryOption_ValidateMustComply")));
        Items.Add(new EnumDescriptionItem<Bm3LeadCardEntryOption>(Bm3LeadCardEntryOption.Bm3LeadCardEntryOption_ValidateNoCompliance, ResourceLoader.GetString("Bm3LeadCardEntryOption_ValidateNoCompliance")));
    }
}
