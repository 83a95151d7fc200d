using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement, IEquatable<IServerCommunication>, IDisposable
{
    #region Interface IBridge Members

    /// <summary>
    /// The explicit interface members below only forward to the base class state, so both
    /// interfaces read and write the same values.
    /// </summary>
    bool IServerCommunication.IsInitialized => base.IsInitialized;

    ServerSyncStatus IServerCommunication.SyncStatus
    {
        get => SyncStatus;
        set => SyncStatus = value;
    }

    bool IServerCommunication.IsPaused
    {
        get => IsPaused;
        set => IsPaused = value;
    }

    bool IServerCommunication.HasError
    {
        get => HasError;
        set => HasError = value;
    }

    #endregion

    #region Interface IBridge Members

    string IBridgemateServer.TypeDescription => TypeDescription;

    ServerSyncStatus IBridgemateServer.SyncStatus
    {
        get => SyncStatus;
        set => SyncStatus = value;
    }

    string? IBridgemateServer.Registree
    {
        get => Registree;
        set => Registree = value;
    }

    bool IBridgemateServer.EnableMTP
    {
        get => EnableMTP;
        set => EnableMTP = value;
    }

    bool IBridgemateServer.PermanentMtpState
    {
        get => PermanentMtpState;
        set => PermanentMtpState = value;
    }

    bool IBridgemateServer.IsInitialized => base.IsInitialized;

    bool IBridgemateServer.IsPaused
    {
        get => IsPaused;
        set => IsPaused = value;
    }

    bool IBridgemateServer.HasError
    {
        get => HasError;
        set => HasError = value;
    }

    #endregion Interface IBridge Members

    #region ITableManagement

    /// <summary>
    /// Holds the server access lock for the whole batch. Returns ServerBusy without touching any
    /// table if the lock cannot be taken. A failed single table is only logged, so the result is
    /// Success even when every deletion failed; only an exception gives InternalError. An empty
    /// list gives Success.
    /// </summary>
    public async Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
    {
        if (!await GetServerAccessAsync())
        {
            return ResultCode.ServerBusy;
        }

        try
        {
            foreach (int tableNumber in tableNumbers)
            {
                (_, ResultCode outcome, _) = await DeleteBridgeTableAsync(section, tableNumber);
                if (outcome != ResultCode.Success)
                {
                    CompositeErrorLogger.Warn($"Deletion of table {section}{tableNumber} failed or server {ServerType}");
                }
            }

            return ResultCode.Success;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return ResultCode.InternalError;
        }
        finally
        {
            // Release runs on every path after access was granted, including exceptions, so the
            // lock is never left held by this call.
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Same pattern as deletion: one lock for all tables, per-table failures logged only, Success
    /// unless an exception escapes.
    /// </summary>
    public async Task<ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers)
    {
        if (!await GetServerAccessAsync())
        {
            return ResultCode.ServerBusy;
        }

        try
        {
            foreach (int tableNumber in tableNumbers)
            {
                (ResultCode outcome, string _) = await LogOffBridgemateLockedAsync(section, tableNumber);
                if (outcome != ResultCode.Success)
                {
                    CompositeErrorLogger.Warn($"Log off of table {section}{tableNumber} failed or server {ServerType}");
                }
            }

            return ResultCode.Success;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return ResultCode.InternalError;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<ResultCode> ResetTDCallAsync(string section, int tableNumber)
    {
        await Task.CompletedTask;
        return ResultCode.NotImplemented;
    }

    public async Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call)
    {
        await Task.CompletedTask;
        return ResultCode.NotImplemented;
    }

    /// <summary>
    /// Set the connection mode of the bridgemate to power off.
    /// This typically means that the bridgemate is set to a non scoring mode, the LCD backlight
    /// will be turned off and the scoring button will not function. To allow scoring again it
    /// needs further manipulation such as turning off / on and triggering movement.
    /// </summary>
    /// <param name="section">the section of the table</param>
    /// <param name="tableNumber">the table number for which this operation is destined</param>
    /// <returns>the result of the operation as <see cref="BM3Infrastructure.Enums.ResultCode" /></returns>
    public async Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber)
    {
        (CommunicationResult result, string resultMessage ) = await _bm3ServerClient.PutBridgemateAsync(section, tableNumber, B3I_Direction.NS, BridgemateModel.ConnectionMode.PowerOff);
        return ConvertCommunicationResult((result, resultMessage)).Item1;
    }

    /// <summary>
    /// Reset the given bridgemate explicitly to connection mode 'Detect' by sending a request
    /// to the server.
    /// </summary>
    /// <param name="section"></param>
    /// <param name="tableNumber"></param>
    /// <returns>the result of the operation as <see cref="BM3Infrastructure.Enums.ResultCode" /></returns>
    public async Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber)
    {
        (CommunicationResult result, string resultMessage) = await _bm3ServerClient.PutBridgemateAsync(section, tableNumber, B3I_Direction.NS, BridgemateModel.ConnectionMode.Detect);
        return ConvertCommunicationResult((result, resultMessage)).Item1;
    }

    /// <summary>
    /// BM3 doesn't provide a batch alternative to submitting participations to tables.
    /// We need to delete all participations first, before adding new ones.
    /// The syncontext is taking care of protecting the tables from concurrent access.
    /// </summary>
    /// <param name="sectionLetters"></param>
    /// <param name="sectionMapping"></param>
    /// <param name="caller">the caller of this method</param>
    /// <returns>
    /// A task returning  tuple  with the ResultCode and a description of 
    /// the status as string 
    /// </returns>
    private async Task<(ResultCode, string)> ReplaceParticipationsLocked(IEnumerable<string> sectionLetters, SectionModelMapping sectionMapping, [CallerMemberName] string caller = null)
    {
        DebugLogger.Debug("ReplaceParticipationsLocked called from '" + caller + "'");
        NameLogger.Debug("ReplaceParticipationsLocked called from '" + caller + "'");
        // delete first
        foreach (string letters in sectionLetters)
        {
            // All sections are cleared before any are refilled, so a section listed later never
            // loses participations that an earlier section just put in place. The outcome of each
            // delete is not checked.
            await BM3.DeleteParticipationAsync(letters);
        }

        // Sections are sent with non-combi sections first, then combi sections, each group in
        // letter order; false sorts before true, so any combi section is uploaded only after all
        // plain ones.
        foreach ((string letters, bool isCombiSection) in sectionLetters
                    .Select(l => (l, sectionMapping.GetSection(l)?.IsCombiSection ?? false))
                    .OrderBy(sectionTuple => sectionTuple.Item2)
                    .ThenBy(sectionTuple => sectionTuple.Item1))
        {
            List<ParticipationModel> participations = DataReader.GetParticipationsForSection(letters);
            if (isCombiSection)
            {
                // send participation one by one
                List<ParticipationModel> combiParticipations = participations
                    .Where(p => p.TableNumberId < 3501).ToList();
                foreach (ParticipationModel participation in combiParticipations)
                {
                    (CommunicationResult outcome, string message) =
                        await BM3.PutParticipationByModelAsync(participation);
                    // A failed participation is logged and converted, but the loop goes on with
                    // the next one, and the method still ends in a success response.
                    if (outcome != CommunicationResult.Success)
                    {
                        CompositeErrorLogger.Warn($"Adding participation {participation} failed: '{message}'");
                        NameLogger.Warn($"Adding participation {participation} failed: '{message}'");
                        (ResultCode res, string textMessage) = ConvertCommunicationResult((outcome, message));
                        InternalErrorResponse(textMessage, res);
                    }
                }
            }
            else
            {
                (CommunicationResult outcome, string message) =
                    await BM3.PutMultipleParticipationsAsync(new ParticipationsListModel(participations));
                // For a plain section the whole list goes in one request; a failure is only logged
                // and the next section is still processed.
                if (outcome != CommunicationResult.Success)
                {
                    string logMessage = $"Replacing participations for section '{letters}' failed: '{message}'";
                    CompositeErrorLogger.Warn(logMessage);
                    NameLogger.Warn(logMessage);
                }
            }
        }

        return SuccessResponse();
    }

    #endregion

    #region private helper methods

    /// <summary>
    /// Convert result of type <see cref="CommunicationResult" /> to (ServerType, <see cref="ResultCode" />, string)
    /// </summary>
    /// <param name="serverType"></param>
    /// <param name="result"></param>
    /// <returns>
    ///   the given server type,
    ///   <see cref="BM3Infrastructure.Enums.ResultCode.Success" /> if the call succeeded or an indication of the error,
    ///   string containing the error message associated with the result code or an empty string.
    /// </returns>
    private (BridgemateServerType serverType, ResultCode resultCode, string resultText) ConvertCommunicationResult(BridgemateServerType serverType, (CommunicationResult, string) result, bool isScalar = false)
    {
        (ResultCode res, string textMessage) = ConvertCommunicationResult(result);
        return (serverType, res, textMessage);
    }


    /// <summary>
    /// Interpret the given result as the expected return value of the server call and convert it into
    /// a ResultCode result for internal use.
    /// Returns
    ///   <see cref="BM3Infrastructure.Enums.ResultCode.Success" /> if a successful status was received from the call.
    ///   <see cref="BM3Infrastructure.Enums.ResultCode.InternalError" /> if the call failed internally.
    ///   An external error if the model was rejected, a not connected or not implemented response,
    ///   or a busy indication if the server was busy.
    /// </summary>
    /// <param name="result"></param>
    /// <returns>
    ///   <see cref="BM3Infrastructure.Enums.ResultCode.Success" /> if the call succeeded or an indication of the error.
    ///   string containing the error message associated with the result code or an empty string.
    /// </returns>
    protected (ResultCode resultCode, string resultText) ConvertCommunicationResult((CommunicationResult, string) result)
    {
        (ResultCode, string) converted;
        // NotSet and any unlisted value throw rather than map to a code, so the caller must always
        // pass a result that the server client has set.
        switch (result.Item1)
        {
            case CommunicationResult.NotSet:
                throw new ArgumentOutOfRangeException(nameof(result));
            case CommunicationResult.Success:
                converted = SuccessResponse();
                break;
            case CommunicationResult.InternalError:
                converted = InternalErrorResponse(result.Item2, ResultCode.InternalError);
                break;
            case CommunicationResult.InvalidModelError:
                // The server's message is wrapped in an exception so it reaches the external error
                // response.
                converted = ExternalErrorResponse(new Exception(result.Item2));
                break;
            case CommunicationResult.NotConnected:
                converted = NotConnectedResponse();
                break;
            case CommunicationResult.NotImplemented:
                converted = NotImplementedResponse();
                break;
            // Busy is reported through the internal error response but keeps ResultCode.Busy, so
            // callers can tell it apart from a plain internal error.
            case CommunicationResult.Busy:
                converted = InternalErrorResponse(result.Item2, ResultCode.Busy);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(result));
        }

        return converted;
    }

    protected (BridgemateServerType, ResultCode, string) PrependServerTypeTo((ResultCode, string) returnValue)
    {
        return (ServerType, returnValue.Item1, returnValue.Item2);
    }

