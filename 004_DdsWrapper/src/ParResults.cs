/*
 * Defines the par result structs filled by the native side; ParResultsMasterSides holds two
 * ParResultsMaster entries, each with a score, a number and ten ContractType slots.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace DdsWrapper
{
    public struct ParResultsMasterSides
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ParResultsMaster[] MasterResults;

        /// <summary>
        /// Fills both slots so the array length matches the marshaled size of two.
        /// </summary>
        public static ParResultsMasterSides Create()
        {
            var results = new ParResultsMasterSides
            {
                MasterResults = new[]
                {
                    new ParResultsMaster(),
                    new ParResultsMaster()
                }
            };
            return results;
        }
    }

    public struct ParResultsMaster
    {
        [MarshalAs(UnmanagedType.I4)]
        public int Score;
        [MarshalAs(UnmanagedType.I4)]
        public int Number;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public ContractType[] ContractTypes;

        /// <summary>
        /// Builds all ten ContractType slots so the array matches its fixed marshaled size.
        /// </summary>
        public static ParResultsMaster Create()
        {
            var results = new ParResultsMaster
            {
                ContractTypes = Enumerable.Range(1, 10).Select(idx => new ContractType()).ToArray()
            };
            return results;
        }
    }
}
