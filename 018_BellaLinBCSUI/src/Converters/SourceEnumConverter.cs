/*
 * Supplies B3I_SourceDescriptor.Instance as the descriptor for the generic enum value converter
 * over B3I_Source.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.Converters
{
    public class SourceEnumConverter : EnumValueConverter<B3I_Source>
    {
        protected override EnumDescriptor<B3I_Source> _descriptor => B3I_SourceDescriptor.Instance;
    }
}
