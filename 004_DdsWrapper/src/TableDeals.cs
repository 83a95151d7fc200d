/*
 * Packs exactly 32 TableDeal entries for one batch call; Create fills every slot and sets
 * NumberOfDeals to 32.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace DdsWrapper
{
    public struct TableDeals
    {
        /// <summary>
        /// Callers pad shorter batches to this size because the marshaled array is fixed at 32.
        /// </summary>
        public const int FixedNumberOfDeals = 32;
        public int NumberOfDeals;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FixedNumberOfDeals)]
        public TableDeal[] Deals;

        public static TableDeals Create()
        {
            var tableDeals = new TableDeals
            {
                NumberOfDeals = FixedNumberOfDeals,
                Deals = Enumerable.Range(1, FixedNumberOfDeals).Select(counter => new TableDeal()).ToArray()
            };
            return tableDeals;
        }
    }
}
