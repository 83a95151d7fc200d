using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Controls;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
    private static readonly DependencyProperty ShowResultBoardDetailProperty =
        DependencyProperty.Register(nameof(ShowResultBoardDetail), typeof(bool), typeof(MainUI),
            new PropertyMetadata(false, OnShowResultBoardDetailChanged));

    /// <summary>
    /// Private, and set only through the binding to Viewmodel.ShowResultBoardDetail, so the overlay
    /// follows the viewmodel flag.
    /// </summary>
    private bool ShowResultBoardDetail
    {
        get => (bool)GetValue(ShowResultBoardDetailProperty);
        set => SetValue(ShowResultBoardDetailProperty, value);
    }

    // HandrecordImportControl.Viewmodel and the grid stand-in's SelectedItem are plain properties, which a binding can't set:
    // each binds a private property of this control instead, as ShowResultBoardDetail does, which hands the value on.
    private static readonly DependencyProperty ImportHandrecordsViewModelProperty =
        DependencyProperty.Register("ImportHandrecordsViewModel", typeof(object), typeof(MainUI),
            new PropertyMetadata(null, (d, e) => ((MainUI)d).handrecordImportControl.Viewmodel = (ImportHandrecordsViewmodel)e.NewValue));
    private static readonly DependencyProperty SelectedLogRecordProperty =
        DependencyProperty.Register("SelectedLogRecord", typeof(object), typeof(MainUI),
            new PropertyMetadata(null, (d, e) => ((MainUI)d).dgLogs.SelectedItem = e.NewValue));
    private static readonly DependencyProperty SelectedEventqeueItemProperty =
        DependencyProperty.Register("SelectedEventqeueItem", typeof(object), typeof(MainUI),
            new PropertyMetadata(null, (d, e) => ((MainUI)d).grdResults?.SelectedItem = e.NewValue));

    private void SetupViewmodelBindings()
    {
        Bind(bcsRibbon, BcsRibbon.ViewmodelProperty, "Viewmodel");
        Bind(bcsRibbon, BcsRibbon.SelectedTabIndexProperty, "SelectedRibbonTabIndex", twoWay: true);
        // Each tab panel gets the selected index and its own number as the converter parameter, so
        // the converter can show only the panel whose number matches.
        Bind(grdData, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "0");
        Bind(grdBM3, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "1");
        Bind(grdBM2, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "2");
        Bind(grdApp, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "3");

        Bind(this, ShowResultBoardDetailProperty, "Viewmodel.ShowResultBoardDetail");

        Bind(statusTextBlock, TextBlock.TextProperty, "Viewmodel.StatusText");
        Bind(statusBannerTextBlock, TextBlock.TextProperty, "Viewmodel.StatusBannerText");
        Bind(statusBannerTextBlock, UIElement.VisibilityProperty, "Viewmodel.IsStatusBannerVisible", "BVP");

        Bind(UpdateNotificationButton, ToolTipService.ToolTipProperty, "Viewmodel.UpdateNotificationTooltip");
        Bind(UpdateNotificationButton, Control.IsEnabledProperty, "Viewmodel.CanNewVersionUpdateBeExecuted");
        Bind(updateNotificationIcon, UIElement.OpacityProperty, "Viewmodel.CanNewVersionUpdateBeExecuted", "BoolToOpacityConverter");
        Bind(UpdateNotificationButton, UIElement.VisibilityProperty, "Viewmodel.IsUpdateNotificationVisible", "BVP");
        Bind(updateNotificationIcon, IconElement.ForegroundProperty, "Viewmodel.UpdateHasDownloaded", "UpdateNotificationColorConverter");
        Bind(updateDownloadedIcon, UIElement.VisibilityProperty, "Viewmodel.UpdateHasDownloaded", "BVP");
        Bind(updateDownloadedTextBlock, UIElement.VisibilityProperty, "Viewmodel.UpdateHasDownloaded", "BVP");
        Bind(updateNotificationBackgroundBrush, SolidColorBrush.ColorProperty, "Viewmodel.UpdateNotificationBackgroundColor");
        Bind(updateRequiredIndicator, UIElement.VisibilityProperty, "Viewmodel.IsUpdateRequired", "BVP");
        Bind(updateNotificationTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateNotificationText");
        Bind(updateDownloadLocationTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateDownloadLocationText");
        Bind(updateDownloadLocationTextBlock, UIElement.VisibilityProperty, "Viewmodel.HasUpdateDownloadLocation", "BVP");
        Bind(ReleaseNotesWebView, UIElement.VisibilityProperty, "Viewmodel.HasReleaseNotes", "BVP");
        Bind(ReleaseNotesLink, UIElement.VisibilityProperty, "Viewmodel.HasReleaseNotesUrl", "BVP");
        Bind(updateActionButton, ToolTipService.ToolTipProperty, "Viewmodel.UpdateNotificationButtonTooltip");
        Bind(updateActionButton, ButtonBase.CommandProperty, "Viewmodel.UpdateActionCommand");
        Bind(updateActionButtonTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateNotificationButtonText");

        Bind(grdImportExport, UIElement.VisibilityProperty, "Viewmodel.ImportExportHandrecordsVisible", "BVP");
        Bind(ctMainUIText, UIElement.VisibilityProperty, "IsNotificationVisible", "BVP");
        // One source value drives both visibility and IsBusy, so the overlay is never shown
        // without being busy, or busy while hidden.
        Bind(ctMainUIText, IsBusyControl.IsBusyProperty, "IsNotificationVisible");
        Bind(ctMainUIText, IsBusyControl.BusyTextProperty, "Viewmodel.MainUIText");
        Bind(ctMainUIText, IsBusyControl.OverlayColorProperty, "Viewmodel.MainUITextInfoLevel", "InfoLevelToColorConverter");
        Bind(importHandrecordsPanel, UIElement.VisibilityProperty, "Viewmodel.ImportHandrecordsVisible", "BVP");
        Bind(exportHandrecordsPanel, UIElement.VisibilityProperty, "Viewmodel.ExportHandrecordsVisible", "BVP");
        Bind(handrecordExportControl, HandrecordExportControl.ViewmodelProperty, "Viewmodel.ExportHandrecordsViewModel");
        Bind(this, ImportHandrecordsViewModelProperty, "Viewmodel.ImportHandrecordsViewModel");

        Bind(appServerPanel, UIElement.VisibilityProperty, "Viewmodel.HasAppServer", "BVP");
#if false // MainUI's XAML has no such button: its generated bindings set IsEnabled on no server button
        Bind(appServerButton, Control.IsEnabledProperty, "Viewmodel.HasAppServer");
#endif
        // If Viewmodel.AppServer is null, this path does not resolve and the target keeps its
        // default value.
        Bind(bridgematePlayPanel, UIElement.VisibilityProperty, "Viewmodel.AppServer.ShowBridgematePlayControl", "BVP");
        Bind(bridgematePlayControl, BridgematePlayControl.ViewmodelProperty, "Viewmodel.AppServer.BridgematePlayViewmodel");

        Bind(bridgemate2ServerDetail, ServerDetailPageControl.ObservableServerProperty, "Viewmodel.Bridgemate2Server");
        Bind(bridgemate2ServerDetail, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate2Server", "BVP");
#if false // MainUI's XAML has no such button: its generated bindings set IsEnabled on no server button
        Bind(bridgemate2ServerButton, Control.IsEnabledProperty, "Viewmodel.HasBridgemate2Server");
#endif

        Bind(bridgemate3ServerDetail, ServerDetailPageControl.ObservableServerProperty, "Viewmodel.Bridgemate3Server");
        Bind(bridgemate3ServerDetail, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate3Server", "BVP");
#if false // MainUI's XAML has no such button: its generated bindings set IsEnabled on no server button
        Bind(bridgemate3ServerButton, Control.IsEnabledProperty, "Viewmodel.HasBridgemate3Server");
#endif
        // Paths through Bridgemate3Server also fail to resolve while no such server exists,
        // leaving these targets at their defaults.
        Bind(grdPlayers, UIElement.VisibilityProperty, "Viewmodel.Bridgemate3Server.DoShowPlayerData", "BVP");
        // This visibility uses "BoolToVisConverter" where the others use "BVP".
        Bind(playerExportControl, UIElement.VisibilityProperty, "Viewmodel.Bridgemate3Server.ShowPlayerExportControl", "BoolToVisConverter");
        Bind(playerExportControl, PlayerExportControl.ViewmodelProperty, "Viewmodel.Bridgemate3Server.PlayerExportViewmodel");
        Bind(dgPlayers, Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ItemsSourceProperty, "Viewmodel.Bridgemate3Server.PlayerData");
        // Selection flows one way from the viewmodel to the grid; choices the user makes in the
        // grid are not written back through this binding.
        Bind(dgPlayers, Syncfusion.UI.Xaml.Grids.SfGridBase.SelectedItemsProperty, "Viewmodel.Bridgemate3Server.SelectedPlayers");
        // This is a direct assignment, not a binding, so it is set once and does not follow later
        // changes to the grid.
        playerFilterChipBar.Source = dgPlayers;
        Bind(activeServersItemsControl, ItemsControl.ItemsSourceProperty, "Viewmodel.Bridgemate3Server.ActiveServers");
        Bind(updatePlayersInOtherServersButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate3Server.UpdatePlayersInOtherServersCommand");
        Bind(updatePlayersInOtherServersButton, AnimatedButton.CommandHasExecutedProperty, "Viewmodel.Bridgemate3Server.UpdatePlayersInOtherServersCommand.HasBeenExecuted");
        Bind(exportSelectedPlayersButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate3Server.ExportSelectedPlayersCommand");
        Bind(exportSelectedPlayersButton, AnimatedButton.CommandHasExecutedProperty, "Viewmodel.Bridgemate3Server.ExportSelectedPlayersCommand.HasBeenExecuted");
        Bind(deleteSelectedPlayersButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate3Server.DeleteSelectedPlayersCommand");
        Bind(deleteSelectedPlayersButton, AnimatedButton.CommandHasExecutedProperty, "Viewmodel.Bridgemate3Server.DeleteSelectedPlayersCommand.HasBeenExecuted");
        Bind(deleteSelectedPlayersConfirmationTextBlock, TextBlock.TextProperty, "Viewmodel.Bridgemate3Server.DeleteSelectedPlayersCommand.ConfirmationDescription");
        Bind(deleteSelectedPlayersConfirmationBrush, SolidColorBrush.ColorProperty, "Viewmodel.Bridgemate3Server.DeleteSelectedPlayersCommand.AwaitsConfirmation", "BoolToColorConverter");
        Bind(numberOfPlayersTextBlock, TextBlock.TextProperty, "Viewmodel.Bridgemate3Server.NumberOfPlayers");
        Bind(numberOfSelectedPlayersTextBlock, TextBlock.TextProperty, "Viewmodel.Bridgemate3Server.NumberOfSelectedPlayers");
        Bind(updateInOtherServersTextBlock, UIElement.OpacityProperty, "Viewmodel.Bridgemate3Server.CanUpdateInOtherServers", "BoolToOpacityConverter");
        Bind(updatedPlayersCountTextBlock, UIElement.OpacityProperty, "Viewmodel.Bridgemate3Server.CanUpdateInOtherServers", "BoolToOpacityConverter");
        Bind(updatedPlayersCountTextBlock, TextBlock.TextProperty, "Viewmodel.Bridgemate3Server.UpdatedPlayers.Count");

        Bind(debugTabViewItem, UIElement.VisibilityProperty, "Viewmodel.ShowDebugTools", "BVP");
        Bind(dgLogs, Syncfusion.UI.Xaml.DataGrid.SfDataGrid.ItemsSourceProperty, "Viewmodel.VeldaNiaLogs");
        // A selection made in the grid is set on the two-way bound property, which writes it back to the viewmodel.
        Bind(this, SelectedLogRecordProperty, "Viewmodel.SelectedLogRecord", twoWay: true);
        dgLogs.SelectionChanged += (_, _) => SetValue(SelectedLogRecordProperty, dgLogs.SelectedItem);
        Bind(btnInfoFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnInfoPlus", twoWay: true);
        Bind(btnDebugFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnDebug", twoWay: true);
        Bind(btnTraceFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnTrace", twoWay: true);
        Bind(btnBcsFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnBCS", twoWay: true);
        Bind(btnBm3Filter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnBM3", twoWay: true);
        Bind(btnBm2Filter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnBM2", twoWay: true);
        Bind(btnAppFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnApp", twoWay: true);
        Bind(btnMockFilter, ToggleButton.IsCheckedProperty, "Viewmodel.FilterOnMock", twoWay: true);
        Bind(btnMockFilter, UIElement.VisibilityProperty, "Viewmodel.IsMockServerActive", "BoolToVisConverter");
        Bind(this, SelectedEventqeueItemProperty, "Viewmodel.SelectedEventqeueItem", twoWay: true);
        // The results, rankings and players grids are deferred (x:Load) and follow the flags the Data tabs set, as in the
        // generated page bindings; what binds a grid is set on it once it is realized.
        RegisterPropertyChangedCallback(ShowResultsGridProperty, (_, _) => LoadDeferred(ShowResultsGrid, nameof(grdResults), grdResults, () =>
        {
            resultsFilterChipBar.Source = grdResults;
            grdResults.SelectedItem = GetValue(SelectedEventqeueItemProperty);
            grdResults.SelectionChanged += (_, _) => SetValue(SelectedEventqeueItemProperty, grdResults.SelectedItem);
        }));

        Bind(bridgeTimerWrappersItemsControl, ItemsControl.ItemsSourceProperty, "Viewmodel.BridgeTimerWrapperViewmodels");
        Bind(addBridgeTimerButton, ButtonBase.CommandProperty, "Viewmodel.AddBridgeTimerCommand");
        Bind(startBridgeTimersButton, ButtonBase.CommandProperty, "Viewmodel.StartBridgeTimersCommand");
        Bind(pauseBridgeTimersButton, ButtonBase.CommandProperty, "Viewmodel.PauseBridgeTimersCommand");
        Bind(resetBridgeTimersButton, ButtonBase.CommandProperty, "Viewmodel.ResetBridgeTimersCommand");
        Bind(adjustTimeForAllBridgematesButton1, ButtonBase.CommandProperty, "Viewmodel.AdjustTimeForAllBridgematesCommand");
        Bind(adjustTimeForAllBridgematesButton2, ButtonBase.CommandProperty, "Viewmodel.AdjustTimeForAllBridgematesCommand");
        Bind(resetBridgeTimersConfirmationTextBlock, TextBlock.TextProperty, "Viewmodel.ResetBridgeTimersCommand.ConfirmationDescription");
        Bind(resetBridgeTimersConfirmationBrush, SolidColorBrush.ColorProperty, "Viewmodel.ResetBridgeTimersCommand.AwaitsConfirmation", "BoolToColorConverter");
        Bind(handrecordsControl, HandrecordsControl.ScoringGroupsProperty, "Viewmodel.DatabaseScoringGroups");

        RegisterPropertyChangedCallback(ShowRankingsGridsProperty, (_, _) => LoadDeferred(ShowRankingsGrids, nameof(icRankingSessions), icRankingSessions,
            () => Bind(icRankingSessions, ItemsControl.ItemsSourceProperty, "Viewmodel.DatabaseSessions")));
        Bind(recalculateButton, ButtonBase.CommandProperty, "Viewmodel.RecalculateCommand");
        Bind(printRankingsButton, ButtonBase.CommandProperty, "Viewmodel.PrintRankingsCommand");
        Bind(toggleLiveRankingsButton, ButtonBase.CommandProperty, "Viewmodel.ToggleLiveRankingsCommand");
        Bind(liveRankingsPanel, UIElement.VisibilityProperty, "Viewmodel.IsLiveRankingsRunning", "BoolToVisConverter");
        Bind(liveRankingsUrlTextBox, TextBox.TextProperty, "Viewmodel.LiveRankingsUrl");
        Bind(liveRankingsShareOverLanButton, UIElement.VisibilityProperty, "Viewmodel.LiveRankingsShareOverLan", "BoolToVisConverter");
        Bind(liveRankingsQrImage, Image.SourceProperty, "Viewmodel.LiveRankingsQrImage");
        Bind(liveRankingsUrlTextBlock, TextBlock.TextProperty, "Viewmodel.LiveRankingsUrl");
        Bind(liveRankingsButtonTextBlock, TextBlock.TextProperty, "Viewmodel.LiveRankingsButtonText");

        RegisterPropertyChangedCallback(ShowPlayersGridProperty, (_, _) => LoadDeferred(ShowPlayersGrid, nameof(dgEventPlayers), dgEventPlayers, null));
        Bind(pushToLaterRoundsCheckBox, ToggleButton.IsCheckedProperty, "Viewmodel.PushToLaterRounds", twoWay: true);
        Bind(playerRoundPillBar, PillBar.ItemsSourceProperty, "Viewmodel.PlayerRoundPills");
        Bind(ctBoardResultsOverview, BoardResultsOverviewControl.ViewmodelProperty, "Viewmodel.BoardResultsOverview");
        Bind(grdTimers, UIElement.VisibilityProperty, "Viewmodel.HasActiveTimers", "BVP");
        Bind(bridgeTimersItemsControl, ItemsControl.ItemsSourceProperty, "Viewmodel.BridgeTimerViewmodels");
        Bind(bridgematesControl, BridgematesControl.ViewmodelProperty, "Viewmodel.BridgematesViewmodel");
        Bind(bridgematesControl, BridgematesControl.CanUseBridgematesInOfflineModeProperty, "Viewmodel.UseOfflineModeForBridgemates");
        Bind(bridgematesControl, BridgematesControl.CannotActivatePagerCallsProperty, "Viewmodel.PagersViewmodel.UsePagers", "NotConverter");
        Bind(bridgematesControl, BridgematesControl.CanSelectAllProperty, "Viewmodel.HasEventBeenLoaded");
        Bind(serversItemsControl, ItemsControl.ItemsSourceProperty, "Viewmodel.Servers");
        Bind(pagerCallsButton, UIElement.VisibilityProperty, "Viewmodel.PagersViewmodel.UsePagers", "BVP");
        Bind(pagerCallsButton, Control.IsEnabledProperty, "Viewmodel.PagersViewmodel.HasCalls");
        Bind(pagerActivityStatusDot, StatusDot.StatusProperty, "Viewmodel.PagersViewmodel.Activity");
        Bind(tdCallsItemsControl, ItemsControl.ItemsSourceProperty, "Viewmodel.PagersViewmodel.CurrentTdCalls");
    }

    /// <summary>
    /// The board-detail overlay is loaded only while ShowResultBoardDetail is true and unloaded
    /// when it turns false.
    /// </summary>
    private static void OnShowResultBoardDetailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var mainUI = (MainUI)d;
        if ((bool)e.NewValue)
        {
            // FindName realizes the deferred overlay (x:Load="False"), afresh after each unload; Connect sets the overlay's
            // field, and the detail control inside it is found by its name.
            mainUI.FindName("resultBoardDetailOverlay");
            mainUI.resultBoardDetailControl = (BoardDetailControl)mainUI.FindName(nameof(resultBoardDetailControl));
            // The control exists only after the overlay is realized, so the binding is attached
            // here rather than in SetupViewmodelBindings, where the target would still be null.
            if (mainUI.resultBoardDetailControl != null)
            {
                mainUI.Bind(mainUI.resultBoardDetailControl, BoardDetailControl.ViewmodelProperty, "Viewmodel.SelectedResultBoardDetail");
            }
            return;
        }
        // Hiding the detail unloads the overlay instead of collapsing it, so each later show
        // realizes a fresh control and binds it again above.
        if (mainUI.resultBoardDetailOverlay != null)
        {
            mainUI.UnloadObject(mainUI.resultBoardDetailOverlay);
        }
    }

    /// <summary>
    /// The x:Load of the generated page bindings: the deferred element is realized by its name (FindName, which connects
    /// it) when its flag turns true, and then <paramref name="realized"/> runs; it is unloaded when the flag turns false.
    /// </summary>
    private void LoadDeferred(bool load, string name, DependencyObject element, Action realized)
    {
        if (load)
        {
            FindName(name);
            realized?.Invoke();
        }
        else if (element != null)
        {
            UnloadObject(element);
        }
    }

    /// <summary>
    /// Bindings are one-way from source to target, or with twoWay also write the target's changes back
    /// to the source; converterParameter is applied only when a converterKey is given.
    /// </summary>
    private void Bind(DependencyObject target, DependencyProperty property, string path, string converterKey = null, string converterParameter = null, bool twoWay = false)
    {
        // Every path is resolved against this control, so "Viewmodel.X" reads the Viewmodel
        // property of MainUI and plain names such as "IsNotificationVisible" read MainUI members
        // directly.
        var binding = new Binding
        {
            Source = this,
            Path = new PropertyPath(path),
            Mode = twoWay ? BindingMode.TwoWay : BindingMode.OneWay
        };
        if (converterKey != null)
        {
            binding.Converter = FindConverter(converterKey);
            binding.ConverterParameter = converterParameter;
        }
        BindingOperations.SetBinding(target, property, binding);
    }

#if false // repeats FindConverter of MainUI.PlayerGridCells.cs
    private IValueConverter FindConverter(string key)
    {
        // Resources on this control take precedence over application resources with the same key.
        if (Resources.TryGetValue(key, out var converter))
        {
            return (IValueConverter)converter;
        }
        // A key found in neither dictionary fails here, so every converter key used in Bind must
        // be defined in one of them.
        return (IValueConverter)Application.Current.Resources[key];
    }
#endif
}
