/*
 * Wraps one deal's int[,] for native calls, marshaled as a fixed sixteen-value array.
 */
using System.Runtime.InteropServices;

namespace DdsWrapper
{
    public struct TableDeal
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[,] Deal;

        public TableDeal(int[,] deal)
        {
            this.Deal = deal;
        }
    }
}
