/*
 * Adds to the partial communicator class a protected enum with three values: All, BM2 and BM3.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    protected enum BmType
    {
        All = 0,
        BM2 = 1,
        BM3 = 2
    }
}
