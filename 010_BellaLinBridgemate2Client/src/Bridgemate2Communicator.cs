using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator :
    BridgemateServerCommunicator,
    IBridgemateServer,
    ITableManagement,
    IDisposable
{
    #region Members

    private readonly Bm2USBService                   _service;
    private          string                          _serialNumber;

    #endregion

    #region Constructor

    public Bridgemate2Communicator(
        IBridgemateSettingsProvision<IBridgemate2Settings> settingsProvider,
        Func<IBwsReader>                                   getReader,
        Func<IBwsWriter>                                   getWriter,
        CancellationToken                                  cancellationToken,
        ILoggingService?                                   debugLogger       = null,
        ILoggingService?                                   errorLogger       = null,
        ILoggingService?                                   performmanceLogger = null,
        ILoggingService?                                   nameLogger        = null
    )
        : base(getWriter, getReader, cancellationToken)
    {
        // The settings provider is the only required dependency; each logger falls back to a named
        // logger from LoggingProvider.
        BridgemateSettingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        DebugLogger                = debugLogger       ?? LoggingProvider.GetLogger("DebugLogger");
        ErrorLogger                = errorLogger       ?? LoggingProvider.GetLogger("ErrorLogger");
        PerformanceLogger          = performmanceLogger ?? LoggingProvider.GetLogger("PerformanceLogger");
        NameLogger                 = nameLogger        ?? LoggingProvider.GetLogger("NameLogger");

        // The USB service shares the communicator's cancellation token, and the firmware updater
        // uses the same service instance, so both are disposed together.
        _service        = new Bm2USBService(CancellationToken);
        FirmwareUpdater = new FirmwareUpdater(_service);
    }

    #endregion

    #region Properties

    public IBridgemateSettingsProvision<IBridgemate2Settings> BridgemateSettingsProvider { get; }
    public FirmwareUpdater FirmwareUpdater { get; }
    protected Bm2USBService Service => _service;
    public CommandSet              CommandSet               => CommandSet.BM2;
    public override BridgemateServerType ServerType            => BridgemateServerType.BridgemateII;
    public override bool                 NeedsImmediateNameWriteBack => true;
    public          int                  NumberOfPendingUpdates      => 0;
    public          bool                 SupportsPartialUpdates      => true;
    public          bool                 AcceptsMatchScores          => false;
    public          bool                 AcceptsRankings             => false;
    public          bool                 HasUpdatableFirmware        => true;
    public          bool                 HasUpdatableChannel         => true;
    public          bool                 HasUpdatableRegion          => true;
    public          bool                 HasReadOnlyChannel          => false;

    #endregion

    #region Methods

    #region TableManagement

    // ResetNetwork
    public async Task ResetNetwork()
    {
        await Service.ForceRestartServerAsync();
    }

#if false // repeats GetBatteryLevelAsync of Bridgemate2Communicator.StatusAndBoardResults.cs (which reads the battery status)
    // GetBatteryLevelAsync
    public async Task<(BridgemateServerType eServerType, int batteryState)> GetBatteryLevelAsync()
    {
        // The value 255 is returned for every call; no battery reading is taken from the device.
        return await Task.FromResult((BridgemateServerType.BridgemateII, 255));
    }
#endif

    #endregion
    #region Endpoint

    // SetEndpoint : set endpoint
    public async Task<(BridgemateServerType, ResultCode, string)> SetEndpoint(Endpoint endpoint)
    {
        // Endpoint calls answer InvalidData, so callers can tell the operation did not happen;
        // the delete calls below answer Successful without doing anything.
        return await Task.FromResult((BridgemateServerType.BridgemateII, ResultCode.InvalidData, "NotImplementedForBm2")); // Not implemented for Bridgemates II
    }

    // GetEndpoint : get endpoint
    public async Task<(BridgemateServerType, ResultCode, Endpoint)> GetEndpoint()
    {
        return await Task.FromResult((BridgemateServerType.BridgemateII, ResultCode.InvalidData, Endpoint.NotApplicable)); // Not implemented for Bridgemates II
    }

    #endregion
    #region Channel and region

#if false // repeats GetRegionChannelAsync of Bridgemate2Communicator.StatusAndBoardResults.cs (which asks the server)
    // GetRegionChannelAsync : get region and channel
    public async Task<(BridgemateServerType eServerType, Regions region, int channel)> GetRegionChannelAsync()
    {
        return await Task.FromResult((BridgemateServerType.BridgemateII, Regions.NotApplicable, 0));  // Not implemented for Bridgemates II
    }
#endif

#if false // repeats SetRegionChannelAsync of Bridgemate2Communicator.ResetsChannelAndWaitFlag.cs (which sets the channel)
    // SetRegionChannelAsync : set channel and region
    public async Task<(BridgemateServerType, ResultCode, string)> SetRegionChannelAsync(Regions region, int channel)
    {
        return await Task.FromResult((BridgemateServerType.BridgemateII, ResultCode.InvalidData, "NotImplementedForBm2"));  // Not implemented for Bridgemates II
    }
#endif

    #endregion
    #region Implementing the Interfaces - Server

    /// <summary>
    /// Compares the tables of all given events with the tables the server reports and stores the
    /// outcome in SyncStatus. Server access is taken only when there are tables to compare, and it
    /// is always released once taken.
    /// </summary>
    public async Task<ServerSyncStatus> CheckInitialization(SessionListModel withEvents)
    {
        if (!withEvents.Any())
        {
            SyncStatus = ServerSyncStatus.NoEventeAndNoTablesRead;
        }
        else
        {
            // Flattens every section of every event into one list, so tables from several events
            // are compared as one set.
            var withTables =
                new BridgeTableListModel(withEvents
                                        .SelectMany(ev => ev.Sections.SelectMany(s => s.Tables))
                                        .ToList());
            if (withTables.Any())
            {
                if (await GetServerAccessAsync())
                {
                    try
                    {
                        var allBridgemates = await Service.GetServerBridgemateList();
                        if (allBridgemates.Any())
                        {
                            // Server tables carry a section number, which is mapped to letters so
                            // the pairs can be compared with the session's letter-based tables.
                            var withTablesInBridgemate = allBridgemates.Select(
                                bm2Table =>
                                    new BridgeTableModel(
                                        SectionModelMapping.ConvertToSectionLetters(bm2Table.SectionNumber),
                                        bm2Table.TableNumber))
                                                                       .ToList();
                            SyncStatus = CompareTables(withTables, withTablesInBridgemate);
                        }
                        else
                        {
                            // An empty list from the server is treated as not read yet rather than
                            // as a mismatch.
                            SyncStatus = ServerSyncStatus.NoTablesReadYet;
                        }
                    }
                    catch (Exception e)
                    {
                        CompositeErrorLogger.Error(e);
                        // This returns without assigning SyncStatus, so the property keeps its
                        // previous value while the caller gets NoServerAccess.
                        return ServerSyncStatus.NoServerAccess;
                    }
                    finally
                    {
                        ReleaseServerAccess();
                    }
                }
                else
                {
                    SyncStatus = ServerSyncStatus.NoServerAccess;
                }
            }
            else
            {
                SyncStatus = ServerSyncStatus.EventButNoTables;
            }
        }

        return SyncStatus;
    }

    public async Task<(BridgemateServerType, ResultCode, string)>
        AckNewEventDataAsync(int firstEventQueueItemId)
    {
        // Reports success so the caller's event queue moves on, even though nothing is
        // acknowledged on the device.
        const ResultCode resultCode = ResultCode.Successful;
        const string responseText = "NOT IMPLEMENTED";

        return await Task.FromResult((ServerType, resultCode, responseText));
    }

#if false // repeats ConnectToServiceAsync of Bridgemate2Communicator.ConnectionAndDeletes.cs (which really connects)
    public async Task<(BridgemateServerType eServerType, ResultCode resultCode, string responseText)>
        ConnectToServiceAsync()
    {
        return await Task.FromResult((ServerType, ResultCode.Successful, ""));
    }
#endif

    public override async Task<(BridgemateServerType, ResultCode, string)>
        ResetBridgemateAsync(
            string?               sectionLetterId = null,
            int?                  tableNumberId   = null,
            B3I_Direction? direction       = null)
    {
        try
        {
            // The wait sits inside the try, so if it is cancelled or throws, the finally still
            // calls Release and the semaphore count is raised without having been taken.
            await WriteAccess.WaitAsync();
            return await UpdateOrResetBridgemateLockedAsync(true, sectionLetterId, tableNumberId);
        }
        finally
        {
            WriteAccess.Release();
        }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)>
        ResetSettingsOnBridgemateAsync(
            string?               sectionLetterId = null,
            int?                  tableNumberId   = null,
            B3I_Direction? direction       = null)
    {
        try
        {
            await WriteAccess.WaitAsync();
            return await UpdateOrResetBridgemateLockedAsync(false, sectionLetterId, tableNumberId);
        }
        finally
        {
            WriteAccess.Release();
        }
    }

    /// <summary>
    /// Both reset and settings-reset end here and always report success, since these tables need no
    /// update step; the arguments are ignored.
    /// </summary>
    private async Task<(BridgemateServerType eServerType, ResultCode resultCode, string responseText)>
        UpdateOrResetBridgemateLockedAsync(
            bool   reset,
            string? sectionLetterId = null,
            int?    tableNumberId   = null)
    {
        return await Task.FromResult(
                   (ServerType, ResultCode.Successful, "Updating not needed")); // Bm2 tables don't need this
    }

    /// <summary>
    /// Sets or clears the wait-for-new-round flag on one table, serialised with other writers
    /// through WriteAccess. The response text is always empty; the result code carries the outcome.
    /// </summary>
    public override async Task<(
            BridgemateServerType,
            ResultCode,
            string)>
        SetWaitForNewRoundInfoAsync(
            bool    waitForNewRoundInfo,
            string  sectionLetterId,
            int?     tableNumberId = null)
    {
        try
        {
            await WriteAccess.WaitAsync();
            // tableNumberId is required here despite its default: a null value throws
            // InvalidOperationException when Value is read, and the finally still releases the
            // lock.
            var result = await SetWaitForNewRoundInfoLockedAsync(
                             SectionModelMapping.ConvertToSectionNumber(sectionLetterId),
                             tableNumberId!.Value,
                             sectionLetterId,
                             waitForNewRoundInfo);
            return (ServerType, result, "");
        }
        finally
        {
            WriteAccess.Release();
        }
    }

    /// <summary>
    /// Caller must hold WriteAccess. Reads the table's current settings, writes them back with the
    /// new wait flag, then raises the attention bit so the table reloads them.
    /// </summary>
    private async Task<ResultCode> SetWaitForNewRoundInfoLockedAsync(
        int    sectionNumber,
        int    tableNumber,
        string sectionLetters,
        bool   waitForNewRoundInfo)
    {
        var response        = await Service.GetSpecificSettingsAsync(sectionNumber, tableNumber);
        var currentSettings = response.Settings;
        // Without readable settings the byte block cannot be rebuilt, so nothing is written and
        // InvalidData is returned.
        if (!response.SettingsWereRead)
        {
            CompositeErrorLogger.Error(
                $"The settings could not be read for table {sectionLetters}{tableNumber}, so the" +
                $" 'waitForNewRoundInfo' flag was left as it is.");
            return ResultCode.InvalidData;
        }

        // Returning ValuePresent here skips both the write and the attention bit, so an unchanged
        // flag costs one read and nothing else.
        if (currentSettings.WaitForNewRoundInfo.Value == waitForNewRoundInfo)
        {
            // The setting is already as required, so there is nothing more to do.
            return ResultCode.ValuePresent;
        }

        // The whole specific-settings block is rewritten, so every other value is copied from the
        // settings just read; only the wait flag is replaced. Writing without a successful read
        // first would overwrite those values.
        Bm2USBService.ServerResponse settingsResponse = await Service.SetSpecificSettingAsync(
            sectionNumber,
            tableNumber,
            BasSession.MaakByteArrayVoorSpecificSettings(
                        false,
                        waitForNewRoundInfo,
                        currentSettings.HasTeamImpScoring.Value,
                        currentSettings));

        // Any code but Success is logged but does not stop the method.
        var resultCode = HandleExecutionResultAsUpdateResult(settingsResponse.Result).ResultCode;
        switch (resultCode)
        {
            case ResultCode.Success: break;
            default:
                CompositeErrorLogger.Error(
                    $"The 'waitForNewRoundInfo'flag could not be set to {waitForNewRoundInfo} for" +
                    $" table {sectionLetters}{tableNumber}.");
                break;
        }

        // Make sure that the table picks up the setting change.
        settingsResponse = await Service.ActivateMessageAttentionBitAsync(sectionNumber, tableNumber);
        var attentionResultCode = HandleExecutionResultAsUpdateResult(settingsResponse.Result).ResultCode;
        switch (attentionResultCode)
        {
            case ResultCode.Success: break;
            default:
                CompositeErrorLogger.Error(
                    $"The message attention bit could not be set for" + $" table {sectionLetters}{tableNumber}.");
                break;
        }

        // A write failure takes precedence over an attention-bit failure; only when the write
        // succeeded does the attention-bit result decide the outcome, so a caller sees the first
        // step that went wrong.
        return resultCode != ResultCode.Success ? resultCode : attentionResultCode;
    }

#if false // repeats DeleteBridgeTableAsync of Bridgemate2Communicator.ConnectionAndDeletes.cs (which deletes the table)
    public async Task<(BridgemateServerType eServerType, ResultCode resultCode, string responseText)>
        DeleteBridgeTableAsync(
            string sectionLetterId,
            int?    tableNumberId = null)
    {
        return await Task.FromResult((ServerType, ResultCode.Successful, ""));
    }
#endif

    public async Task<(BridgemateServerType, ResultCode, string)> DeleteMovementAsync(
        int    startingFromRound,
        string sectionLetterId   = "",
        int?    tableNumberId    = null,
        bool   subsequentDelete = true)
    {
        return await Task.FromResult((ServerType, ResultCode.Successful, ""));
    }

    public async Task<(BridgemateServerType, ResultCode, string)> DeleteRoundAsync(
        int    startingFromRound,
        string sectionLetterId   = "",
        int?    tableNumberId    = null,
        bool   subsequentDelete = true)
    {
        return await Task.FromResult((ServerType, ResultCode.Successful, ""));
    }

    public async Task<(BridgemateServerType, ResultCode, string)>
        DeleteParticipationsAsync(
            string                sectionId                   = "",
            int?                   tableNumber                 = null,
            int?                   roundNumber                 = null,
            B3I_Direction? position                    = null,
            bool                  deleteSubsequent            = false)
    {
        return await Task.FromResult((ServerType, ResultCode.Successful, ""));
    }

    #endregion

    public void Dispose()
    {
        // The updater is disposed before the service it was built on.
        FirmwareUpdater?.Dispose();
        _service?.Dispose();
    }

    #endregion
}
