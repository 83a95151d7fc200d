/*
 * Exposes a native double dummy solver to COM and .NET callers through DDSCOMWrapper, which picks
 * a 64-bit or 32-bit native binding when constructed and forwards every call to it. Both bindings
 * declare largely the same native entry points, differing mainly in library name, and on
 * non-Windows systems the 64-bit binding can redirect its name to a system solver library. A
 * single deal goes through CalcDDtable and then Par, and its 20 result integers are reshaped into
 * a 5 by 4 grid. A batch of up to 32 deals is padded to exactly 32 for CalcAllTables, and the
 * results of the real deals are then passed one by one to SidesParBin. Several enums are passed to
 * or cast from native integers, so their numbers matter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace DdsWrapper
{
    /// <summary>
    /// ComClass takes the three id constants below, and ClassInterfaceType.None stops an automatic
    /// class interface, so COM clients reach the object only through the interfaces it implements.
    /// </summary>
    [
        Guid(DDSCOMWrapper.ClassId),
        ClassInterface(ClassInterfaceType.None),
        ComClass(DDSCOMWrapper.ClassId, DDSCOMWrapper.InterfaceId, DDSCOMWrapper.EventsId)
    ]
    public class DDSCOMWrapper : DDSCOMWrapper._DDSCOMWrapper, DDSCOMWrapper.IDDSWrapper
    {
        /// <summary>
        /// These ids name the class, its dispatch interface and its events to COM; changing any of
        /// them breaks existing registrations.
        /// </summary>
        public const string ClassId = "43a37ceb-2257-4fc7-8e08-918293011076";
        public const string InterfaceId = "277d2df0-7ca3-454e-9162-8c7e4f85733f";
        public const string EventsId = "e8904f77-4740-476d-8f2f-d5586397d2e5";

        #region Interfaces

        /// <summary>
        /// The DispId values fix each member's dispatch number for late-bound COM callers, so they
        /// must stay stable once clients use them.
        /// </summary>
        [Guid(InterfaceId)]
        [ComVisible(true)]
        public interface _DDSCOMWrapper
        {
            [DispId(1)]
            ReturnCode CalculateDeal(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability);

            [DispId(2)]
            (TableResults, List<ParResultsMasterSides> parResultsMasterSides)
                CalculateDeals(IEnumerable<int[,]> deals, Vulnerable vulnerability);

            [DispId(3)]
            ReturnCode CalculateDealInverted(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability);

            [DispId(4)]
            ReturnCode CalculateContinuations(Deal deal, int target, int solutions, int mode,
                ref FutureTricks futureTricks, int threadIndex = 0);

            [DispId(5)]
            ReturnCode CalculateContinuations(DealPbn deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
                int threadIndex = 0);

            [DispId(6)]
            void ReclameMemory();
        }

        #endregion

        #region Enums
        /// <summary>
        /// Native return values are cast straight to this enum, so NoFault must stay 1 and each
        /// code must keep its number; a native code not listed here still casts, it just has no
        /// name.
        /// </summary>
        public enum ReturnCode
        {
            NoFault = 1,
            /// <summary>
            ///     other errors are not expected
            /// </summary>
            UnknownFault = -1,
            /// <summary>
            ///     no cards are held
            /// </summary>
            ZeroCards = -2,
            /// <summary>
            ///     target is higher than number of tricks remaining
            /// </summary>
            TargetToHigh = -3,
            /// <summary>
            ///     cards are duplicated between and within hands
            /// </summary>
            DuplicateCards = -4,
            /// <summary>
            ///     target is less than -1
            /// </summary>
            TargetWrongLo = -5,
            /// <summary>
            ///     target is more than tricks remaining
            /// </summary>
            TargetWrongHi = -7,
            /// <summary>
            ///     solutions parameter was not 1, 2, or 3
            /// </summary>
            SolnsWrong = -8,
            /// <summary>
            ///     too many cards are held in a suit
            /// </summary>
            TooManyCards = -10
        }

        /// <summary>
        /// Passed to the native calls as a plain integer, so the order counts: None is 0, Both 1,
        /// NSOnly 2, EWOnly 3, and Ignore is -1.
        /// </summary>
        public enum Vulnerable
        {
            Ignore = -1,
            None,
            Both,
            NSOnly,
            EWOnly
        }
        
        /// <summary>
        /// Unlike Suit below, NoTrump comes first here at 0 and Clubs is 4, so the two orders must
        /// not be mixed when converting between them.
        /// </summary>
        public enum ParDenom
        {
            NotSet = -1,
            NoTrump = 0,
            Spades,
            Hearts,
            Diamonds,
            Clubs,
        }
        
        /// <summary>
        ///     Spades is 0
        ///     NoTrump is 4
        /// </summary>
        public enum Suit
        {
            NotSet = -1,
            Spades,
            Hearts,
            Diamonds,
            Clubs,
            NoTrump
        }

        /// <summary>
        /// Implicit values run North 0, East 1, South 2, West 3.
        /// </summary>
        public enum Hand
        {
            North,
            East,
            South,
            West
        }

        public enum Side
        {
            NS,
            EW
        }

        /// <summary>
        /// Each member's number equals its rank, from Two at 2 up to Ace at 14, so Jack is 11 and
        /// King is 13.
        /// </summary>
        public enum CardValue
        {
            Two = 2,
            Three,
            Four,
            Five,
            Six,
            Seven,
            Eight,
            Nine,
            Ten,
            Jack,
            Queen,
            King,
            Ace
        }

        #endregion
        
        #region IDDSWrapper

        /// <summary>
        /// Binds to dds64.dll; DDSCOMWrapper uses it in 64-bit processes, and its static
        /// constructor runs before any of its extern methods is first called, so any redirect is in
        /// place by then.
        /// </summary>
        public class DDS64Wrapper : IDDSWrapper
        {
            /// <summary>
            /// Handle of the opened system library; it stays zero on Windows or when libdds.so.0
            /// cannot be opened.
            /// </summary>
            private static readonly IntPtr Library;

            // Off Windows, dds64.dll is the system's DDS solver (libdds.so.0), opened once by its own name. Opened
            // after start, its own exit code would run after its static data is gone, so it is closed at process
            // exit; that needs its thread library (the one Debian 12's libdds0 links) opened first, which would
            // otherwise keep it loaded, and its OpenMP library too, whose idle threads would otherwise run on in
            // unmapped code.
            static DDS64Wrapper()
            {
                if (OperatingSystem.IsWindows())
                    return;
                // The results of these two loads are ignored, so a missing library here does not
                // stop the solver from being tried.
                NativeLibrary.TryLoad("libboost_thread.so.1.74.0", out _);
                NativeLibrary.TryLoad("libgomp.so.1", out _);
                // If the solver cannot be opened, no resolver is installed and dds64.dll is looked
                // up the default way.
                if (!NativeLibrary.TryLoad("libdds.so.0", out Library))
                    return;
                // The resolver answers only for dds64.dll; returning IntPtr.Zero for any other
                // name, dds32.dll included, leaves that lookup to the runtime's normal search.
                NativeLibrary.SetDllImportResolver(typeof(DDS64Wrapper).Assembly, (name, assembly, path) => name == "dds64.dll" ? Library : IntPtr.Zero);
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => NativeLibrary.Free(Library);
            }

            /// <summary>
            /// Struct arguments go by ref where the solver writes results back, as into the
            /// 20-integer table here, and the StdCall convention has to match the native exports.
            /// </summary>
            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int CalcDDtable(TableDeal deal, ref TableResult results);

            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int Par(
                ref TableResult results,
                ref ParResult pars,
                Vulnerable vulnerability
            );

            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int DealerParBin(ref TableResult result, ref ParResultsMaster pars, Vulnerable vulnerability);

            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SidesParBin(ref TableResult result, ref ParResultsMasterSides pars, Vulnerable vulnerability);

            /// <summary>
            /// Expects deals padded to 32 entries and results sized to 160 TableResult slots, the
            /// fixed sizes those structs marshal.
            /// </summary>
            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int CalcAllTables(
                ref TableDeals deals,
                int mode,
                int[] trumpFilter,
                ref TableResults results,
                ref AllParResults parScores
            );

            /// <summary>
            /// threadIndex is handed to the solver unchanged; the wrapper methods default it to 0.
            /// </summary>
            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SolveBoard(
                Deal deal,
                int target,
                int solutions,
                int mode,
                ref FutureTricks futureTricks, int threadIndex
            );

            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SolveBoardPBN(
                DealPbn deal,
                int target,
                int solutions,
                int mode,
                ref FutureTricks futureTricks,
                int threadIndex
            );

            [DllImport("dds64.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern void FreeMemory();

            /// <summary>
            /// Returns the table code when CalcDDtable fails, leaving resultsByDenomination as
            /// passed; otherwise returns Par's code, and the grid is replaced whether or not Par
            /// succeeds.
            /// </summary>
            public ReturnCode CalculateDeal(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
            {
                var tableDeal = new TableDeal
                {
                    Deal = deal
                };
                // The 20-slot array has to exist before the call so the marshaled buffer has its
                // fixed size.
                var results = new TableResult
                {
                    Results = new int[20]
                };

                // A failing table calculation is returned before Par runs on an empty table.
                var tableCode = CalcDDtable(tableDeal, ref results);
                if (tableCode != (int) ReturnCode.NoFault)
                {
                    return (ReturnCode) tableCode;
                }
                var parResults = ParResult.Create();
                var returnCode = Par(ref results, ref parResults, vulnerability);
                resultsByDenomination = results.ConvertToTwoDimensionalArray();
                return (ReturnCode) returnCode;
            }
            /// <summary>
            /// Solves up to 32 deals in one native call and returns the table results plus one par
            /// entry for each deal whose SidesParBin call succeeded, so the list can be shorter
            /// than the deal count and its positions then no longer line up with the deals. More
            /// than 32 deals or a failing native call throws InvalidOperationException, and an
            /// empty sequence throws from First.
            /// </summary>
            public (TableResults, List<ParResultsMasterSides> parResultsMasterSides)
                CalculateDeals(IEnumerable<int[,]> deals, Vulnerable vulnerability)
            {
                // deals is enumerated here, again by First and again by Select, so a lazily built
                // sequence is produced three times.
                var count = deals.ToList().Count;
                if (count > 32)
                {
                    throw new InvalidOperationException($"The number of deals passed for multithreaded analysis cannot exceed { 32 }");
                }

                var tableDeals = TableDeals.Create();
                var firstDeal = deals.First();
                // Pads to exactly 32 entries with copies of the first deal to match the fixed
                // marshaled size: with 3 deals, Range(1, 29) adds 29 copies, and with 32 deals it
                // adds none. The copies are solved too, but their results are never read.
                tableDeals.Deals = deals.Select(dl => new TableDeal(dl))
                    .Concat(Enumerable.Range(1, ( 32 - count )).Select(idx => new TableDeal(firstDeal))).ToArray();

                // The result array holds 160 entries; the native call overwrites NumberOfResults
                // with its count of solved boards, so the real count is set back afterwards.
                var results = TableResults.Create(count);
                var parScores = AllParResults.Create();
                var trumpFilter = new int[5];
                var sw = new Stopwatch();
                sw.Start();
                // The vulnerability goes in as the mode argument, cast to its integer value.
                var tableCode = CalcAllTables(ref tableDeals, ( int ) vulnerability, trumpFilter, ref results, ref parScores);
                if (tableCode != (int) ReturnCode.NoFault)
                {
                    throw new InvalidOperationException($"The double dummy analysis of the deals failed with return code {(ReturnCode) tableCode}");
                }
                sw.Stop();
                results.NumberOfResults = count;
                var resultsCollection = new List<ParResultsMasterSides>();
                // Only the first count tables belong to real deals; the results for the padding
                // copies are skipped.
                foreach (var tableResult in results.Results.Take(count))
                {
                    // A foreach variable cannot be passed by ref, so the table is copied to a
                    // local first.
                    var result = tableResult;
                    var parResults = ParResultsMasterSides.Create();
                    var returnCode = SidesParBin(ref result, ref parResults, vulnerability);
                    if (returnCode == 1) // DDs has returned 1, a success
                    {
                        resultsCollection.Add(parResults);
                    }
                }

                return (results, resultsCollection);
            }

            /// <summary>
            /// Builds the grid as CalculateDeal does, then rotates its rows so the last row moves
            /// to the top and the others shift down by one. With rows A B C D E, the swaps at i =
            /// 4, 3, 2, 1 give A B C E D, A B E C D, A E B C D and then E A B C D. On failure the
            /// code is returned and the grid is left as CalculateDeal left it.
            /// </summary>
            public ReturnCode CalculateDealInverted(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
            {
                var returnCode = CalculateDeal(deal, ref resultsByDenomination, vulnerability);
                if (returnCode != ReturnCode.NoFault)
                {
                    return returnCode;
                }

                var lastRow = resultsByDenomination.GetLength(0) - 1;

                for (var i = lastRow; i > 0; i--)
                {
                    // Each step swaps row i with row i - 1 through a four-value temporary, one
                    // value for each column of the 4-column grid.
                    var tempRow = new[] { resultsByDenomination[i, 0], resultsByDenomination[i, 1], resultsByDenomination[i, 2], resultsByDenomination[i, 3] };
                    resultsByDenomination[i, 0] = resultsByDenomination[i - 1, 0];
                    resultsByDenomination[i, 1] = resultsByDenomination[i - 1, 1];
                    resultsByDenomination[i, 2] = resultsByDenomination[i - 1, 2];
                    resultsByDenomination[i, 3] = resultsByDenomination[i - 1, 3];
                    resultsByDenomination[i - 1, 0] = tempRow[0];
                    resultsByDenomination[i - 1, 1] = tempRow[1];
                    resultsByDenomination[i - 1, 2] = tempRow[2];
                    resultsByDenomination[i - 1, 3] = tempRow[3];
                }

                return returnCode;
            }

            /// <summary>
            /// Passes the arguments straight to SolveBoard, which fills futureTricks, and casts its
            /// integer result to ReturnCode.
            /// </summary>
            public ReturnCode CalculateContinuations(Deal deal, int target, int solutions, int mode,
                ref FutureTricks futureTricks,
                int threadIndex = 0)
            {
                var dds64Response = SolveBoard(deal, target, solutions, mode, ref futureTricks, threadIndex);
                return (ReturnCode) dds64Response;
            }

            /// <summary>
            /// The same pass-through as above, using the DealPbn form and SolveBoardPBN.
            /// </summary>
            public ReturnCode CalculateContinuations(DealPbn deal, int target, int solutions, int mode,
                ref FutureTricks futureTricks,
                int threadIndex = 0)
            {
                var dds64Response = SolveBoardPBN(deal, target, solutions, mode, ref futureTricks, threadIndex);
                return (ReturnCode) dds64Response;
            }

            public void ReclameMemory()
            {
            }
        }

        /// <summary>
        /// Binds the same operations to dds32.dll for 32-bit processes; nothing redirects its
        /// library name, and its DealerParBin declaration also takes a dealer argument.
        /// </summary>
        public class DDS32Wrapper : IDDSWrapper
        {
            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int CalcDDtable(TableDeal deal, ref TableResult results);

            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int Par(
                ref TableResult results,
                ref ParResult pars,
                Vulnerable vulnerability
            );
            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int DealerParBin(ref TableResult result, ref ParResultsMaster pars, int dealer, Vulnerable vulnerability);
            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SidesParBin(ref TableResult result, ref ParResultsMasterSides pars, Vulnerable vulnerability);

            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int CalcAllTables(
                ref TableDeals deals,
                int mode,
                int[] trumpFilter,
                ref TableResults results,
                ref AllParResults parScores
            );

            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SolveBoard(
                Deal deal,
                int target,
                int solutions,
                int mode,
                ref FutureTricks futureTricks, int threadIndex
            );

            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern int SolveBoardPBN(
                DealPbn deal,
                int target,
                int solutions,
                int mode,
                ref FutureTricks futureTricks,
                int threadIndex
            );

            [DllImport("dds32.dll", CallingConvention = CallingConvention.StdCall)]
            public static extern void FreeMemory();

            /// <summary>
            /// Follows the same steps as the 64-bit CalculateDeal: it returns early on a failing
            /// table code, and otherwise returns Par's code with the grid replaced.
            /// </summary>
            public ReturnCode CalculateDeal(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
            {
                
                var tableDeal = new TableDeal
                {
                    Deal = deal
                };
                var results = new TableResult
                {
                    Results = new int[20]
                };

                var tableCode = CalcDDtable(tableDeal, ref results);
                if (tableCode != (int) ReturnCode.NoFault)
                {
                    return (ReturnCode) tableCode;
                }
                var parResults = ParResult.Create();
                var returnCode = Par(ref results, ref parResults, vulnerability);
                resultsByDenomination = results.ConvertToTwoDimensionalArray();
               
                return (ReturnCode) returnCode;
            }

            /// <summary>
            /// Follows the same batch steps as the 64-bit version: at most 32 deals, padded to 32
            /// with copies of the first, with only the first count results sent to SidesParBin and
            /// any failures left out of the list.
            /// </summary>
            public (TableResults, List<ParResultsMasterSides> parResultsMasterSides)
                CalculateDeals(IEnumerable<int[,]> deals, Vulnerable vulnerability)
            {
                var count = deals.ToList().Count;
                if (count > 32)
                {
                    throw new InvalidOperationException($"The number of deals passed for multithreaded analysis cannot exceed { 32 }");
                }

                var tableDeals = TableDeals.Create();
                var firstDeal = deals.First();
                tableDeals.Deals = deals.Select(dl => new TableDeal(dl))
                    .Concat(Enumerable.Range(1, ( 32 - count )).Select(idx => new TableDeal(firstDeal))).ToArray();

                var results = TableResults.Create(count);
                var parScores = AllParResults.Create();
                var trumpFilter = new int[5];

                var sw = new Stopwatch();
                sw.Start();

                var tableCode = CalcAllTables(ref tableDeals, (int) vulnerability, trumpFilter, ref results, ref parScores);
                if (tableCode != (int) ReturnCode.NoFault)
                {
                    throw new InvalidOperationException($"The double dummy analysis of the deals failed with return code {(ReturnCode) tableCode}");
                }

                sw.Stop();
                results.NumberOfResults = count;
                var resultsCollection = new List<ParResultsMasterSides>();
                foreach (var tableResult in results.Results.Take(count))
                {
                    var result = tableResult;
                    var parResults = ParResultsMasterSides.Create();
                    var returnCode = SidesParBin(ref result, ref parResults, vulnerability);
                    if (returnCode == 1) // DDs has returned 1, a success
                    {
                        resultsCollection.Add(parResults);
                    }
                }

                return (results, resultsCollection);
            }

            /// <summary>
            /// Applies the same row rotation as the 64-bit version, so the last row moves to the
            /// top and every other row moves down by one.
            /// </summary>
            public ReturnCode CalculateDealInverted(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
            {
                var returnCode = CalculateDeal(deal, ref resultsByDenomination, vulnerability);
                if (returnCode != ReturnCode.NoFault)
                {
                    return returnCode;
                }

                var lastRow = resultsByDenomination.GetLength(0) - 1;

                for (var i = lastRow; i > 0; i--)
                {
                    var tempRow = new[] { resultsByDenomination[i, 0], resultsByDenomination[i, 1], resultsByDenomination[i, 2], resultsByDenomination[i, 3] };
                    resultsByDenomination[i, 0] = resultsByDenomination[i - 1, 0];
                    resultsByDenomination[i, 1] = resultsByDenomination[i - 1, 1];
                    resultsByDenomination[i, 2] = resultsByDenomination[i - 1, 2];
                    resultsByDenomination[i, 3] = resultsByDenomination[i - 1, 3];
                    resultsByDenomination[i - 1, 0] = tempRow[0];
                    resultsByDenomination[i - 1, 1] = tempRow[1];
                    resultsByDenomination[i - 1, 2] = tempRow[2];
                    resultsByDenomination[i - 1, 3] = tempRow[3];
                }

                return returnCode;
            }

            /// <summary>
            /// Passes the arguments through to SolveBoard in dds32.dll and casts its result to
            /// ReturnCode.
            /// </summary>
            public ReturnCode CalculateContinuations(Deal deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
                int threadIndex = 0)
            {
                var dds32Response = SolveBoard(deal, target, solutions, mode, ref futureTricks, threadIndex);
                return (ReturnCode) dds32Response;
            }

            public ReturnCode CalculateContinuations(DealPbn deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
                int threadIndex = 0)
            {
                var dds32Response = SolveBoardPBN(deal, target, solutions, mode, ref futureTricks, threadIndex);
                return (ReturnCode) dds32Response;
            }

            public void ReclameMemory()
            {
            }
        }

        /// <summary>
        /// Shared by both bindings so DDSCOMWrapper can hold either one; the threadIndex default of
        /// 0 declared here is what callers get when they call through this interface type.
        /// </summary>
        public interface IDDSWrapper
        {
            ReturnCode CalculateDeal(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability);

            (TableResults, List<ParResultsMasterSides> parResultsMasterSides)
                CalculateDeals(IEnumerable<int[,]> deals, Vulnerable vulnerability);

            ReturnCode CalculateDealInverted(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability);

            ReturnCode CalculateContinuations(Deal deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
                int threadIndex = 0);

            ReturnCode CalculateContinuations(DealPbn deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
                int threadIndex = 0);

            void ReclameMemory();
        }

        /// <summary>
        /// Set once in the constructor and never replaced; every public method forwards to it.
        /// </summary>
        private IDDSWrapper _ddsWrapper;

        /// <summary>
        /// Picks the binding by process bitness alone, using dds64.dll in a 64-bit process and
        /// dds32.dll otherwise, and that choice lasts for the life of the instance.
        /// </summary>
        public DDSCOMWrapper()
        {
            if (Environment.Is64BitProcess)
            {
                _ddsWrapper = new DDS64Wrapper();
                return;
            }

            _ddsWrapper = new DDS32Wrapper();
        }

        /// <summary>
        /// This method and those below forward their arguments unchanged, ref parameters included,
        /// so results come back exactly as the chosen binding produced them.
        /// </summary>
        public ReturnCode CalculateDeal(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
        {
            return _ddsWrapper.CalculateDeal(deal, ref resultsByDenomination, vulnerability);
        }

        public (TableResults, List<ParResultsMasterSides> parResultsMasterSides)
            CalculateDeals(IEnumerable<int[,]> deals, Vulnerable vulnerability)
        {
            return _ddsWrapper.CalculateDeals(deals, vulnerability);
        }

        public ReturnCode CalculateDealInverted(int[,] deal, ref int[,] resultsByDenomination, Vulnerable vulnerability)
        {
            return _ddsWrapper.CalculateDealInverted(deal, ref resultsByDenomination, vulnerability);
        }

        public ReturnCode CalculateContinuations(Deal deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
            int threadIndex = 0)
        {
            return _ddsWrapper.CalculateContinuations(deal, target, solutions, mode, ref futureTricks, threadIndex);
        }

        public ReturnCode CalculateContinuations(DealPbn deal, int target, int solutions, int mode, ref FutureTricks futureTricks,
            int threadIndex = 0)
        {
            return _ddsWrapper.CalculateContinuations(deal, target, solutions, mode, ref futureTricks, threadIndex);
        }

        public void ReclameMemory()
        {
            _ddsWrapper.ReclameMemory();
        }

        #endregion
    }
}
