/*
 * Binds the ribbon's named elements, in code, to properties of the ribbon itself.
 * InitializeRibbonBindings makes one BindElement call per element and dependency property. It also
 * points a fixed set of flyouts at RibbonRoot so pointer input passes through while they are open.
 * BindElement builds each Binding with the ribbon as its source and attaches a converter only when
 * a key is given. LookupConverter resolves that key in the ribbon's own Resources first and then
 * in the application's. InitializeRibbonBindings reads every named element, so it can only run
 * once those elements have been created.
 */
using BellaLin.Framework.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// A reusable, self-contained ribbon select/command bar - Fluent flat theme
    /// </summary>
    public sealed partial class BcsRibbon : UserControl
    {
        /// <summary>
        /// Each call binds a different property, so the order of calls does not matter. Within a
        /// group, an element's availability, visibility and value are usually driven by separate
        /// view model flags, as the groups below show.
        /// </summary>
        private void InitializeRibbonBindings()
        {
            // Mock server
            BindElement(addMockServerButton, ButtonBase.CommandProperty, "Viewmodel.AddMockServerCommand");
            // The add and remove commands are bound plainly. Whether the buttons are enabled then
            // follows each command's own state.
            BindElement(removeMockServerButton, ButtonBase.CommandProperty, "Viewmodel.RemoveMockServerCommand");
            // The "inverted" parameter shows the event queue file button only while no data connector
            // is used; the other mock buttons show only while one is.
            BindElement(selectMockEventQueueButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP", "inverted");
            BindElement(selectMockEventQueueButton, ButtonBase.CommandProperty, "Viewmodel.SelectMockEventqueuDatabaseCommand");
            BindElement(mockSourceButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            // The mock source button stays visible whenever a data connector is used, but it is
            // usable only while the view model reports an active mock server.
            BindElement(mockSourceButton, RibbonButton.IsCommandAvailableProperty, "Viewmodel.IsMockServerActive");
            BindElement(createMockFromBwsButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            BindElement(createMockFromBwsButton, ButtonBase.CommandProperty, "Viewmodel.CreateMockFromBwsFileCommand");
            BindElement(mockFillButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            // The fill button follows the same two flags as the source button: shown with a data
            // connector, usable only while the mock server is active.
            BindElement(mockFillButton, RibbonButton.IsCommandAvailableProperty, "Viewmodel.IsMockServerActive");
            BindElement(fillInMockEventButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            BindElement(fillInMockEventButton, ButtonBase.CommandProperty, "Viewmodel.FillInMockEventCommand");
            BindElement(resumeMockButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            BindElement(resumeMockButton, ButtonBase.CommandProperty, "Viewmodel.ResumeMockCommand");
            BindElement(uploadExternalPlayerDataButton, ButtonBase.CommandProperty, "Viewmodel.UploadExternalPlayerDataCommand");
            // The fill overview and the source overview at the later binding each get their own
            // selection view model, so selecting in one does not change the other.
            BindElement(mockFillEventsOverview, EventsOverviewControl.ViewmodelProperty, "Viewmodel.MockFillEventSelectionViewmodel");
            // These three check boxes are TwoWay, so ticking one writes the matching flag straight
            // back to the view model.
            BindElement(mockFillPlayersCheckBox, ToggleButton.IsCheckedProperty, "Viewmodel.MockFillPlayers", mode: BindingMode.TwoWay);
            BindElement(mockFillHandRecordsCheckBox, ToggleButton.IsCheckedProperty, "Viewmodel.MockFillHandRecords", mode: BindingMode.TwoWay);
            BindElement(mockFillBoardResultsCheckBox, ToggleButton.IsCheckedProperty, "Viewmodel.MockFillBoardResults", mode: BindingMode.TwoWay);
            BindElement(fillMockEventButton, ButtonBase.CommandProperty, "Viewmodel.FillMockEventCommand");
            BindElement(mockEventsOverview, EventsOverviewControl.ViewmodelProperty, "Viewmodel.MockEventSelectionViewmodel");
            // Byte logging is a plain TwoWay flag, with no converter and no availability binding,
            // so it can be toggled at any time.
            BindElement(byteLoggingToggle, ToggleButton.IsCheckedProperty, "Viewmodel.DoByteLogging", mode: BindingMode.TwoWay);
            // The flyouts let pointer input through to the ribbon while they are open. RibbonRoot is an
            // element, not a property of the ribbon, so it is set once rather than bound.
            foreach (var flyout in new FlyoutBase[]
            {
                MockFillFlyout, MockSourceFlyout, appServerInitializeFlyout, resetAndRebootFlyout, bridgemate2InitializeFlyout,
                updateServerFlyout, deleteAllPlayersFlyout, uploadPlayersFlyout, showPlayerDataFlyout, softResetServerFlyout,
                fullyCleanupServerFlyout, rebootServerFlyout, initializeServerFlyout, resetBridgemate2NetworkFlyout,
                changeDataExchangeFlyout, serversFlyout, deleteHandrecordsFlyout, closeEventFlyout, OpenEventFlyout,
            })
            {
                // Only the flyouts listed in this array get the pass-through element. A flyout
                // added to the ribbon markup but left out here will block pointer input to the
                // ribbon while it is open.
                flyout.OverlayInputPassThroughElement = RibbonRoot;
            }

            // App server
            BindElement(appServerInitializeButton, ButtonBase.CommandProperty, "Viewmodel.AppServer.InitializeCommand");
            // The confirming buttons share one pattern. The button's AwaitsConfirmation follows
            // the same flag on its command, and a TextBlock in the flyout shows the command's
            // current description. Both paths go through the command object itself.
            BindElement(appServerInitializeButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.AppServer.InitializeCommand.AwaitsConfirmation");
            BindElement(appServerInitializeDescription, TextBlock.TextProperty, "Viewmodel.AppServer.InitializeCommand.CurrentCommandDescription");
            // The checked state writes back through the app server view model, while availability
            // comes from a separate flag on the main view model.
            BindElement(bridgematePlayToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.CanBridgematePlayBeConfigured");
            BindElement(bridgematePlayToggle, ToggleButton.IsCheckedProperty, "Viewmodel.AppServer.ShowBridgematePlayControl", mode: BindingMode.TwoWay);

            // Bridgemate II server
            BindElement(bridgemate2ResultsPerTableToggle, ToggleButton.IsCheckedProperty, "Viewmodel.Bridgemate2Server.ShowResultsPerTable", mode: BindingMode.TwoWay);
            // Each toggle here is TwoWay and writes its own Show flag on the server view model.
            BindElement(bridgemate2HandrecordsToggle, ToggleButton.IsCheckedProperty, "Viewmodel.Bridgemate2Server.ShowHandrecords", mode: BindingMode.TwoWay);
            BindElement(bridgemate2ChannelToggle, ToggleButton.IsCheckedProperty, "Viewmodel.Bridgemate2Server.ShowChannelControl", mode: BindingMode.TwoWay);
            BindElement(bridgemate2InitializeButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate2Server.InitializeCommand");
            BindElement(bridgemate2InitializeButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.Bridgemate2Server.InitializeCommand.AwaitsConfirmation");
            BindElement(resetAndRebootButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate2Server.ResetAndRebootCommand");
            BindElement(resetAndRebootButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.Bridgemate2Server.ResetAndRebootCommand.AwaitsConfirmation");
            // The server view model's EnableMTP value is passed as the command parameter, so the
            // reset command receives that flag's current value at execution time.
            BindElement(resetAndRebootButton, ButtonBase.CommandParameterProperty, "Viewmodel.Bridgemate2Server.EnableMTP");
            // The firmware update toggle has only an availability binding here; its checked state
            // is not bound in this method.
            BindElement(deviceFirmwareUpdateToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.CanBridgemate2BeUpdated");
            BindElement(resetBridgemate2NetworkButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate2Server.ResetNetworkCommand");
            BindElement(resetBridgemate2NetworkButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.Bridgemate2Server.ResetNetworkCommand.AwaitsConfirmation");
            BindElement(refreshBridgemate2ServerButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate2Server.RefreshServerContentCommand");
            BindElement(resetBridgemate2NetworkDescription, TextBlock.TextProperty, "Viewmodel.Bridgemate2Server.ResetNetworkCommand.CurrentCommandDescription");

            // Bridgemate 3 server
            BindElement(offlineModeToggle, ToggleButton.IsCheckedProperty, "Viewmodel.Bridgemate3Server.UseBridgematesInOfflineMode", mode: BindingMode.TwoWay);
            // Offline mode and Wi-Fi management are both TwoWay flags on the third server view
            // model.
            BindElement(wifiManagementToggle, ToggleButton.IsCheckedProperty, "Viewmodel.Bridgemate3Server.ShowWifimanagement", mode: BindingMode.TwoWay);
            BindElement(refreshBridgemate3ServerButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate3Server.RefreshServerContentCommand");

            // Sessions and backup scores
            BindElement(showSessionsInAppToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.CanShowSessionInApp");
            // Showing sessions in the app can be toggled only while the view model allows it.
            BindElement(showSessionsInAppToggle, ToggleButton.IsCheckedProperty, "Viewmodel.ShowSessionsInApp", mode: BindingMode.TwoWay);
            // Availability forms a chain: accepting backup scores is possible only while
            // monitoring, and pushing them requires accepting them.
            BindElement(acceptBackupScoresToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.IsMonitoring");
            BindElement(acceptBackupScoresToggle, ToggleButton.IsCheckedProperty, "Viewmodel.AcceptBackupScores", mode: BindingMode.TwoWay);
            // Availability here follows AcceptBackupScores. Unchecking the accept toggle therefore
            // makes the push toggle unusable but does not change the push flag itself.
            BindElement(pushBackupScoresToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.AcceptBackupScores");
            BindElement(pushBackupScoresToggle, ToggleButton.IsCheckedProperty, "Viewmodel.PushBackupScoresToServer", mode: BindingMode.TwoWay);

            // Data connector
            BindElement(dataConnectorStatusPanel, ToolTipService.ToolTipProperty, "Viewmodel.DataConnectorViewmodel.StatusDescription");
            BindElement(changeDataExchangeButton, ButtonBase.CommandProperty, "Viewmodel.ChangeDataExchangeConfigurationCommand");
            // The data exchange button uses the same confirmation and description pattern as the
            // server commands.
            BindElement(changeDataExchangeButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.ChangeDataExchangeConfigurationCommand.AwaitsConfirmation");
            BindElement(changeDataExchangeDescription, TextBlock.TextProperty, "Viewmodel.ChangeDataExchangeConfigurationCommand.CurrentCommandDescription");
            BindElement(pollInitDataButton, ButtonBase.CommandProperty, "Viewmodel.PollInitDataCommand");
            BindElement(pollContinueDataButton, ButtonBase.CommandProperty, "Viewmodel.PollContinueDataCommand");
            // The running and paused switches are both shown only while ShowDataConnectorSwitch is
            // true.
            BindElement(dataConnectorRunningToggle, UIElement.VisibilityProperty, "Viewmodel.ShowDataConnectorSwitch", "BVP");
            // Both switches bind the same IsPaused flag. This one goes through NotConverter, so
            // while paused the paused switch is checked and this one is not.
            BindElement(dataConnectorRunningToggle, ToggleButton.IsCheckedProperty, "Viewmodel.DataConnectorViewmodel.IsPaused", "NotConverter", mode: BindingMode.TwoWay);
            BindElement(dataConnectorPausedToggle, UIElement.VisibilityProperty, "Viewmodel.ShowDataConnectorSwitch", "BVP");
            BindElement(dataConnectorPausedToggle, ToggleButton.IsCheckedProperty, "Viewmodel.DataConnectorViewmodel.IsPaused", mode: BindingMode.TwoWay);
            // The data connector's elements show, and its switch is available, only while one is used.
            BindElement(dataConnectorStatusPanel, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            // IsActive, not visibility, follows UseDataConnector here, so the button stays on the
            // ribbon either way.
            BindElement(changeDataExchangeButton, RibbonButton.IsActiveProperty, "Viewmodel.UseDataConnector");
            BindElement(pollInitDataButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            BindElement(pollContinueDataButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP");
            // The two switches become usable only while a data connector is used, in addition to
            // their visibility binding above.
            BindElement(dataConnectorRunningToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.UseDataConnector");
            BindElement(dataConnectorPausedToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.UseDataConnector");
            // The LED, the message list and the two text lines all read from the data connector
            // view model, so replacing that view model rebinds them all.
            BindElement(dataConnectorLed, LED.StatusProperty, "Viewmodel.DataConnectorViewmodel.LEDStatus");
            BindElement(dataConnectorMessagesList, ItemsControl.ItemsSourceProperty, "Viewmodel.DataConnectorViewmodel.Messages");
            BindElement(dataConnectorProtocolText, TextBlock.TextProperty, "Viewmodel.DataConnectorViewmodel.ProtocolDescription");
            BindElement(dataConnectorConnectedText, TextBlock.TextProperty, "Viewmodel.DataConnectorViewmodel.ConnectedDescription");
            // The header and the list hide together whenever HasLanAddresses is false.
            BindElement(lanAddressesHeader, UIElement.VisibilityProperty, "Viewmodel.DataConnectorViewmodel.HasLanAddresses", "BVP");
            BindElement(lanAddressesList, UIElement.VisibilityProperty, "Viewmodel.DataConnectorViewmodel.HasLanAddresses", "BVP");
            BindElement(lanAddressesList, ItemsControl.ItemsSourceProperty, "Viewmodel.DataConnectorViewmodel.LanAddresses");

            // About
            BindElement(aboutProductText, TextBlock.TextProperty, "Viewmodel.AboutProductDescription");
            // The about texts are OneWay and unconverted.
            BindElement(aboutCopyrightText, TextBlock.TextProperty, "Viewmodel.AboutCopyrightDescription");

            // Servers
            BindElement(initializeServersButton, ButtonBase.CommandProperty, "Viewmodel.InitializeServersCommand");
            BindElement(initializeServersButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.InitializeServersCommand.AwaitsConfirmation");
            // Unlike the other descriptions, the server commands' descriptions come from the
            // command's CurrentContextDescription property.
            BindElement(initializeServersDescription, TextBlock.TextProperty, "Viewmodel.InitializeServersCommand.CurrentContextDescription");
            BindElement(rebootServersButton, ButtonBase.CommandProperty, "Viewmodel.RebootServersCommand");
            // As with the reset command, the main view model's EnableMTP value becomes the command
            // parameter.
            BindElement(rebootServersButton, ButtonBase.CommandParameterProperty, "Viewmodel.EnableMTP");
            // NotConverter inverts HasEventBeenLoaded, so rebooting the servers is available only
            // while no event is loaded.
            BindElement(rebootServersButton, RibbonButton.IsCommandAvailableProperty, "Viewmodel.HasEventBeenLoaded", "NotConverter");
            BindElement(rebootServersButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.RebootServersCommand.AwaitsConfirmation");
            BindElement(rebootServersDescription, TextBlock.TextProperty, "Viewmodel.RebootServersCommand.CurrentContextDescription");

            // Hand records
            BindElement(importHandrecordsToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.HasEventBeenLoaded");
            BindElement(importHandrecordsToggle, ToggleButton.IsCheckedProperty, "Viewmodel.ImportHandrecordsVisible", mode: BindingMode.TwoWay);
            // Like the import toggle, the export toggle is usable only after an event has been
            // loaded. Its checked state writes back a visibility flag.
            BindElement(exportHandrecordsToggle, RibbonToggleButton.IsCommandAvailableProperty, "Viewmodel.HasEventBeenLoaded");
            BindElement(exportHandrecordsToggle, ToggleButton.IsCheckedProperty, "Viewmodel.ExportHandrecordsVisible", mode: BindingMode.TwoWay);
            BindElement(deleteHandrecordsButton, ButtonBase.CommandProperty, "Viewmodel.DeleteHandrecordsCommand");
            BindElement(deleteHandrecordsButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.DeleteHandrecordsCommand.AwaitsConfirmation");
            BindElement(deleteHandrecordsDescription, TextBlock.TextProperty, "Viewmodel.DeleteHandrecordsCommand.CurrentCommandDescription");

            // Monitoring
            BindElement(monitoringIndicator, ToolTipService.ToolTipProperty, "Viewmodel.MonitoringIndicatorToolTip");
            // IsChecked on the start button is OneWay from IsMonitoring. The button shows the
            // monitoring state, and clicking it runs the command without writing the flag.
            BindElement(startMonitoringButton, ButtonBase.CommandProperty, "Viewmodel.StartMonitoringCommand");
            BindElement(startMonitoringButton, ToggleButton.IsCheckedProperty, "Viewmodel.IsMonitoring");
            BindElement(stopMonitoringButton, ButtonBase.CommandProperty, "Viewmodel.StopMonitoringCommand");
            BindElement(monitoringStatusDot, StatusDot.StatusProperty, "Viewmodel.MonitoringIndicatorStatus");
            // The status dot pulses while any monitoring error exists.
            BindElement(monitoringStatusDot, StatusDot.IsPulsingProperty, "Viewmodel.MonitoringErrors.HasErrors");
            BindElement(monitoringStatusText, TextBlock.TextProperty, "Viewmodel.MonitoringStatusDescription");
            // The status text shows only while there are no errors, which leaves room for the
            // error content instead.
            BindElement(monitoringStatusText, UIElement.VisibilityProperty, "Viewmodel.MonitoringErrors.HasNoErrors", "BVP");
            // The blocking errors panel has its own flag, so non-blocking errors alone keep it
            // hidden.
            BindElement(blockingErrorsPanel, UIElement.VisibilityProperty, "Viewmodel.MonitoringErrors.HasBlockingErrors", "BVP");
            BindElement(monitoringErrorsList, ItemsControl.ItemsSourceProperty, "Viewmodel.MonitoringErrors.Errors");

            // Event
            BindElement(noEventLoadedButton, RibbonButton.IsCommandAvailableProperty, "Viewmodel.HasEventBeenLoaded", "NotConverter");
            BindElement(closeEventButton, ButtonBase.CommandProperty, "Viewmodel.CloseEventCommand");
            BindElement(closeEventButton, RibbonButton.AwaitsConfirmationProperty, "Viewmodel.CloseEventCommand.AwaitsConfirmation");
            BindElement(closeEventDescription, TextBlock.TextProperty, "Viewmodel.CloseEventCommand.CurrentCommandDescription");
            BindElement(userGuideButton, ButtonBase.CommandProperty, "Viewmodel.OpenUserGuideCommand");
            // The notice opens while its flag is true and shows the scoring database location as
            // its message.
            BindElement(alternativeScoringDatabaseInfoBar, InfoBar.IsOpenProperty, "Viewmodel.ShowAlternativeScoringDatabaseNotice");
            BindElement(alternativeScoringDatabaseInfoBar, InfoBar.MessageProperty, "Viewmodel.ScoringDatabaseLocation");
            BindElement(eventsOverview, EventsOverviewControl.ViewmodelProperty, "Viewmodel.EventSelectionViewmodel");
            // The file name column shows only while no data connector is used.
            BindElement(eventsOverview, EventsOverviewControl.ShowFilenameColumnProperty, "Viewmodel.UseDataConnector", "NotConverter");
            // The confirm command lives on the nested selection view model, so it changes whenever
            // that view model is replaced.
            BindElement(confirmEventSelectionButton, ButtonBase.CommandProperty, "Viewmodel.EventSelectionViewmodel.ConfirmCommand");
            BindElement(selectEventButton, ButtonBase.CommandProperty, "Viewmodel.SelectEventCommand");
            BindElement(selectEventButton, UIElement.VisibilityProperty, "Viewmodel.UseDataConnector", "BVP", "inverted");
            // This path has no Viewmodel prefix; it writes back to a property of the ribbon
            // itself.
            BindElement(legacyRibbonToggle, ToggleButton.IsCheckedProperty, "ShowLegacyRibbon", mode: BindingMode.TwoWay);
            // The whole app tab is hidden unless the view model reports an app server.
            BindElement(TabApp, UIElement.VisibilityProperty, "Viewmodel.HasAppServer", "BVP");

            // Event queue size
            BindElement(oneEventQueueItemToggle, ToggleButton.IsCheckedProperty, "Viewmodel.IsOneEventQueueItemsSelected", mode: BindingMode.TwoWay);
            // Each queue size toggle writes back its own flag on the view model. The three are
            // separate bindings.
            BindElement(tenEventQueueItemsToggle, ToggleButton.IsCheckedProperty, "Viewmodel.IsTenEventQueueItemsSelected", mode: BindingMode.TwoWay);
            BindElement(fiftyEventQueueItemsToggle, ToggleButton.IsCheckedProperty, "Viewmodel.IsFiftyEventQueueItemsSelected", mode: BindingMode.TwoWay);
        }

        /// <summary>
        /// Every binding uses this control as its source, so each path starts at a property of the
        /// ribbon itself ("Viewmodel..." or "ShowLegacyRibbon"). Bindings default to OneWay; the
        /// toggles and check boxes write back. A null converterKey leaves the value unconverted.
        /// </summary>
        private void BindElement(DependencyObject target, DependencyProperty property, string path, string? converterKey = null, string? converterParameter = null, BindingMode mode = BindingMode.OneWay)
        {
            // With Source set explicitly, the target's DataContext is ignored. A dotted path then
            // walks nested properties from the ribbon, for example Viewmodel, then AppServer, then
            // InitializeCommand, then AwaitsConfirmation.
            var binding = new Binding
            {
                Source = this,
                Path = new PropertyPath(path),
                Mode = mode,
            };
            // The converter parameter is applied only together with a converter. A parameter
            // passed without a key is dropped.
            if (converterKey != null)
            {
                // The converter is resolved once, at bind time. Changing the resource later does
                // not affect bindings that already exist.
                binding.Converter = LookupConverter(converterKey);
                binding.ConverterParameter = converterParameter;
            }
            // SetBinding replaces any binding already on that property, so running the setup again
            // rebinds the elements rather than adding second bindings.
            BindingOperations.SetBinding(target, property, binding);
        }

        /// <summary>
        /// The lookup checks the ribbon's own Resources before the application's, so a converter
        /// defined on the ribbon overrides an application converter with the same key.
        /// </summary>
        private IValueConverter LookupConverter(string key)
        {
            if (Resources.TryGetValue(key, out var localConverter))
            {
                // A resource under this key that is not an IValueConverter makes this cast throw
                // an InvalidCastException.
                return (IValueConverter)localConverter;
            }
            // When the ribbon does not define the key, for example "BVP", it is taken from the
            // application resources.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
