/*
 * Holds a batch result: 160 TableResult slots, 32 deals times 5, and a count of meaningful
 * entries.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace DdsWrapper
{
    public struct TableResults
    {
        public int NumberOfResults;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = TableDeals.FixedNumberOfDeals * 5)]
        public TableResult[] Results;

        /// <summary>
        /// Builds every slot with a 20-int array so each matches its marshaled size, while
        /// NumberOfResults holds the caller's deal count.
        /// </summary>
        public static TableResults Create(int numberOfDeals)
        {
            var tableResults = new TableResults
            {
                NumberOfResults = numberOfDeals,
                Results = Enumerable.Range(1, TableDeals.FixedNumberOfDeals * 5).Select(idx => TableResult.Create()).ToArray()
            };
            return tableResults;
        }
    }
}
