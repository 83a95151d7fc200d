/*
 * Holds one table of 20 native result integers and reshapes it into a 5 by 4 grid.
 */
using System;
using System.Runtime.InteropServices;

namespace DdsWrapper
{
    public struct TableResult
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public int[] Results;

        public static TableResult Create()
        {
            var results = new TableResult
            {
                Results = new int[20]
            };
            return results;
        }

        /// <summary>
        /// Fills row by row: entry i goes to row i / 4 and column i % 4, so entry 13 lands at row
        /// 3, column 1.
        /// </summary>
        public int[,] ConvertToTwoDimensionalArray()
        {
            var results = new int[5, 4];
            for (var i = 0; i < 20; i++)
            {
                var row = ( int ) Math.Floor(( double ) i / 4);
                var column = i % 4;
                results[row, column] = this.Results[i];
            }

            return results;
        }
    }
}
