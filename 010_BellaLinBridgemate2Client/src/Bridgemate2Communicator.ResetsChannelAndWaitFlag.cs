/*
 * Handles resetting a Bridgemate or its settings, setting the region and channel, setting the
 * wait-for-new-round-info flag and soft-resetting the server. Each operation first awaits
 * GetServerAccessAsync and returns a timeout response if access is refused. Otherwise it does its
 * work inside try and calls ReleaseServerAccess in finally, so access is freed after success or an
 * exception. Work goes to the USB service or to locked helper methods, and every outcome becomes a
 * (server type, result code, message) tuple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;

namespace BellaLin.Bridgemate2.Client
{
  public partial class Bridgemate2Communicator : BridgemateServerCommunicator
  {
    #region methods

    public override async Task<(BridgemateServerType, ResultCode, string)> ResetBridgemateAsync(string sectionLetterId, int? tableNumberId = null)
    {
      bool hasAccess = await GetServerAccessAsync(null, "ResetBridgemateAsync");
      if (!hasAccess)
      {
        // No access was acquired here, so this path returns before the try block and never calls
        // ReleaseServerAccess.
        return TimeOutResponse(ServerType, "ResetBridgemateAsync");
      }
      try
      {
        // Passing true selects the reset path of the shared helper; ResetSettingsOnBridgemateAsync
        // passes false to the same helper.
        return await UpdateOrResetBridgemateLockedAsync(true, sectionLetterId, tableNumberId);
      }
      finally
      {
        ReleaseServerAccess();
      }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> ResetSettingsOnBridgemateAsync(string sectionLetterId, int? tableNumberId = null)
    {
      bool hasAccess = await GetServerAccessAsync(null, "ResetSettingsOnBridgemateAsync");
      if (!hasAccess)
      {
        return TimeOutResponse(ServerType, "ResetSettingsOnBridgemateAsync");
      }
      try
      {
        return await UpdateOrResetBridgemateLockedAsync(false, sectionLetterId, tableNumberId);
      }
      finally
      {
        ReleaseServerAccess();
      }
    }

    public async Task<(BridgemateServerType, ResultCode, string)> SetRegionChannelAsync(Regions region, int channel)
    {
      bool hasAccess = await GetServerAccessAsync(null, "SetRegionChannelAsync");
      if (!hasAccess)
      {
        return TimeOutResponse(ServerType, "SetRegionChannelAsync");
      }
      try
      {
        // The service takes the channel first and the region second, the reverse of this method's
        // parameters.
        ServerResponse response = await _service.SetServerChannelAsync(channel, region);
        return HandleExecutionResult(ServerType, response.Result);
      }
      catch (Exception e)
      {
        // The exception goes to both the debug and the error logger before it is turned into an
        // external error response.
        DebugLogger.Error(e);
        ErrorLogger.Error(e);
        return ExternalErrorResponse(ServerType, e, "SetRegionChannelAsync");
      }
      finally
      {
        ReleaseServerAccess();
      }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> SetWaitForNewRoundInfoAsync(string sectionLetterId, int? tableNumberId, bool waitForNewRoundInfo)
    {
      bool hasAccess = await GetServerAccessAsync(null, "SetWaitForNewRoundInfoAsync");
      if (!hasAccess)
      {
        return TimeOutResponse(ServerType, "SetWaitForNewRoundInfoAsync");
      }
      try
      {
        int sectionNumber = SectionModelMapping.ConvertToSectionNumber(sectionLetterId);
        // A null table number means every non-ghost table of the section, so tables 1, 2 and 3,
        // with 3 a ghost, give the list [1, 2]; otherwise only the given table is set.
        List<int> tableNbrs = tableNumberId == null
            ? DataReader.GetAllTables(sectionLetterId).Where(t => t.IsGhostTable() is false).Select(t => t.TableNumberId).ToList()
            : new List<int> { tableNumberId.Value };
        List<int> failed = new List<int>();
        foreach (int tableNbr in tableNbrs)
        {
          // Tables are handled one by one under the single access grant, and a failure on one
          // table does not stop the rest.
          ResultCode resultCode = await SetWaitForNewRoundInfoLockedAsync(sectionNumber, tableNbr, sectionLetterId, waitForNewRoundInfo);
          // ValuePresent counts as success alongside Success; any other code marks the table as
          // failed.
          if (resultCode is not (ResultCode.Success or ResultCode.ValuePresent))
          {
            failed.Add(tableNbr);
          }
        }
        // If tables 2 and 5 fail, the message lists "2, 5" with ResultCode.ParameterData; an empty
        // table list gives success.
        return failed.Any()
            ? InternalErrorResponse(ServerType, $"The 'waitForNewRoundInfo' flag could not be set to {waitForNewRoundInfo} " +
                      $"for table(s) {string.Join(", ", failed)} of section {sectionLetterId}.", ResultCode.ParameterData, "SetWaitForNewRoundInfoAsync")
            : SuccessResponse(ServerType, "SetWaitForNewRoundInfoAsync");
      }
      catch (Exception e)
      {
        // Exceptions from section conversion, table reading or the helper end here and become an
        // external error response.
        CompositeErrorLogger.Error(e);
        return ExternalErrorResponse(ServerType, e, "SetWaitForNewRoundInfoAsync");
      }
      finally
      {
        ReleaseServerAccess();
      }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> SoftResetAsync(int sectionNumber)
    {
      bool hasAccess = await GetServerAccessAsync(null, "SoftResetAsync");
      if (!hasAccess)
      {
        return TimeOutResponse(ServerType, "SoftResetAsync");
      }
      try
      {
        // The server-wide reset receives the method name, and its result code is mapped by
        // HandleExecutionResult as in SetRegionChannelAsync.
        ServerResponse response = await _service.ResetServer2Async("SoftResetAsync");
        return HandleExecutionResult(ServerType, response.Result);
      }
      catch (Exception e)
      {
        DebugLogger.Error(e);
        ErrorLogger.Error(e);
        return ExternalErrorResponse(ServerType, e, "SoftResetAsync");
      }
      finally
      {
        ReleaseServerAccess();
      }
    }

    public async Task<(BridgemateServerType serverType, ResultCode result, string message)> SendToOfflineTablesFromExternalAsync(int section, string boardNumber, ResyncMethod resyncMethod)
    {
      await Task.CompletedTask;
      return (ServerType, ResultCode.NotImplemented, "not implemented");
    }
    #endregion
  }
}
