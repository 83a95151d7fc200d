/*
 * Renders a ribbon that shows one tab body at a time and keeps paging buttons in step with a
 * horizontal scroller. Whichever tab toggle is checked decides the visible body and the published
 * tab index. The open-event, mock-source and mock-fill flyouts size themselves to the window when
 * they open. Their commands start without being awaited, with errors going to the viewmodel's
 * logger, and each flyout is hidden straight away. The about flyout collects typed letters in a
 * shared buffer, cleared when it opens and closes, and switches debug tools on or off when those
 * letters end in a code word.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Text;
using Windows.System;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Extensions;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
    /// <summary>
    /// Holds the commands and state the handlers use; it defaults to null, so each handler that
    /// reads it checks for null first.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register
        (
            nameof(Viewmodel),
            typeof(Viewmodel),
            typeof(BcsRibbon),
            new PropertyMetadata(null)
        );

    /// <summary>
    /// Written only by UpdateSelection; the Advanced and Debug tabs publish the Event index.
    /// </summary>
    public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register
        (
            nameof(SelectedTabIndex),
            typeof(int),
            typeof(BcsRibbon),
            new PropertyMetadata(0)
        );

    public static readonly DependencyProperty ShowLegacyRibbonProperty = DependencyProperty.Register
        (
            nameof(ShowLegacyRibbon),
            typeof(bool),
            typeof(BcsRibbon),
            new PropertyMetadata(false)
        );

    private const string DebugOnCodeWord = "DEBUGON";
    private const string DebugOffCodeWord = "DEBUGOFF";
    /// <summary>
    /// Holds the most recent letters typed in the about flyout, trimmed to at most
    /// DebugOffCodeWord.Length (8) characters.
    /// </summary>
    private readonly StringBuilder _aboutKeyBuffer = new();

    public BcsRibbon()
    {
        InitializeComponent();
        // Runs once the tree is loaded, so the tab that starts checked in markup decides which
        // body shows first.
        Loaded += (_, _) => UpdateSelection();
    }

    public Viewmodel Viewmodel
    {
        get => (Viewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    public int SelectedTabIndex
    {
        get => (int)GetValue(SelectedTabIndexProperty);
        set => SetValue(SelectedTabIndexProperty, value);
    }

    public bool ShowLegacyRibbon
    {
        get => (bool)GetValue(ShowLegacyRibbonProperty);
        set => SetValue(ShowLegacyRibbonProperty, value);
    }

    private void Tab_Checked(object sender, RoutedEventArgs e)
    {
        UpdateSelection();
    }

    private async void OptionsButton_Click(object sender, RoutedEventArgs e)
    {
        await OptionsDialogLauncher.ShowAsync(Viewmodel, XamlRoot);
    }

    private void WifiMgmt_Checked(object sender, RoutedEventArgs e)
    {
        // The guard covers this firing while InitializeComponent is still assigning named
        // elements.
        if (TabBm3 == null)
            return;
        TabBm3.IsChecked = true;
    }

    private void UpdateSelection()
    {
        // Tab toggles can raise Checked during InitializeComponent, before the body elements are
        // assigned.
        if (BodyEvent == null)
        {
            return;
        }

        // Tests run in a fixed order, so if several toggles are checked the first match wins; with
        // none checked the Event body is shown.
        var selected = TabAdvanced.IsChecked == true ? "Advanced"
            : TabBm3.IsChecked == true ? "Bm3"
            : TabBm2.IsChecked == true ? "Bm2"
            : TabApp.IsChecked == true ? "App"
            : TabDebug.IsChecked == true ? "Debug"
            : "Event";
        BodyEvent.Visibility = selected == "Event" ? Visibility.Visible : Visibility.Collapsed;
        BodyAdvanced.Visibility = selected == "Advanced" ? Visibility.Visible : Visibility.Collapsed;
        BodyBm3.Visibility = selected == "Bm3" ? Visibility.Visible : Visibility.Collapsed;
        BodyBm2.Visibility = selected == "Bm2" ? Visibility.Visible : Visibility.Collapsed;
        BodyApp.Visibility = selected == "App" ? Visibility.Visible : Visibility.Collapsed;
        BodyDebug.Visibility = selected == "Debug" ? Visibility.Visible : Visibility.Collapsed;
        // Advanced and Debug fall through to the default arm and map to EventTabIndex.
        SelectedTabIndex = selected switch
        {
            "Bm3" => MainUI.Bm3TabIndex,
            "Bm2" => MainUI.Bm2TabIndex,
            "App" => MainUI.AppTabIndex,
            _ => MainUI.EventTabIndex
        };
        
        // Each newly shown body starts at its left edge; the buttons are updated next because the
        // extent changed with the new body.
        BodyScroller?.ChangeView(0, null, null, disableAnimation: true);
        UpdateScrollButtons();
    }

    private void BodyScroller_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateScrollButtons();
    }

    private void BodyScroller_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
    {
        UpdateScrollButtons();
    }

    private void ScrollLeftButton_Click(object sender, RoutedEventArgs e)
    {
        ScrollBy(-1);
    }

    private void ScrollRightButton_Click(object sender, RoutedEventArgs e)
    {
        ScrollBy(1);
    }

    private void ScrollBy(int direction)
    {
        if (BodyScroller == null)
        {
            return;
        }

        // Pages by one viewport width: at offset 100 with a 400 wide viewport, direction 1 targets
        // 500 and direction -1 targets -300.
        double target = BodyScroller.HorizontalOffset + (direction * BodyScroller.ViewportWidth);
        BodyScroller.ChangeView(target, null, null);
    }

    private void UpdateScrollButtons()
    {
        if (BodyScroller == null || ScrollLeftButton == null || ScrollRightButton == null)
        {
            return;
        }

        double offset = BodyScroller.HorizontalOffset;
        // If the content fits inside the viewport, this is zero or negative and the right button
        // stays hidden.
        double maxOffset = BodyScroller.ExtentWidth - BodyScroller.ViewportWidth;
        // The 0.5 tolerance absorbs fractional offsets: with extent 1200 and viewport 400,
        // maxOffset is 800, so at offset 799.7 the right button is hidden.
        bool showLeft = offset > 0.5;
        bool showRight = offset < (maxOffset - 0.5);
        ScrollLeftButton.Visibility = showLeft ? Visibility.Visible : Visibility.Collapsed;
        ScrollRightButton.Visibility = showRight ? Visibility.Visible : Visibility.Collapsed;
    }

    private void RecentEvents_EventLoadingRequested(object sender, EventArgs e)
    {
        if (Viewmodel == null)
        {
            return;
        }

        // The command is not awaited, so the flyout closes at once while loading continues;
        // failures go to CommandErrorLogger.
        TaskUtilities.FireAndForgetSafeAsync(Viewmodel.EventSelectionViewmodel.ConfirmCommand.ExecuteAsync(),
            Viewmodel.CommandErrorLogger);
        OpenEventFlyout.Hide();
    }

    private void OpenSelectedEvent_Click(object sender, RoutedEventArgs e)
    {
        OpenEventFlyout.Hide();
    }

    private void OpenEventFlyout_Opened(object sender, object e)
    {
        if (XamlRoot == null)
        {
            return;
        }

        var rootSize = XamlRoot.Size;
        // For example, a 1000 by 300 window without the data connector gives width min(1140, 950)
        // = 950 and height max(380, 255) = 380, taller than the window.
        double preferredWidth = Viewmodel?.UseDataConnector == true ? 860 : 1140;
        OpenEventFlyoutRoot.Width = Math.Min(preferredWidth, rootSize.Width * 0.95);
        OpenEventFlyoutRoot.Height = Math.Max(380, rootSize.Height * 0.85);
    }

    private void MockSourceFlyout_Opened(object sender, object e)
    {
        // The source list is refreshed before the size check, so it is refreshed even when
        // XamlRoot is null.
        Viewmodel?.RefreshMockEventSources();

        if (XamlRoot == null)
        {
            return;
        }

        var rootSize = XamlRoot.Size;
        MockSourceFlyoutRoot.Width = Math.Min(860, rootSize.Width * 0.95);
        MockSourceFlyoutRoot.Height = Math.Max(380, rootSize.Height * 0.85);
    }

    private void UseMockSource_Click(object sender, RoutedEventArgs e)
    {
        ConfirmMockSource();
    }

    private void MockSource_EventLoadingRequested(object sender, EventArgs e)
    {
        ConfirmMockSource();
    }

    private void ConfirmMockSource()
    {
        if (Viewmodel?.MockEventSelectionViewmodel == null)
        {
            return;
        }

        // Same pattern as event loading: start without awaiting, log failures, and close the
        // flyout immediately.
        TaskUtilities.FireAndForgetSafeAsync(Viewmodel.MockEventSelectionViewmodel.ConfirmCommand.ExecuteAsync(),
            Viewmodel.CommandErrorLogger);
        MockSourceFlyout.Hide();
    }

    private void MockFillFlyout_Opened(object sender, object e)
    {
        // The fill sources are refreshed before sizing, as in MockSourceFlyout_Opened.
        Viewmodel?.RefreshMockFillEventSources();

        if (XamlRoot == null)
        {
            return;
        }

        var rootSize = XamlRoot.Size;
        MockFillFlyoutRoot.Width = Math.Min(860, rootSize.Width * 0.95);
        MockFillFlyoutRoot.Height = Math.Max(380, rootSize.Height * 0.85);
    }

    private void FillMockEvent_Click(object sender, RoutedEventArgs e)
    {
        MockFillFlyout.Hide();
    }

    private void MockFill_EventLoadingRequested(object sender, EventArgs e)
    {
        // Without a viewmodel or fill command the request is ignored and the flyout stays open.
        if (Viewmodel?.FillMockEventCommand == null)
        {
            return;
        }

        TaskUtilities.FireAndForgetSafeAsync(Viewmodel.FillMockEventCommand.ExecuteAsync(),
            Viewmodel.CommandErrorLogger);
        MockFillFlyout.Hide();
    }

    private void DataConnectorStatus_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        // Hovering starts a refresh, so the connection info may already be current by the time the
        // flyout is tapped open.
        RefreshDataConnectorInfo();
    }

    private void DataConnectorFlyout_Opening(object sender, object e)
    {
        RefreshDataConnectorInfo();
    }

    private void DataConnectorStatus_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // The cast assumes this handler is attached only to framework elements that carry an
        // attached flyout.
        FlyoutBase.ShowAttachedFlyout((FrameworkElement)sender);
    }

    private void CopyLanAddress_Click(object sender, RoutedEventArgs e)
    {
        // The clicked row's DataContext is its LanAddress item; clicks with any other context do
        // nothing.
        if ((sender as FrameworkElement)?.DataContext is LanAddress address)
            address.CopyUrlToClipboard();
    }

    private void RefreshDataConnectorInfo()
    {
        if (Viewmodel?.DataConnectorViewmodel == null)
        {
            return;
        }

        TaskUtilities.FireAndForgetSafeAsync(Viewmodel.DataConnectorViewmodel.RefreshConnectionInfoAsync(),
            Viewmodel.CommandErrorLogger);
    }

    private void AboutFlyout_Opened(object sender, object e)
    {
        // Each opening starts with an empty buffer and hides the message left by a previous code
        // word.
        _aboutKeyBuffer.Clear();
        DebugModeText.Visibility = Visibility.Collapsed;

        // The logo loads only once; if the file is missing, Source stays null and the load is
        // tried again on the next opening.
        if (AboutLogo.Source == null)
        {
            string logoPath = System.IO.Path.Combine(App.AppPath, "Bridgemate_logo_black.png");
            if (System.IO.File.Exists(logoPath))
            {
                AboutLogo.Source = new BitmapImage(new Uri(logoPath));
            }
        }

        // Focus must be on the root so that its KeyDown handler receives typed letters.
        AboutFlyoutRoot.Focus(FocusState.Programmatic);
    }

    private void AboutFlyout_Closed(object sender, object e)
    {
        _aboutKeyBuffer.Clear();
    }

    private void AboutFlyoutRoot_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Without a viewmodel, keys are neither buffered nor acted on.
        if (Viewmodel == null)
        {
            return;
        }

        // Only letter keys count; other keys are ignored without clearing the buffer.
        if (e.Key is < VirtualKey.A or > VirtualKey.Z)
        {
            return;
        }

        // VirtualKey values for A to Z match the uppercase character codes, so the cast yields 'A'
        // to 'Z'.
        _aboutKeyBuffer.Append((char)e.Key);
        if (_aboutKeyBuffer.Length > DebugOffCodeWord.Length)
        {
            // Keeps only the last 8 letters: typing XDEBUGOFF leaves DEBUGOFF.
            _aboutKeyBuffer.Remove(0, _aboutKeyBuffer.Length - DebugOffCodeWord.Length);
        }

        string current = _aboutKeyBuffer.ToString();
        // Typing D, E, B, U, G, O, N leaves a buffer ending in DEBUGON, which takes the second
        // branch and shows the debug tools.
        if (current.EndsWith(DebugOffCodeWord, StringComparison.Ordinal))
        {
            SetDebugToolsFromCodeWord(false);
        }
        else if (current.EndsWith(DebugOnCodeWord, StringComparison.Ordinal))
        {
            SetDebugToolsFromCodeWord(true);
        }
    }

    private void SetDebugToolsFromCodeWord(bool show)
    {
        // Clearing stops the letters of a matched word from combining with later keys into another
        // match.
        _aboutKeyBuffer.Clear();
        Viewmodel.SetDebugTools(show);
        DebugModeText.Text = show ? "Debug mode ON" : "Debug mode OFF";
        DebugModeText.Visibility = Visibility.Visible;
    }
}
