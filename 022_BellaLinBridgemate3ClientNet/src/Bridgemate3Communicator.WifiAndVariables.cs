using BellaLin.Framework.Net5.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;
using System.Runtime.CompilerServices;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
#if false // repeats SetDateTimeLocked of Bridgemate3Communicator.ServerControl.cs
    /// <summary>
    /// Expects the caller to already hold server access, as the Locked suffix says; it takes no
    /// lock itself.
    /// </summary>
    private async Task<(BridgemateServerType serverType, ResultCode resultCode, string resultText)>
        SetDateTimeLocked(DateTime? dateTime = default, string timeZone = default)
    {
        try
        {
            await _bm3ServerClient.SetDateTimeAsync(dateTime, timeZone);
            return SuccessResponse(nameof(SetDateTimeLocked));
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ex, nameof(SetDateTimeLocked));
        }
    }
#endif
    
    /// <summary>
    /// Polls the pending scan rather than awaiting it, so progress can be reported and the caller
    /// can abandon the wait. The scan itself is not cancelled and keeps running on the server
    /// client.
    /// </summary>
    public async Task<(ResultCode resultCode, List<(string ssid, int quality, bool isProtected)>? wifiInfo)> GetWifiDataAsync(bool pollOnce,
        CancellationToken cancellationToken, byte? timeOutInSeconds = default, IProgress<int>? pollingProgressReporter = default)
    {
        // The timeout defaults to 25 seconds when none is given.
        var gotResultTask = _bm3ServerClient.GetWifiNetworks(timeOutInSeconds ?? 25).GetAwaiter();
        while (!gotResultTask.IsCompleted)
        {
            // With pollOnce false the delay ignores the token, so cancellation is noticed at most
            // about a second late; with pollOnce true the delay itself throws
            // TaskCanceledException when cancelled.
            if (!pollOnce)
            {
                await Task.Delay(1000);
            }
            else await Task.Delay(500, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
                return new(ResultCode.Aborted, null);
            // Progress is always reported as 0; it only signals that the wait is still alive.
            pollingProgressReporter?.Report(0);
        }

        // Reached only once the task has completed, so GetResult does not block and rethrows any
        // fault from the scan.
        return gotResultTask.GetResult();
    }

    public async Task<(ResultCode resultCode, string resultText)> SetWifiNetwork(string accesspointName, string password)
    {
        DebugLogger.Debug("Enter SetWifiNetwork");
        if (!await GetServerAccessAsync(caller: nameof(SetWifiNetwork)))
            return TimeOutResponse(nameof(SetWifiNetwork));
        
        try
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            // The wireless radio must be powered on before a network can be configured; each later
            // step runs only if the one before it succeeded.
            var commResult = await _bm3ServerClient.WifiPower(WifiPowerRequest.PowerMode.ON);
            if (commResult.Item1 == CommunicationResult.Success)
            {
                // An empty or null password selects an open network, anything else WPA2.
                var authType = password.IsNullOrEmpty()
                    ? SetNetworkConfigRequest.AuthenticationType.Open
                    : SetNetworkConfigRequest.AuthenticationType.WPA2;
                commResult = await _bm3ServerClient.SetNetworkConfigAsync(accesspointName, password, authType, 0, 0);
                if (commResult.Item1 == CommunicationResult.Success)
                {
                    // A failure here is only logged; the connect attempt still runs and its result
                    // becomes the returned result.
                    commResult = await _bm3ServerClient.SetWifiNetworkDataAsync(accesspointName, password);
                    if (commResult.Item1 == CommunicationResult.Success)
                        DebugLogger.Debug($"{commResult.Item1}: '{commResult.Item2}'");
                    else
                        CompositeErrorLogger.Error($"{commResult.Item1}: '{commResult.Item2}'");
                    commResult = await _bm3ServerClient.WifiConnectAsync(accesspointName);
                }
                else
                {
                    CompositeErrorLogger.Error("");
                }
            }
            else
                CompositeErrorLogger.Error($"{commResult.Item1}: '{commResult.Item2}'");
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            // The method returns the result of the last step reached, so a failure in power or
            // config is reported from that step.
            return ConvertCommunicationResult(commResult);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return new(ResultCode.ServerError, ex.Message);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// On an access timeout returns Unknown with empty strings, unlike the other wrappers, which
    /// report a timeout.
    /// </summary>
    public async Task<(ResultCode resultCode, string resultText, string accessPointName, string auth)> GetConfiguredWifiNetwork()
    {
        if (!await GetServerAccessAsync(caller: nameof(GetConfiguredWifiNetwork)))
            return new(ResultCode.Unknown, "", "", "");
        
        try
        {
            var result = await _bm3ServerClient.GetConfiguredWifiNetworkAsync();
            var resultCode = ConvertCommunicationResult((result.Item1, result.Item2));
            return (resultCode.resultCode, resultCode.Item2, result.Item3, result.Item4);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return new(ResultCode.ServerError, ex.Message, "", "");
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Runs without taking server access, so it can overlap other calls that do hold it.
    /// </summary>
    public async Task<(ResultCode resultCode, string resultText, CurrentWifiNetworkInfo? info)> GetCurrentWifiConnectionData()
    {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
        var result = await _bm3ServerClient.GetCurrentWifiNetworkInfo();
#pragma warning restore CS8602 // Dereference of a possibly null reference.
        var resultCode = ConvertCommunicationResult((result.Item1, result.Item2));
        return (resultCode.resultCode, resultCode.Item2, result.Item3);
    }
    
    public async Task<(ResultCode resultCode, string resultText)> SetLoggingToTrace()
    {
        var settings = new Dictionary<ServerVariableKeys, ServerVariableValues>()
        {
            { ServerVariableKeys.FileLogLevel, ServerVariableValues.LogTrace }
        };
        return await SetVariables(settings).ConfigureAwait(false);
    }

    public async Task<(ResultCode resultCode, string resultText)> SetLoggingToInfo()
    {
        var settings = new Dictionary<ServerVariableKeys, ServerVariableValues>()
        {
            { ServerVariableKeys.FileLogLevel, ServerVariableValues.LogInfo }
        };
        return await SetVariables(settings).ConfigureAwait(false);
    }
    
    public async Task<(ResultCode resultCode, string resultText)> SetString(string text)
    {
        return await SetVariable(ServerVariableKey.TestString, text).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Sends all given settings in one request.
    /// </summary>
    private async Task<(ResultCode resultCode, string resultText)> SetVariables(IDictionary<ServerVariableKeys, ServerVariableValues> settings)
    {
        var result = await _bm3ServerClient.SetVariables(settings).ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }

    public async Task<(ResultCode resultCode, string resultText)> SetVariable(string key, string value)
    {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
        var settings = new Dictionary<string, string>() {{key, value}};
        var result = await _bm3ServerClient.SetVariablesAsync(settings).ConfigureAwait(false);
#pragma warning restore CS8602 // Dereference of a possibly null reference.
        return ConvertCommunicationResult(result);
    }
    
    /// <summary>
    /// Single-key form of RemoveServerVariables, sharing its access handling.
    /// </summary>
    public async Task<(bool success, string resultText)> RemoveServerVariable(string key)
    {
        return await RemoveServerVariables(new[] { key });
    }
    
    public async Task<(bool success, string resultText)> RemoveServerVariables(IEnumerable<string> keys)
    {
        if (!await GetServerAccessAsync(caller: nameof(RemoveServerVariables)))
            return (false, "Could not get server access (timeout)");

        try
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            var result = await _bm3ServerClient.RemoveVariables(keys.ToList());
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            return (result.Item1 == CommunicationResult.Success, result.Item2);
        }
        catch (Exception ex)
        {
            return (false, ex.Message);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
    
    /// <summary>
    /// Yields null for the value when the server returns no values, since FirstOrDefault is used on
    /// an empty list.
    /// </summary>
    public async Task<(bool success, string resultText, string value)> GetServerVariable(string key)
    {
        var result = await GetServerVariables(new[] { key });
        return (result.success, result.resultText, result.values.FirstOrDefault());
    }

    /// <summary>
    /// Errors and access timeouts come back as a failed result with an empty list instead of an
    /// exception.
    /// </summary>
    public async Task<(bool success, string resultText, List<string> values)> GetServerVariables(IEnumerable<string> keys)
    {
        if (!await GetServerAccessAsync(caller: nameof(GetServerVariables)))
            return (false, "Could not get server access (timeout)", new List<string>());

        try
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            return await _bm3ServerClient.GetVariablesAsync(keys.ToList());
#pragma warning restore CS8602 // Dereference of a possibly null reference.
        }
        catch (Exception ex)
        {
            return (false, ex.Message, new List<string>());
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(DeviceRegistrationResult, string, string, string)> GetServerRegistrationStatus()
    {
        DebugLogger.Debug("Enter GetServerRegistrationStatus");
        var info = (DeviceRegistrationResult.None, "", "", "");
        // Retries while the server answers StatusUnknown, up to 100 tries 500 ms apart, roughly 50
        // seconds in all. After the last try the unknown status is returned as is.
        var i = 1;
        for (; i <= 100; i++)
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            info = await _bm3ServerClient.GetServerRegistrationInformation();
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            if (info.Item1.HasFlag(DeviceRegistrationResult.StatusUnknown))
            {
                await Task.Delay(500);
                continue;
            }
            break;
        }
        // When the loop runs out, i is 101, one more than the number of tries made.
        DebugLogger.Debug($"After {i} times server registration info is: {info.Item1} '{info.Item2}', '{info.Item3}', '{info.Item4}'");
        return info;
    }
    
#if false // repeats RegisterServer of Bridgemate3Communicator.ServerControl.cs
    /// <summary>
    /// Any exception is turned into an error result; the registration status is not re-read here.
    /// </summary>
    public async Task<(BridgemateServerType serverType, ResultCode resultCode, string resultText)> RegisterServer(
        string clubId, string verificationCode)
    {
        try
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            await _bm3ServerClient.SetServerRegistrationInformation(clubId, verificationCode);
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            return SuccessResponse(nameof(RegisterServer));
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ex, nameof(RegisterServer));
        }
    }
#endif
    
#if false // repeats UnregisterServer of Bridgemate3Communicator.PlayerSwap.cs
    public async Task<(BridgemateServerType serverType, ResultCode resultCode, string resultText)> UnregisterServer(
        string clubId, string verificationCode)
    {
        try
        {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            await _bm3ServerClient.ClearServerRegistrationInformation(clubId, verificationCode);
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            return SuccessResponse(nameof(UnregisterServer));
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ex, nameof(UnregisterServer));
        }
    }
#endif
    
    /// <summary>
    /// Logs the full stack trace to show which code path still calls it.
    /// </summary>
    public async Task<(ResultCode resultCode, string resultText)> BeginUpdateAsync(
        [CallerMemberName] string caller = "")
    {
        var stackTrace = Environment.StackTrace;
        DebugLogger.Debug(stackTrace);
        return await Task.FromResult((ResultCode.Aborted, "disabled"));
    }

    public async Task<(ResultCode resultCode, string resultText)> EndUpdateAsync(
        [CallerMemberName] string caller = "")
    {
        var stackTrace = Environment.StackTrace;
        DebugLogger.Debug(stackTrace);
        return await Task.FromResult((ResultCode.Aborted, "disabled"));
    }

    public async Task<(ResultCode resultCode, string resultText)> CancelUpdateAsync(
        [CallerMemberName] string caller = "")
    {
        return (ResultCode.Success, "disabled");
    }
    
    public async Task<ServerInitializationResult> InitializeTableDomainDataAsync(ModelBasedEventData data,
        IEnumerable<string>? sectionsToInitialize = null)
    {
        // Calling LockEvent before (as in BMO server) makes the server crash, so this has been omitted
        var includedSections = GetIncludedSections(data, sectionsToInitialize);
        // Collected but not used below; kept alongside the included sections so combi sections can
        // be told apart from plain ones.
        var combiSections = data.GetSections(s => s.IsCombiSection).ToList();
        List<SectionInfo> sectionInfos = new();
        try
        {
            // Server access is taken inside the try, so the finally releases it even when the wait
            // times out and nothing was acquired.
            if (!await GetServerAccessAsync(caller: nameof(InitializeTableDomainDataAsync)))
                return TimeOutResult(ServerType, nameof(InitializeTableDomainDataAsync));

            var sectionNames = sectionsToInitialize == null ? "all sections" : string.Join(", ", sectionsToInitialize);
            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(InitializeTableDomainDataAsync)}({nameof(sectionsToInitialize)}: '{sectionNames}')");
            // Note: No need to InitializeOrUpdateSessionModelAsync, this creates or updates the matching EventConfiguration
            // (This may actually even be harmful, if size or number of sections not consistent with combi sections)
            
            await BeginUpdateAsync();
            
            // Upload order matters: events and scoring groups first, then sections, tables,
            // terminals, keep-alive flags, movements and boards, each step building on what the
            // previous one created on the server.
            foreach (var ev in data.Sessions)
            {
                // The first failing step stops the whole initialization; anything already sent to
                // the server stays there and SyncStatus is left unchanged.
                var stepResult = await InitializeEventLockedAsync(ev).ConfigureAwait(false);
                if (stepResult.Item1 != ResultCode.Success)
                    return await CreateFailedInitializationResultAsync(stepResult.Item1, stepResult.Item2, $"event '{ev.Name}'");
            }
            foreach (var sg in data.ScoringGroups)
            {
                var stepResult = await InitializeScoringGroupLockedAsync(sg).ConfigureAwait(false);
                if (stepResult.resultCode != ResultCode.Success)
                    return await CreateFailedInitializationResultAsync(stepResult.resultCode, stepResult.Item2, $"scoring group {sg.ScoringGroupId}");
            }
            
            // Keyed by section letter, so a section letter appearing twice in the included
            // sections makes Add throw, which lands in the catch and marks the server
            // NotSynchronized.
            Dictionary<string, bool> keepAliveDic = new();
            
            foreach (var section in data.GetSections().Where(s => includedSections.Contains(s.SectionLetterId)))
            {
                var sectionInfo = ExtractSectionInfo(section);
                sectionInfos.Add(sectionInfo);
                var stepResult = await InitializeSectionLockedAsync(section).ConfigureAwait(false);
                if (stepResult.resultCode != ResultCode.Success)
                    return await CreateFailedInitializationResultAsync(stepResult.resultCode, stepResult.Item2, $"section {section.SectionLetterId}");
                
                // One table asking for keep-alive switches it on for its whole section; the flag
                // is applied only after the terminals exist, in the loop further down.
                bool keepAlive = section.Tables.Any(t => t.KeepBridgematesAlive);
                keepAliveDic.Add(section.SectionLetterId, keepAlive);
            }
            
            var tables = data.GetTables().ToList();
            // Ghost tables, ghost movements and ghost rounds are never sent to the server; only
            // tables of the included sections are uploaded.
            var tablesToInclude = tables.Where(t => includedSections.Contains(t.SectionLetterId)
                                                    && !t.IsGhostTable()).ToList();
            
            var result = await InitializeBridgeTablesLockedAsync(tablesToInclude);
            if (result.resultCode != ResultCode.Success)
            {
                var tableText = string.Join(", ", tablesToInclude.Select(t=>$"{t.SectionLetterId}{t.TableNumberId}"));
                return await CreateFailedInitializationResultAsync(result.resultCode, result.Item2, $"InitializeBridgematesLockedAsync failed for tables {tableText}");
            }

            var allBridgemates = data.GetBridgemates()
                .Where(s => includedSections.Contains(s.SectionLetterId)).ToList();
                
            result = await InitializeBridgematesLockedAsync(new BridgemateListModel(allBridgemates)).ConfigureAwait(false);
            if (result.resultCode != ResultCode.Success)
                return await CreateFailedInitializationResultAsync(result.resultCode, result.Item2, $"bridgemates");

            // Only sections whose flag is true get a call; sections without keep-alive are left at
            // the server's existing setting rather than being switched off.
            foreach (var section in keepAliveDic.Where(kvp => kvp.Value))
            {
                var result2 = await SetBridgemateKeepAliveStatusLockedAsync(section.Key, true).ConfigureAwait(false);
                if (result2.Item1 != ResultCode.Success)
                    return await CreateFailedInitializationResultAsync(result2.Item1, result2.Item2, $"KeepBridgematesAlive for section {section.Key}");
            }

            var movements = new MovementListModel(data.GetMovements().Where(s => includedSections.Contains(s.SectionLetterId) 
                                                                                 && !s.IsGhostMovement).ToList());
            result = await InitializeMultipleMovementsLockedAsync(movements).ConfigureAwait(false);
            if (result.resultCode != ResultCode.Success)
                return await CreateFailedInitializationResultAsync(result.resultCode, result.Item2, $"Put multiple movements, failed.");

            // Side-effect of uploading hand-records, if available; always a good idea to have board-data in the tablemodels
            var boards = (data.GetRounds()
                    .Where(r => includedSections.Contains(r.SectionLetterId) && !r.IsGhostRound)
                    .Select(r => r.BoardModel))
                .ToList();
            // Boards are collected per round, so a board played in several rounds may appear more
            // than once in the list.
            result = await PutMultipleBoardsAsync(new BoardListModel(boards)).ConfigureAwait(false);
            if (result.resultCode != ResultCode.Success)
                return await CreateFailedInitializationResultAsync(result.resultCode, result.Item2, $"Upload of boardmodels failed at initialization.");
            
            await EndUpdateAsync();
            // Ready is set only after every step succeeded; the exception path sets
            // NotSynchronized, while an early failure return leaves the previous status in place.
            SyncStatus = ServerSyncStatus.Ready;
            var initializationResult = SuccessInitResult(ServerType, nameof(InitializeTableDomainDataAsync));
            initializationResult.SectionInfos = sectionInfos;

            return initializationResult;
        }
        catch (Exception ex)
        {
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            // Begin, end and cancel update are currently no-ops that return "disabled", so their
            // results are ignored here.
            await CancelUpdateAsync();
            SyncStatus = ServerSyncStatus.NotSynchronized;
            return ExternalErrorInitResult(ServerType, ex, nameof(InitializeTableDomainDataAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
}
