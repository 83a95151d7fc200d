using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;
using Regions = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.Regions;

namespace BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;

/// <summary>The outcome of one call on one server: its type, result code and, on failure, the exception.</summary>
public abstract record CompositeCommunicationResult(BridgemateServerType ServerType)
{
    public ResultCode ResultCode { get; set; } = ResultCode.Success;
    public Exception Exception { get; set; }
    public bool HasException => Exception != null;

    public void SetException(ResultCode resultCode, Exception exception)
    {
        ResultCode = resultCode;
        Exception = exception;
    }
}

public record ServerInitializationResult : CompositeCommunicationResult
{
    public ServerInitializationResult(BridgemateServerType serverType, ResultCode resultCode, bool isInitialized) : base(serverType)
    {
        ResultCode = resultCode;
        IsInitialized = isInitialized;
    }

    public ServerInitializationResult(BridgemateServerType serverType, ResultCode resultCode) : this(serverType, resultCode, resultCode == ResultCode.Success) { }

    /// <summary>Takes over an update's outcome, e.g. where a failed update replaces an initialization.</summary>
    public ServerInitializationResult(ServerUpdatedResult update) : this(update.ServerType, update.ResultCode, update.IsUpdated)
    {
        Exception = update.Exception;
        SectionInfos = update.UpdatedSections;
    }

    public bool IsInitialized { get; set; }
    public bool Success => IsInitialized;
    public List<SectionInfo> SectionInfos { get; set; } = new List<SectionInfo>();

    public static implicit operator (BridgemateServerType, ResultCode, string)(ServerInitializationResult r)
        => (r.ServerType, r.ResultCode, r.Exception?.Message ?? "");
}

public record ServerUpdatedResult : CompositeCommunicationResult
{
    public ServerUpdatedResult(BridgemateServerType serverType, bool success, ResultCode code, bool isLastUpdateCall = false) : base(serverType)
    {
        IsUpdated = success;
        ResultCode = code;
        IsLastUpdateCall = isLastUpdateCall;
    }

    /// <summary>Takes over an initialization's outcome, e.g. where an update is done as an initialization.</summary>
    public ServerUpdatedResult(ServerInitializationResult init) : this(init.ServerType, init.IsInitialized, init.ResultCode)
    {
        Exception = init.Exception;
        UpdatedSections = init.SectionInfos;
    }

    public bool IsUpdated { get; set; }
    public bool Success => IsUpdated;
    /// <summary>The update was the last of a series (e.g. the last table of a section).</summary>
    public bool IsLastUpdateCall { get; }
    public List<SectionInfo> UpdatedSections { get; set; } = new List<SectionInfo>();

    /// <summary>The sections with tables whose movement, settings, reset or deletion this update reports.</summary>
    public IEnumerable<SectionInfo> MovementUpdatedTables() => SectionsWith(t => t.HasUpdatedRounds);
    public IEnumerable<SectionInfo> SettingsUpdatedTables() => SectionsWith(t => t.HasSettingsUpdate);
    public IEnumerable<SectionInfo> ResettedTables() => SectionsWith(t => t.WasReset);
    public IEnumerable<SectionInfo> RemovedTables() => SectionsWith(t => t.WasDeleted);

    private IEnumerable<SectionInfo> SectionsWith(Func<TableInfo, TableInfo.TableUpdateResult> result)
        => UpdatedSections.Where(s => s.Tables.Any(t => result(t) != TableInfo.TableUpdateResult.None));
}

public record ServerRebootedResult(BridgemateServerType ServerType) : CompositeCommunicationResult(ServerType)
{
    public bool Success => !ResultCode.HasError();
}

public record ServerConnectedResult : CompositeCommunicationResult
{
    public ServerConnectedResult(BridgemateServerType serverType, ResultCode resultCode) : base(serverType) => ResultCode = resultCode;
    public bool IsConnected => !ResultCode.HasError();
}

public record BatteryLevelResult(BridgemateServerType ServerType) : CompositeCommunicationResult(ServerType)
{
    public int Level { get; set; }
}

public record RegionChannelResult(BridgemateServerType ServerType) : CompositeCommunicationResult(ServerType)
{
    public Regions Region { get; set; }
    public int Channel { get; set; }
}

public record ServerInfoResult(BridgemateServerType ServerType) : CompositeCommunicationResult(ServerType)
{
    public ServerInfo ServerInfo { get; set; }
}

public record EventQueueItemsResult(BridgemateServerType ServerType) : CompositeCommunicationResult(ServerType)
{
    public List<EventQueueItem> EventQueueItems { get; set; } = new List<EventQueueItem>();
}
