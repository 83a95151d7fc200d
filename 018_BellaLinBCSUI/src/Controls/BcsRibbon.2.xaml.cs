using BellaLin.Framework.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
    private const string BoolToVisibilityConverterKey = "BVP";

    /// <summary>
    /// Three panels per group, each made visible by the same view model flag through
    /// BindVisibility.
    /// </summary>
    private readonly StackPanel[] debugToolsPanels = [new(), new(), new()];
    private readonly StackPanel[] bridgemate3ServerPanels = [new(), new(), new()];
    private readonly StackPanel[] bridgemate2ServerPanels = [new(), new(), new()];

    private RibbonToggleButton deviceFirmwareUpdateToggle = null!;
    private TextBlock resetAndRebootDescription = null!;
    private TextBlock bridgemate2InitializeDescription = null!;
    private RibbonToggleButton enableMtpToggle = null!;
    private RibbonToggleButton permanentMtpStateToggle = null!;
    private RibbonToggleButton simulateServerUpdateToggle = null!;
    private RibbonToggleButton notMonitoringToggle = null!;
    private RibbonToggleButton productionEndpointToggle = null!;
    private RibbonToggleButton testEndpointToggle = null!;
    private RibbonToggleButton developEndpointToggle = null!;
    private RibbonToggleButton resultsPerTableToggle = null!;
    private RibbonToggleButton handrecordsToggle = null!;
    private RibbonButton checkForServerUpdateButton = null!;
    private RibbonButton updateServerButton = null!;
    private RibbonToggleButton barOrdersControlToggle = null!;
    private RibbonButton showPlayerDataButton = null!;
    private RibbonButton uploadPlayersButton = null!;
    private RibbonButton deleteAllPlayersButton = null!;
    private RibbonButton softResetServerButton = null!;
    private RibbonToggleButton softResetDropBarItemsToggle = null!;
    private RibbonToggleButton softResetDropBarOrdersToggle = null!;
    private RibbonToggleButton softResetDropPlayersToggle = null!;
    private RibbonButton initializeServerButton = null!;
    private RibbonButton rebootServerButton = null!;
    private RibbonButton fullyCleanupServerButton = null!;
    private RibbonToggleButton registrationControlToggle = null!;
    private RibbonToggleButton channelControlToggle = null!;
    private RibbonToggleButton wifiControlToggle = null!;
    private RibbonToggleButton useAppServerToggle = null!;
    private RibbonButton resetNetworkButton = null!;

    /// <summary>
    /// Must run before the fields are used, since they are declared non-null but start as null. The
    /// visibility bindings need the converter resource to be available when this runs.
    /// </summary>
    private void CreateServerRibbonBindings()
    {
        this.deviceFirmwareUpdateToggle = this.CreateToggle("Viewmodel.Bridgemate2Server.ShowDeviceFirmwareUpdateControl");
        this.resetAndRebootDescription = this.CreateDescription("Viewmodel.Bridgemate2Server.ResetAndRebootCommand.CurrentCommandDescription");
        this.bridgemate2InitializeDescription = this.CreateDescription("Viewmodel.Bridgemate2Server.InitializeCommand.CurrentCommandDescription");

        // Debug panels are visible only while Viewmodel.ShowDebugTools is true.
        this.BindVisibility(this.debugToolsPanels, "Viewmodel.ShowDebugTools");

        this.enableMtpToggle = this.CreateMonitoringToggle("Viewmodel.Bridgemate3Server.EnableMTP");
        this.permanentMtpStateToggle = this.CreateMonitoringToggle("Viewmodel.Bridgemate3Server.PermanentMtpState");
        this.simulateServerUpdateToggle = this.CreateMonitoringToggle("Viewmodel.Bridgemate3Server.SimulateServerUpdate");
        this.notMonitoringToggle = this.CreateToggle("Viewmodel.IsNotMonitoring");

        this.productionEndpointToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.IsConfiguredForProductionEndpoint");
        this.testEndpointToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.IsConfiguredForTestEndpoint");
        this.developEndpointToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.IsConfiguredForDevelopEndpoint");
        this.resultsPerTableToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowResultsPerTable");
        this.handrecordsToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowHandrecords");

        // Bound to the command only, unlike CreateCommandButton, so this button shows no
        // confirmation state and no description tooltip.
        this.checkForServerUpdateButton = new RibbonButton();
        this.checkForServerUpdateButton.SetBinding(ButtonBase.CommandProperty,
            this.ViewmodelBinding("Viewmodel.Bridgemate3Server.CheckForServerUpdateCommand"));
        this.updateServerButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.UpdateServerCommand");

        this.barOrdersControlToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowBarOrdersControl");
        this.showPlayerDataButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.ShowPlayerDataCommand");
        this.uploadPlayersButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.UploadPlayersCommand");
        this.deleteAllPlayersButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.DeleteAllPlayersCommand");

        this.softResetServerButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.SoftResetServerCommand");
        this.softResetDropBarItemsToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.SoftResetDropBarItems");
        this.softResetDropBarOrdersToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.SoftResetDropBarOrders");
        // Bar-order dropping is editable only when the view model allows it, independent of the
        // monitoring state that gates other toggles.
        this.softResetDropBarOrdersToggle.SetBinding(RibbonToggleButton.IsCommandAvailableProperty,
            this.ViewmodelBinding("Viewmodel.Bridgemate3Server.CanEditSoftResetDropBarOrders"));
        this.softResetDropPlayersToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.SoftResetDropPlayers");

        this.initializeServerButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.InitializeCommand");
        this.rebootServerButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.RebootServerCommand");
        // The reboot command receives the current EnableMTP value as its parameter; since the
        // binding is one-way, a later change to EnableMTP updates the parameter passed on the next
        // click.
        this.rebootServerButton.SetBinding(ButtonBase.CommandParameterProperty,
            this.ViewmodelBinding("Viewmodel.Bridgemate3Server.EnableMTP"));
        this.fullyCleanupServerButton = this.CreateCommandButton("Viewmodel.Bridgemate3Server.FullyCleanupServerCommand");

        this.registrationControlToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowRegistrationControl");
        this.channelControlToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowChannelControl");
        this.wifiControlToggle = this.CreateToggle("Viewmodel.Bridgemate3Server.ShowWifiControl");

        // The Bridgemate 3 and Bridgemate 2 panel sets are driven by separate flags, so either,
        // both or neither may be visible.
        this.BindVisibility(this.bridgemate3ServerPanels, "Viewmodel.HasBridgemate3Server");
        this.BindVisibility(this.bridgemate2ServerPanels, "Viewmodel.HasBridgemate2Server");

        this.useAppServerToggle = this.CreateToggle("Viewmodel.UseAppServer");

        // Like the update check, this button binds only the command, with no confirmation state or
        // tooltip.
        this.resetNetworkButton = new RibbonButton();
        this.resetNetworkButton.SetBinding(ButtonBase.CommandProperty,
            this.ViewmodelBinding("Viewmodel.Bridgemate2Server.ResetNetworkCommand"));
    }

    /// <summary>
    /// Every binding uses this control as its source, so each path must start from a property on
    /// the control itself, here "Viewmodel". Bindings are one-way: toggles display view model state
    /// but a click does not write IsChecked back through the binding.
    /// </summary>
    private Binding ViewmodelBinding(string path, IValueConverter? converter = null) =>
        new()
        {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.OneWay,
            Converter = converter,
        };

    private RibbonToggleButton CreateToggle(string isCheckedPath)
    {
        var toggle = new RibbonToggleButton();
        toggle.SetBinding(ToggleButton.IsCheckedProperty, this.ViewmodelBinding(isCheckedPath));
        return toggle;
    }

    /// <summary>
    /// Monitoring toggles are available only while Viewmodel.IsNotMonitoring is true, so they
    /// cannot be changed during monitoring.
    /// </summary>
    private RibbonToggleButton CreateMonitoringToggle(string isCheckedPath)
    {
        var toggle = this.CreateToggle(isCheckedPath);
        toggle.SetBinding(RibbonToggleButton.IsCommandAvailableProperty, this.ViewmodelBinding("Viewmodel.IsNotMonitoring"));
        return toggle;
    }

    private TextBlock CreateDescription(string textPath)
    {
        var description = new TextBlock();
        description.SetBinding(TextBlock.TextProperty, this.ViewmodelBinding(textPath));
        return description;
    }

    private RibbonButton CreateCommandButton(string commandPath)
    {
        var button = new RibbonButton();
        button.SetBinding(ButtonBase.CommandProperty, this.ViewmodelBinding(commandPath));
        // Assumes the command object exposes AwaitsConfirmation and CurrentCommandDescription; if
        // a path does not resolve, the binding yields no value rather than throwing.
        button.SetBinding(RibbonButton.AwaitsConfirmationProperty, this.ViewmodelBinding(commandPath + ".AwaitsConfirmation"));
        // The tooltip is a bound TextBlock, so the description follows command state, for example
        // after a first click that awaits confirmation.
        ToolTipService.SetToolTip(button, this.CreateDescription(commandPath + ".CurrentCommandDescription"));
        return button;
    }

    /// <summary>
    /// One binding is created per panel because an element instance can belong to only one parent,
    /// so each ribbon group needs its own panel with its own binding.
    /// </summary>
    private void BindVisibility(StackPanel[] panels, string path)
    {
        // The converter is looked up once per call and shared by all panels in the array.
        var converter = this.FindConverter(BoolToVisibilityConverterKey);
        foreach (var panel in panels)
        {
            panel.SetBinding(UIElement.VisibilityProperty, this.ViewmodelBinding(path, converter));
        }
    }

    /// <summary>
    /// Resources on this control take precedence over application resources. If neither holds the
    /// key, the application indexer throws, and a resource that is not an IValueConverter makes the
    /// cast throw.
    /// </summary>
    private IValueConverter FindConverter(string key) =>
        (IValueConverter)(this.Resources.TryGetValue(key, out var converter)
            ? converter
            : Application.Current.Resources[key]);
}
