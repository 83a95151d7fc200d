/*
 * Represents the app-type server in the server list. It hands all shared setup to
 * `ObservableServer` and builds one play viewmodel from the parent's sessions, scoring groups and
 * score file writer. Most server operations are overridden to complete at once or return false. Of
 * the `Supports*` flags here, only double dummy is true. `IsEnabled` and `UseApplicationSettings`
 * are fixed at true and ignore assignments. The play viewmodel gets its local event manager later,
 * through `UpdateLocalEventManager`, rather than in the constructor.
 */
using BellaLin.BCS.UI.Settings;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableAppServer : ObservableServer
{
    public ObservableAppServer(Viewmodel parent, ServerInfo info, BellaLin.BCS.App.BridgemateCloudServerCommunicator communicator, ApplicationSettingsManager applicationSettingsManager, Func<ServerInfo.BridgemateServerType, Task> reinitialize, Func<Task> refreshAction, IErrorHandler errorHandler, Func<INotify> getNotifier)
        : base(parent, info, communicator, applicationSettingsManager, reinitialize, refreshAction, errorHandler, getNotifier)
    {
        // Built once in the constructor, after the base class has set up `Parent` and the loggers
        // this call reads. It shares the same communicator the base was given.
        BridgematePlayViewmodel = new BridgematePlayViewmodel(Parent.DatabaseSessions, parent.DatabaseScoringGroups, communicator, Parent.ScoreFileWriter, DebugLogger, ErrorLogger, DebugLogger);
    }

    /// <summary>
    /// Only forwards the manager to the play viewmodel, which holds it. The manager does not exist
    /// at construction time.
    /// </summary>
    public void UpdateLocalEventManager(Bridgemate3.Infrastructure.Interfaces.IManageLocalEvents localEventsManager)
    {
        BridgematePlayViewmodel.SetLocalEventManager(localEventsManager);
    }

    /// <summary>
    /// Returns without touching any tables, in line with `SupportsDeletionOfTables` being false.
    /// </summary>
    public override async Task DeleteTablesAsync(string sectionLetters, IEnumerable<int> tableNumbers)
    {
        await Task.CompletedTask;
    }

    protected override void OnDefaultProfileChanged(object sender, EventArgs e)
    {
        // No implementation needed for ObservableAppServer
    }

    /// <summary>
    /// Nothing is pushed to the server. The task completes immediately.
    /// </summary>
    protected override async Task PushSettingsToServer()
    {
        await Task.CompletedTask;
    }

    protected async override Task CheckForServerUpdate()
    {
        await Task.CompletedTask;
    }

    protected async override Task UpdateServer()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Reporting false means registration data is never requested for this server type.
    /// </summary>
    protected override bool CanGetRegistrationData()
    {
        return false;
    }

    /// <summary>
    /// The pending-updates indicator shows only for a positive count: 0 hides it and 3 shows it.
    /// </summary>
    public override bool ShowNumberOfPendingUpdates => NumberOfPendingUpdates > 0;

    /// <summary>
    /// This server type never reports too many communication errors.
    /// </summary>
    public override bool HasTooManyCommunicationErrors()
    {
        return false;
    }

    /// <summary>
    /// Monitoring can start without this server being initialized first.
    /// </summary>
    public override bool MustBeInitializedToMonitor => false;

    public override bool SupportsSettingsImportExport => false;

    public override bool SupportsDownloadOfData => false;

    public override bool SupportsDeletionOfTables => false;

    public override bool SupportsClosingOfRounds => false;

    public override bool SupportsLoggingOffOfTables => false;

    public override bool SupportsResets => false;

    public override bool SupportsPairNames => false;

    public override bool SupportsDoubleDummy => true;

    public override bool SupportsDeviceFirmwareUpdate => false;

    public override bool SupportsMTP => false;

    public override bool SupportsEndpoints => false;

    /// <summary>
    /// The setter discards the assigned value, so reads always return true.
    /// </summary>
    public override bool IsEnabled { get => true; set { } } //AppServer is always enabled

    protected override Task CopyProfile()
    {
        throw new NotImplementedException();
    }

    protected override void RemoveDeletedProfiles()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Completes without exporting anything, in line with `SupportsSettingsImportExport` being
    /// false. `ImportProfile` below behaves the same way.
    /// </summary>
    protected override Task ExportProfile()
    {
        return Task.CompletedTask;
    }

    protected override Task ImportProfile()
    {
        return Task.CompletedTask;
    }

    public override ServerInfo.BridgemateServerType ServerType => ServerInfo.BridgemateServerType.AppServer;
    public override string TypeDescription => AppDescription;

    /// <summary>
    /// Always uses application settings. As with `IsEnabled`, assignments are ignored.
    /// </summary>
    public override bool UseApplicationSettings { get => true; set { } }
}