#if false // repeats SetBarOrdering of Bridgemate3Communicator.ServerControl.cs
    /// <summary>
    /// Submit the given barOrderingOption to the server.
    /// </summary>
    /// <param name="option"></param>
    /// <returns>
    ///    A task returning a tuple with
    ///      the success indicator <see cref="ResultCode"/> and,
    ///      the error message on failure (as <see cref="string" />)
    ///    where the result is
    ///      <see cref="ResultCode.Success" /> if the request was successfully serviced
    ///      or an indication of the error:
    /// </returns>
    public override async Task<(BridgemateServerType ServerType, ResultCode ResultCode, string Message)> SetBarOrdering(Bm3BarOrderingOption option)
    {
        (CommunicationResult result, string message) = await _bm3ServerClient.PutBarOrderingAsync(option);
        return ConvertCommunicationResult(ServerType, (result, message));
    }
#endif

    /// <summary>
    /// Keep only the entries with a non blank section that doesn't start with a backslash,
    /// one entry per section.
    /// </summary>
    internal static IEnumerable<(string, int, bool)> FilterValidSections(IEnumerable<(string, int, bool)> unfilteredData)
    {
        // Entries whose section is blank or only whitespace are dropped, as are those starting
        // with a backslash. For duplicates, DistinctBy keeps the first entry of each section name
        // in input order, so ("A",1,true),("A",2,false) yields only ("A",1,true). The
        // first-character check looks at the untrimmed string, so " \\A" passes.
        return unfilteredData
            .Where(datum => datum.Item1.Trim().Length > 0 && datum.Item1[0] != '\\')
            .DistinctBy(datum => datum.Item1);
    }

    /// <summary>
    /// Cancels the pending update before building the failed result. If that cancel itself fails,
    /// an exception is thrown instead of returning, so callers never get a failed result while the
    /// update is still open.
    /// </summary>
    private async Task<ServerInitializationResult> CreateFailedInitializationResultAsync(
        ResultCode resultCode, string errorMessage, string modelDescription)
    {
        string errMessage = $"Upload of {modelDescription} failed with message '{errorMessage}'";
        (ResultCode res, string message) = await CancelUpdateAsync("InitializeTableDomainDataAsync");
        if (res != ResultCode.Success)
        {
            throw new Exception(
                $"InitializeTableDomainDataAsync could not be cancelled with message: {message} after an error of {errorMessage}");
        }

        // The result is marked unsuccessful and carries the upload message as its exception, under
        // the same result code.
        ServerInitializationResult result = new(ServerType, resultCode, false);
        result.SetException(result.ResultCode, new Exception(errMessage));
        return result;
    }

    private async Task<(bool, (ResultCode, string))> CancelUpdateIfFailedAsync((ResultCode, string) result)
    {
        // On failure the update is cancelled and the original result is passed back unchanged with
        // false. The outcome of the cancel is ignored.
        if (result.Item1 != ResultCode.Success)
        {
            await CancelUpdateAsync("UpdateSingleTableDomainDataAsync");
            return (false, result);
        }

        return (true, result);
    }

    private static string GetSwappedPlayerNumber(B3I_Direction position, IEnumerable<ParticipationModel> swappedParticipations)
    {
        // SingleOrDefault throws if two swapped participations share the position. An empty string
        // is returned when none matches.
        return swappedParticipations.SingleOrDefault(p => p.Position == position)?.PlayerNumberId ?? "";
    }

    #endregion

    #region Equality Compare Members

    /// <summary>
    /// Two communicators count as equal when their server types match, whatever their other state.
    /// </summary>
    public bool Equals(IServerCommunication? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        return ServerType == other.ServerType;
    }

    #endregion

    public void Dispose()
    {
    }
}
