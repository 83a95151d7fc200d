/*
 * Presents a mock server to the UI as an ObservableServer that passes every constructor argument
 * to its base and switches off nearly every optional feature. Of the Supports flags overridden
 * here, only double-dummy support reports true; the server type is Mock and its description is
 * "Mock". Profile export, import and copy, settings push, the update check and the server update
 * all finish at once without doing anything, and registration data is reported as unavailable.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.BCS.App;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Viewmodels;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

public class ObservableMockServer : ObservableServer
{
    public ObservableMockServer(Viewmodel parent, ServerInfo info, IServerCommunication communicator, ApplicationSettingsManager applicationSettingsManager, 
            Func<ServerInfo.BridgemateServerType, Task> reinitialize,
            Func<Task> refreshAction, BellaLin.Framework.Net5.Interfaces.IErrorHandler errorHandler,
            Func<INotify?> getNotifier)
        : base(parent, info, communicator, applicationSettingsManager, reinitialize, refreshAction, errorHandler, getNotifier)
    {

    }

    public override bool SupportsSettingsImportExport => false;
    public override bool SupportsDownloadOfData => false;
    public override bool SupportsDeletionOfTables => false;
    public override bool SupportsLoggingOffOfTables => false;
    public override bool SupportsResets => false;
    public override bool SupportsClosingOfRounds => false;
    public override bool SupportsPairNames => false;
    public override bool SupportsDoubleDummy => true;
    public override bool SupportsDeviceFirmwareUpdate => false;
    public override bool SupportsMTP => false;
    public override bool SupportsEndpoints => false;
    public override ServerInfo.BridgemateServerType ServerType => ServerInfo.BridgemateServerType.Mock;
    /// <summary>
    /// IsEnabled and UseApplicationSettings ignore assignments, so a binding that writes false
    /// still reads true back.
    /// </summary>
    public override bool IsEnabled { get => true; set => _ = value; }
    public override string TypeDescription => "Mock";
    public override bool UseApplicationSettings { get => true; set => _ = value; }

    protected override void OnDefaultProfileChanged(object? sender, EventArgs e)
    {
    }

    protected override Task ExportProfile() => Task.CompletedTask;
    protected override Task ImportProfile() => Task.CompletedTask;
    protected override Task PushSettingsToServer() => Task.CompletedTask;

    /// <summary>
    /// Both async wrappers await a task that has already completed, so they return synchronously
    /// with no side effects.
    /// </summary>
    protected override async Task CheckForServerUpdate()
       => await Task.CompletedTask;

    protected override async Task UpdateServer()
       => await Task.CompletedTask;

    protected override bool CanGetRegistrationData() => false;
    protected override Task CopyProfile() => Task.CompletedTask;
    protected override void RemoveDeletedProfiles()
    {
    }
}
