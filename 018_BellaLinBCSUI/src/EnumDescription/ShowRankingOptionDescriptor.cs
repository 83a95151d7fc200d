/*
 * Supplies localized texts for the three Bm2ShowRankingOption values, held in a single lazily
 * created instance.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.EnumDescription
{
    public class ShowRankingOptionDescriptor : WinUIEnumDescriptor<Bm2ShowRankingOption>
    {
        private static ShowRankingOptionDescriptor _instance;

        /// <summary>
        /// Instance is a method here, while the TD-call and Wi-Fi descriptors expose it as a
        /// property. Callers must write Instance().
        /// </summary>
        public static ShowRankingOptionDescriptor Instance()
        {
            if (_instance == null)
            {
                _instance = new ShowRankingOptionDescriptor();
            }


            return _instance;
        }


        /// <summary>
        /// Private, so Instance() is the only way to obtain one.
        /// </summary>
        private ShowRankingOptionDescriptor()
        {
        }

        protected override void FillDescriptions()
        {
            // Items are appended in call order, starting with DoNotShow; each text comes from its
            // own resource key.
            Items.Add(new EnumDescriptionItem<Bm2ShowRankingOption>(Bm2ShowRankingOption.DoNotShow,           ResourceLoader.GetString("ShowRankingOption_DoNotShow")));
            Items.Add(new EnumDescriptionItem<Bm2ShowRankingOption>(Bm2ShowRankingOption.ShowAfterEachRound,   ResourceLoader.GetString("ShowRankingOption_ShowAfterEachRound")));
            Items.Add(new EnumDescriptionItem<Bm2ShowRankingOption>(Bm2ShowRankingOption.ShowAfterLastRoundOnly,ResourceLoader.GetString("ShowRankingOption_ShowAfterLastRoundOnly")));
        }


    }
}
