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

    private void SetupViewmodelBindings()
    {
        Bind(ribbon, BcsRibbon.ViewmodelProperty, "Viewmodel");
        Bind(ribbon, BcsRibbon.SelectedTabIndexProperty, "SelectedRibbonTabIndex");
        // Each tab panel gets the selected index and its own number as the converter parameter, so
        // the converter can show only the panel whose number matches.
        Bind(tabPanel0, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "0");
        Bind(tabPanel1, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "1");
        Bind(tabPanel2, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "2");
        Bind(tabPanel3, UIElement.VisibilityProperty, "SelectedRibbonTabIndex", "NumberToVisibilityConverter", "3");

        Bind(this, ShowResultBoardDetailProperty, "Viewmodel.ShowResultBoardDetail");

        Bind(statusTextBlock, TextBlock.TextProperty, "Viewmodel.StatusText");
        Bind(statusBannerTextBlock, TextBlock.TextProperty, "Viewmodel.StatusBannerText");
        Bind(statusBannerTextBlock, UIElement.VisibilityProperty, "Viewmodel.IsStatusBannerVisible", "BVP");

        Bind(updateNotificationButton, ToolTipService.ToolTipProperty, "Viewmodel.UpdateNotificationTooltip");
        Bind(updateNotificationButton, Control.IsEnabledProperty, "Viewmodel.CanNewVersionUpdateBeExecuted");
        Bind(updateNotificationIcon, UIElement.OpacityProperty, "Viewmodel.CanNewVersionUpdateBeExecuted", "BoolToOpacityConverter");
        Bind(updateNotificationButton, UIElement.VisibilityProperty, "Viewmodel.IsUpdateNotificationVisible", "BVP");
        Bind(updateNotificationIcon, IconElement.ForegroundProperty, "Viewmodel.UpdateHasDownloaded", "UpdateNotificationColorConverter");
        Bind(updateDownloadedIcon, UIElement.VisibilityProperty, "Viewmodel.UpdateHasDownloaded", "BVP");
        Bind(updateDownloadedTextBlock, UIElement.VisibilityProperty, "Viewmodel.UpdateHasDownloaded", "BVP");
        Bind(updateNotificationBackgroundBrush, SolidColorBrush.ColorProperty, "Viewmodel.UpdateNotificationBackgroundColor");
        Bind(updateRequiredIndicator, UIElement.VisibilityProperty, "Viewmodel.IsUpdateRequired", "BVP");
        Bind(updateNotificationTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateNotificationText");
        Bind(updateDownloadLocationTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateDownloadLocationText");
        Bind(updateDownloadLocationTextBlock, UIElement.VisibilityProperty, "Viewmodel.HasUpdateDownloadLocation", "BVP");
        Bind(releaseNotesPanel, UIElement.VisibilityProperty, "Viewmodel.HasReleaseNotes", "BVP");
        Bind(releaseNotesLink, UIElement.VisibilityProperty, "Viewmodel.HasReleaseNotesUrl", "BVP");
        Bind(updateActionButton, ToolTipService.ToolTipProperty, "Viewmodel.UpdateNotificationButtonTooltip");
        Bind(updateActionButton, ButtonBase.CommandProperty, "Viewmodel.UpdateActionCommand");
        Bind(updateActionButtonTextBlock, TextBlock.TextProperty, "Viewmodel.UpdateNotificationButtonText");

        Bind(handrecordsOverlay, UIElement.VisibilityProperty, "Viewmodel.ImportExportHandrecordsVisible", "BVP");
        Bind(notificationBusyControl, UIElement.VisibilityProperty, "IsNotificationVisible", "BVP");
        // One source value drives both visibility and IsBusy, so the overlay is never shown
        // without being busy, or busy while hidden.
        Bind(notificationBusyControl, IsBusyControl.IsBusyProperty, "IsNotificationVisible");
        Bind(notificationBusyControl, IsBusyControl.BusyTextProperty, "Viewmodel.MainUIText");
        Bind(notificationBusyControl, IsBusyControl.OverlayColorProperty, "Viewmodel.MainUITextInfoLevel", "InfoLevelToColorConverter");
        Bind(importHandrecordsPanel, UIElement.VisibilityProperty, "Viewmodel.ImportHandrecordsVisible", "BVP");
        Bind(exportHandrecordsPanel, UIElement.VisibilityProperty, "Viewmodel.ExportHandrecordsVisible", "BVP");
        Bind(handrecordExportControl, HandrecordExportControl.ViewmodelProperty, "Viewmodel.ExportHandrecordsViewModel");
        Bind(handrecordImportControl, HandrecordImportControl.ViewmodelProperty, "Viewmodel.ImportHandrecordsViewModel");

        Bind(appServerPanel, UIElement.VisibilityProperty, "Viewmodel.HasAppServer", "BVP");
        Bind(appServerButton, Control.IsEnabledProperty, "Viewmodel.HasAppServer");
        // If Viewmodel.AppServer is null, this path does not resolve and the target keeps its
        // default value.
        Bind(bridgematePlayPanel, UIElement.VisibilityProperty, "Viewmodel.AppServer.ShowBridgematePlayControl", "BVP");
        Bind(bridgematePlayControl, BridgematePlayControl.ViewmodelProperty, "Viewmodel.AppServer.BridgematePlayViewmodel");

        Bind(bridgemate2ServerDetail, ServerDetailPageControl.ObservableServerProperty, "Viewmodel.Bridgemate2Server");
        Bind(bridgemate2ServerDetail, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate2Server", "BVP");
        Bind(bridgemate2ServerButton, Control.IsEnabledProperty, "Viewmodel.HasBridgemate2Server");

        Bind(bridgemate3ServerDetail, ServerDetailPageControl.ObservableServerProperty, "Viewmodel.Bridgemate3Server");
        Bind(bridgemate3ServerDetail, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate3Server", "BVP");
        Bind(bridgemate3ServerButton, Control.IsEnabledProperty, "Viewmodel.HasBridgemate3Server");
        // Paths through Bridgemate3Server also fail to resolve while no such server exists,
        // leaving these targets at their defaults.
        Bind(playerDataPanel, UIElement.VisibilityProperty, "Viewmodel.Bridgemate3Server.DoShowPlayerData", "BVP");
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
            // FindName realizes the deferred overlay on first request, which also creates
            // resultBoardDetailControl; before this call both fields are null.
            mainUI.FindName("resultBoardDetailOverlay");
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
    /// All bindings are one-way from source to target; converterParameter is applied only when a
    /// converterKey is given.
    /// </summary>
    private void Bind(DependencyObject target, DependencyProperty property, string path, string converterKey = null, string converterParameter = null)
    {
        // Every path is resolved against this control, so "Viewmodel.X" reads the Viewmodel
        // property of MainUI and plain names such as "IsNotificationVisible" read MainUI members
        // directly.
        var binding = new Binding
        {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.OneWay
        };
        if (converterKey != null)
        {
            binding.Converter = FindConverter(converterKey);
            binding.ConverterParameter = converterParameter;
        }
        BindingOperations.SetBinding(target, property, binding);
    }

#if false // repeats FindConverter of MainUI.6.xaml.cs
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
