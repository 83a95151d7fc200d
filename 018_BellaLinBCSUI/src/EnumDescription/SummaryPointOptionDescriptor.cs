/*
 * Supplies localized texts for the three Bm2SummaryPointOption values, held in a single lazily
 * created instance.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class SummaryPointOptionDescriptor : WinUIEnumDescriptor<Bm2SummaryPointOption>
    {
        /// <summary>
        /// Null until Instance() first runs; after that it holds the instance that every call
        /// reuses.
        /// </summary>
        private static SummaryPointOptionDescriptor _istance;



        public static SummaryPointOptionDescriptor Instance()
        {
            if (_istance == null)
            {
                _istance = new SummaryPointOptionDescriptor();
            }

            return _istance;
        }


        /// <summary>
        /// Private, so Instance() is the only way to obtain one.
        /// </summary>
        private SummaryPointOptionDescriptor()
        {
        }

        protected override void FillDescriptions()
        {
            // Texts come from the resource loader by key, so the displayed words change in the
            // resources, not here.
            Items.Add(new EnumDescriptionItem<Bm2SummaryPointOption>(Bm2SummaryPointOption.NoSummary,     ResourceLoader.GetString("SummaryPointOption_NoSummary")));
            Items.Add(new EnumDescriptionItem<Bm2SummaryPointOption>(Bm2SummaryPointOption.Matchpoints,    ResourceLoader.GetString("SummaryPointOption_Matchpoints")));
            Items.Add(new EnumDescriptionItem<Bm2SummaryPointOption>(Bm2SummaryPointOption.Percentage  ,   ResourceLoader.GetString("SummaryPointOption_Percentage")));
        }


        

    }
}
