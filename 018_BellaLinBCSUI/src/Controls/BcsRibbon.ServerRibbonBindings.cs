/*
 * Binds the server sections of the ribbon to the view model through property paths that all start
 * at "Viewmodel". CreateServerRibbonBindings walks the controls and hands each one to a small
 * helper. Every helper ends in BindElement with a dependency property and a path. Toggles bind
 * IsChecked two-way, and monitoring toggles also bind availability to IsNotMonitoring. Command
 * buttons bind the command, its confirmation state and a description, all found under one command
 * path. The panel groups bind Visibility through a converter key, and the fields must hold their
 * elements before any of these bindings are created.
 */
using BellaLin.Framework.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
    /// <summary>
    /// Passed as the converter argument only by BindVisibility, so it must match the key the
    /// converter is registered under. No other binding in this partial uses a converter.
    /// </summary>
    private const string BoolToVisibilityConverterKey = "BVP";

    /// <summary>
    /// Three elements per group (its border, its ribbon group and its tab), each made visible by the
    /// same view model flag through BindVisibility.
    /// </summary>
    private UIElement[] debugToolsPanels => [debugToolsBorder, debugToolsGroup, TabDebug];
    /// <summary>
    /// These are expression-bodied properties, so each read builds a new array from the current
    /// field values. Member order does not matter, because every element gets its own binding.
    /// </summary>
    private UIElement[] bridgemate3ServerPanels => [bridgemate3ServerBorder, bridgemate3ServerGroup, TabBm3];
    private UIElement[] bridgemate2ServerPanels => [bridgemate2ServerBorder, bridgemate2ServerGroup, TabBm2];

    /// <summary>
    /// The null! initialisers only silence nullable warnings. Each field stays null until it is
    /// assigned, so running CreateServerRibbonBindings earlier would hand null elements to
    /// BindElement.
    /// </summary>
    private RibbonToggleButton deviceFirmwareUpdateToggle = null!;
    private TextBlock resetAndRebootDescription = null!;
    private TextBlock bridgemate2InitializeDescription = null!;
    private RibbonToggleButton enableMtpToggle = null!;
    private RibbonToggleButton permanentMtpStateToggle = null!;
    private RibbonToggleButton simulateServerUpdateToggle = null!;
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

    /// <summary>
    /// Runs when the ribbon loads, after Connect has set the fields to the elements of the XAML. The
    /// visibility bindings need the converter resource to be available when this runs.
    /// </summary>
    private void CreateServerRibbonBindings()
    {
        // The Bridgemate2 section only has a toggle and two descriptions, with no command buttons
        // bound here.
        this.BindToggle(this.deviceFirmwareUpdateToggle, "Viewmodel.Bridgemate2Server.ShowDeviceFirmwareUpdateControl");
        this.BindDescription(this.resetAndRebootDescription, "Viewmodel.Bridgemate2Server.ResetAndRebootCommand.CurrentCommandDescription");
        this.BindDescription(this.bridgemate2InitializeDescription, "Viewmodel.Bridgemate2Server.InitializeCommand.CurrentCommandDescription");

        this.BindVisibility(this.debugToolsPanels, "Viewmodel.ShowDebugTools");

        // These three toggles stay two-way on their own flags but can only be used while the view
        // model reports IsNotMonitoring.
        this.BindMonitoringToggle(this.enableMtpToggle, "Viewmodel.Bridgemate3Server.EnableMTP");
        this.BindMonitoringToggle(this.permanentMtpStateToggle, "Viewmodel.Bridgemate3Server.PermanentMtpState");
        this.BindMonitoringToggle(this.simulateServerUpdateToggle, "Viewmodel.Bridgemate3Server.SimulateServerUpdate");

        // Each endpoint toggle binds its own flag. Nothing in these bindings links the three, so
        // any choice between endpoints comes only from the view model.
        this.BindToggle(this.productionEndpointToggle, "Viewmodel.Bridgemate3Server.IsConfiguredForProductionEndpoint");
        this.BindToggle(this.testEndpointToggle, "Viewmodel.Bridgemate3Server.IsConfiguredForTestEndpoint");
        this.BindToggle(this.developEndpointToggle, "Viewmodel.Bridgemate3Server.IsConfiguredForDevelopEndpoint");
        this.BindToggle(this.resultsPerTableToggle, "Viewmodel.Bridgemate3Server.ShowResultsPerTable");
        this.BindToggle(this.handrecordsToggle, "Viewmodel.Bridgemate3Server.ShowHandrecords");

        // Bound to the command only, unlike BindCommandButton, so this button shows no
        // confirmation state and no description.
        this.BindElement(this.checkForServerUpdateButton, ButtonBase.CommandProperty,
            "Viewmodel.Bridgemate3Server.CheckForServerUpdateCommand");
        // For example, this binds UpdateServerCommand, UpdateServerCommand.AwaitsConfirmation and
        // UpdateServerCommand.CurrentCommandDescription under the Bridgemate3Server path.
        this.BindCommandButton(this.updateServerButton, this.updateServerDescription, "Viewmodel.Bridgemate3Server.UpdateServerCommand");

        this.BindToggle(this.barOrdersControlToggle, "Viewmodel.Bridgemate3Server.ShowBarOrdersControl");
        this.BindCommandButton(this.showPlayerDataButton, this.showPlayerDataDescription, "Viewmodel.Bridgemate3Server.ShowPlayerDataCommand");
        this.BindCommandButton(this.uploadPlayersButton, this.uploadPlayersDescription, "Viewmodel.Bridgemate3Server.UploadPlayersCommand");
        this.BindCommandButton(this.deleteAllPlayersButton, this.deleteAllPlayersDescription, "Viewmodel.Bridgemate3Server.DeleteAllPlayersCommand");

        this.BindCommandButton(this.softResetServerButton, this.softResetServerDescription, "Viewmodel.Bridgemate3Server.SoftResetServerCommand");
        this.BindToggle(this.softResetDropBarItemsToggle, "Viewmodel.Bridgemate3Server.SoftResetDropBarItems");
        this.BindToggle(this.softResetDropBarOrdersToggle, "Viewmodel.Bridgemate3Server.SoftResetDropBarOrders");
        // This toggle gets a second binding, so whether it is checked comes from
        // SoftResetDropBarOrders and whether it can be used comes from
        // CanEditSoftResetDropBarOrders. The other soft-reset toggles have no availability
        // binding.
        this.BindElement(this.softResetDropBarOrdersToggle, RibbonToggleButton.IsCommandAvailableProperty,
            "Viewmodel.Bridgemate3Server.CanEditSoftResetDropBarOrders");
        this.BindToggle(this.softResetDropPlayersToggle, "Viewmodel.Bridgemate3Server.SoftResetDropPlayers");

        this.BindCommandButton(this.initializeServerButton, this.initializeServerDescription, "Viewmodel.Bridgemate3Server.InitializeCommand");
        this.BindCommandButton(this.rebootServerButton, this.rebootServerDescription, "Viewmodel.Bridgemate3Server.RebootServerCommand");
        // The reboot command gets the current EnableMTP value as its parameter, the same flag that
        // enableMtpToggle edits two-way. Changing the toggle therefore changes what the next
        // reboot receives.
        this.BindElement(this.rebootServerButton, ButtonBase.CommandParameterProperty,
            "Viewmodel.Bridgemate3Server.EnableMTP");
        this.BindCommandButton(this.fullyCleanupServerButton, this.fullyCleanupServerDescription, "Viewmodel.Bridgemate3Server.FullyCleanupServerCommand");

        this.BindToggle(this.registrationControlToggle, "Viewmodel.Bridgemate3Server.ShowRegistrationControl");
        this.BindToggle(this.channelControlToggle, "Viewmodel.Bridgemate3Server.ShowChannelControl");
        this.BindToggle(this.wifiControlToggle, "Viewmodel.Bridgemate3Server.ShowWifiControl");

        // When HasBridgemate3Server is true, the border, the group and TabBm3 are all shown
        // through the converter. Bridgemate2 follows its own flag, so both, one or neither section
        // can be visible.
        this.BindVisibility(this.bridgemate3ServerPanels, "Viewmodel.HasBridgemate3Server");
        this.BindVisibility(this.bridgemate2ServerPanels, "Viewmodel.HasBridgemate2Server");

        // This path sits on the root view model, not under Bridgemate3Server, so this toggle works
        // even when there is no Bridgemate3 server object.
        this.BindToggle(this.useAppServerToggle, "Viewmodel.UseAppServer");
    }

    /// <summary>
    /// Toggles write a click back to the view model, so their bindings are two-way.
    /// </summary>
    private void BindToggle(ToggleButton toggle, string isCheckedPath) =>
        this.BindElement(toggle, ToggleButton.IsCheckedProperty, isCheckedPath, mode: BindingMode.TwoWay);

    /// <summary>
    /// Gives a toggle two bindings: the checked state from its own path and availability from the
    /// shared IsNotMonitoring flag.
    /// </summary>
    private void BindMonitoringToggle(RibbonToggleButton toggle, string isCheckedPath)
    {
        this.BindToggle(toggle, isCheckedPath);
        this.BindElement(toggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.IsNotMonitoring");
    }

    /// <summary>
    /// Binds the text of a TextBlock to a path, used both for fixed descriptions and for the
    /// descriptions of command buttons.
    /// </summary>
    private void BindDescription(TextBlock description, string textPath) =>
        this.BindElement(description, TextBlock.TextProperty, textPath);

    /// <summary>
    /// Builds the last two paths by adding ".AwaitsConfirmation" and ".CurrentCommandDescription"
    /// to commandPath. The command object must expose both properties under exactly those names.
    /// </summary>
    private void BindCommandButton(RibbonButton button, TextBlock description, string commandPath)
    {
        this.BindElement(button, ButtonBase.CommandProperty, commandPath);
        this.BindElement(button, RibbonButton.AwaitsConfirmationProperty, commandPath + ".AwaitsConfirmation");
        // The description in the button's flyout follows command state, for example after a first
        // click that awaits confirmation.
        this.BindDescription(description, commandPath + ".CurrentCommandDescription");
    }

    /// <summary>
    /// One binding is created per element, so each element of a group follows the flag on its own.
    /// </summary>
    private void BindVisibility(UIElement[] panels, string path)
    {
        // An empty array creates no bindings. A null array would throw here, because the loop
        // reads it directly.
        foreach (var panel in panels)
        {
            this.BindElement(panel, UIElement.VisibilityProperty, path, BoolToVisibilityConverterKey);
        }
    }
}
