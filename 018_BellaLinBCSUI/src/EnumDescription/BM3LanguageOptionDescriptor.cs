/*
 * Pairs the five Bm3LanguageOption values, English through Italian, with texts fetched by resource
 * key, kept in one shared descriptor.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.EnumDescription;

public class BM3LanguageOptionDescriptor : WinUIEnumDescriptor<Bm3LanguageOption>
{
    private static BM3LanguageOptionDescriptor? _instance;

    /// <summary>
    /// Unlike most descriptors here, Instance is a property, so callers write Instance without
    /// parentheses; the null-coalescing assignment creates the object on first read and returns the
    /// stored one afterwards.
    /// </summary>
    public static BM3LanguageOptionDescriptor Instance
    {
        get { return _instance ??= new BM3LanguageOptionDescriptor(); }
    }

    private BM3LanguageOptionDescriptor()
    {
    }

    /// <summary>
    /// Each label comes from a key formed as Bm3LanguageOption_ followed by the enum member name.
    /// </summary>
    protected override void FillDescriptions()
    {
        Items.Add(new EnumDescriptionItem<Bm3LanguageOption>(Bm3LanguageOption.English, ResourceLoader.GetString("Bm3LanguageOption_English")));
        Items.Add(new EnumDescriptionItem<Bm3LanguageOption>(Bm3LanguageOption.Dutch, ResourceLoader.GetString("Bm3LanguageOption_Dutch")));
        Items.Add(new EnumDescriptionItem<Bm3LanguageOption>(Bm3LanguageOption.French, ResourceLoader.GetString("Bm3LanguageOption_French")));
        Items.Add(new EnumDescriptionItem<Bm3LanguageOption>(Bm3LanguageOption.German, ResourceLoader.GetString("Bm3LanguageOption_German")));
        Items.Add(new EnumDescriptionItem<Bm3LanguageOption>(Bm3LanguageOption.Italian, ResourceLoader.GetString("Bm3LanguageOption_Italian")));
    }
}
