/*
 * Supplies localized display texts for the Bm2ResultsOverviewOption values through a single lazily
 * created instance. WinUIEnumDescriptor.Initialize sets the resource loader before calling the
 * base Initialize, and FillDescriptions reads every text through that loader.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class ResultsOverviewOptionDescriptor : WinUIEnumDescriptor<Bm2ResultsOverviewOption>
    {
        private static ResultsOverviewOptionDescriptor _instance;

        /// <summary>
        /// Created on the first call and returned by every later call.
        /// </summary>
        public static ResultsOverviewOptionDescriptor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ResultsOverviewOptionDescriptor();
            }

            return _instance;
        }

        /// <summary>
        /// Private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private ResultsOverviewOptionDescriptor()
        {
        }

        protected override void FillDescriptions()
        {
            // Writes to ItemDictionary keyed by enum value, rather than appending to Items as the
            // other descriptors here do. Each of the six options gets its own resource key.
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractLevel,           ResourceLoader.GetString("ResultsOverviewOption_F_L6_C1"));
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractStakeAndValue,   ResourceLoader.GetString("ResultsOverviewOption_F_L6_C2"));
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractStake,           ResourceLoader.GetString("ResultsOverviewOption_F_L4_C1"));
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractLevelAndResult,  ResourceLoader.GetString("ResultsOverviewOption_T_L6_C1"));
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractStakeValueResult,ResourceLoader.GetString("ResultsOverviewOption_T_L6_C2"));
            ItemDictionary.AddOrUpdate(Bm2ResultsOverviewOption.ByContractStakeResult,     ResourceLoader.GetString("ResultsOverviewOption_T_L4_C1"));
        }
    }
}
