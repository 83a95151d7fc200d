/*
 * Supplies display names for the Regions values through one lazily created instance, taking
 * localized texts from the application resources.
 */
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.SpecialTypes;
using Properties = BellaLin.BCS.Net.Application.Common.Properties;


namespace BellaLin.BCS.Net.Application.Com.EnumDescriptors
{
    public class RegionDescriptor : EnumDescriptor<Regions>
    {
        private static RegionDescriptor _instance;

        public static RegionDescriptor Instance()
        {
            if (_instance is null)
            {
                _instance = new RegionDescriptor();
            }
            return _instance;
        }
        protected override void FillDescriptions()
        {
            // Unknown gets a literal question mark instead of a resource text.
            ItemDictionary.AddOrUpdate(Regions.Unknown, "?");
            ItemDictionary.AddOrUpdate(Regions.Europe, Properties.Resources.Regions_Europe);
            ItemDictionary.AddOrUpdate(Regions.USA, Properties.Resources.Regions_NA);
            ItemDictionary.AddOrUpdate(Regions.AuNZ, Properties.Resources.Regions_AuNZ);
            ItemDictionary.AddOrUpdate(Regions.Israel, Properties.Resources.Regions_Israel);
            ItemDictionary.AddOrUpdate(Regions.Japan, Properties.Resources.Regions_Japan);
        }

    }
}
