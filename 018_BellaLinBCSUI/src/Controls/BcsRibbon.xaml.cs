/*
 * Code-behind for the ribbon user control. It registers the view model, selected tab index and
 * legacy-ribbon flag as dependency properties, and selects a tab by checking the matching toggle
 * element. It moves keyboard focus into flyouts when they open so their key handlers can run, and
 * re-evaluates the scroll buttons when the body scroller's size or view changes. Click and flyout
 * handlers pass work to the workspace under Viewmodel.MainViewmodel, so that chain must be set
 * before they run.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Security.Cryptography;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Core;
// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class BcsRibbon : UserControl
    {
        #region Private data
        private bool isActiveTabEvent;
        private bool isActiveTabDebug;
        private bool isFadeOut;
        private bool isFlashOn;

        private bool isActiveTabBm3;
        private bool isActiveTabBm2;
        private bool isActiveTabApp;
        private bool isActiveTabAdvanced;

        /// <summary>
        /// X holds ExtentWidth minus ViewportWidth and Y holds ScrollableWidth, both recomputed on
        /// each size change; for example, an extent of 1200 and a viewport of 800 give an X of 400.
        /// </summary>
        private Windows.Foundation.Point scrollProperties;
        #endregion Private data

        #region auto properties
        /// <summary>
        /// The handlers read this auto property, which is a plain property separate from the value
        /// stored under ViewmodelProperty.
        /// </summary>
        public BellaLin.BCS.UI.Viewmodels.Viewmodel Viewmodel { get; set; }


        #endregion auto properties

        #region bindable properties
        /// <summary>
        /// Registered with a null default, so a fresh control starts with no view model in the
        /// property store.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register(
                "Viewmodel",
                typeof(BellaLin.BCS.UI.Viewmodels.Viewmodel),
                typeof(BcsRibbon),
                new PropertyMetadata(null));

        /// <summary>
        /// 0 = Event, 1 = Advanced, 2 = Bridgemates3, 3 = Bridgemates2, 4 = Applications, 5 = Debug
        /// </summary>
        public static readonly DependencyProperty SelectedTabIndexProperty =
            DependencyProperty.Register(
                "SelectedTabIndex",
                typeof(int),
                typeof(BcsRibbon),
                new PropertyMetadata(0));

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty ShowLegacyRibbonProperty =
            DependencyProperty.Register(
                "ShowLegacyRibbon",
                typeof(bool),
                typeof(BcsRibbon),
                new PropertyMetadata(false));
        #endregion bindable properties

        #region Construction and initialization
        public event System.EventHandler<EvaluateScoresRequestedEventArgs> EvaluateScoresRequested;
        #endregion Construction and initialization

        #region Event handling
        private void AboutFlyout_Opened(object sender, object e)
        {
            // Workaround: In PreviewKeyboardEventArgs.IsDown, VK_MENU is never included as valid down key.
            // So the AboutFlyout-root never receives any key-down events - unless explicitly set focus.
            _ = this.AboutFlyoutRoot.Focus(FocusState.Programmatic);
        }

        /// <summary>
        /// Returns focus to the ribbon so keyboard focus does not stay inside the closed flyout.
        /// </summary>
        private void AboutFlyout_Closed(object sender, object e)
        {
            _ = this.Focus(FocusState.Programmatic);
        }

        /// <summary>
        /// Makes DebugModeText visible when Control or Shift is pressed while the other key is
        /// already held down.
        /// </summary>
        private void AboutFlyoutRoot_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Maps only the pressed key to a modifier; any other key yields None and the handler
            // does nothing.
            VirtualKeyModifiers scanModifiers = e.OriginalKey == VirtualKey.Control
                ? VirtualKeyModifiers.Control
                : (e.OriginalKey == VirtualKey.Shift
                    ? VirtualKeyModifiers.Shift
                    : VirtualKeyModifiers.None);
            if (scanModifiers != VirtualKeyModifiers.None)
            {
                // The event reports only the single key just pressed, so the live state of both
                // keys is queried. For example, pressing Shift while Control is held gives Down
                // for both.
                var controlKeyState = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control);
                var shiftKeyState = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);

                // HasFlag checks only the Down bit, because the state can also carry other flags
                // such as Locked.
                bool isControlKeyDown = controlKeyState.HasFlag(CoreVirtualKeyStates.Down);
                bool isShiftKeyDown = shiftKeyState.HasFlag(CoreVirtualKeyStates.Down);
                if (isControlKeyDown && isShiftKeyDown)
                {
                    // Nothing in this control collapses the text again once it has been shown.
                    this.DebugModeText.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion Event handling

        #region Methode

        /// <summary>
        /// Follows the selection chain down to the selected device and event, casts the device to
        /// BridgemateDeviceModel and its VmParent to BridgematesControl, then asks that control to
        /// close the event by EventID. It returns true when any link is null or either cast fails.
        /// </summary>
        private async Task<bool> CloseWorkEventAsync()
        {
            bool canProceed = true;
            if (this.Viewmodel != null && null != this.Viewmodel.MainViewmodel && null != this.Viewmodel.MainViewmodel.Workspace
                    && null != this.Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl
                    && null != this.Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl.ActiveEventsGridSelectionState
                    && null != this.Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl.ActiveEventsGridSelectionState.SelectedBridgemateDevice
                    && null != this.Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl.ActiveEventsGridSelectionState.SelectedBridgemateEvent)
            {
                var bridgeMateModel = Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl.ActiveEventsGridSelectionState.SelectedBridgemateDevice as BellaLin.BCS.UI.BridgemateDeviceModel;
                var bridgemateEvent = Viewmodel.MainViewmodel.Workspace.ActiveBridgematesControl.ActiveEventsGridSelectionState.SelectedBridgemateEvent;
                if (null != bridgeMateModel && null != bridgemateEvent)
                {
                    var bmControl = bridgeMateModel.VmParent as BellaLin.BCS.UI.Controls.BridgematesControl;
                    if (null != bmControl)
                    {
                        // Because canProceed starts as true, the AND assignment leaves exactly the
                        // result of CloseEventAsync.
                        canProceed &= await bmControl.CloseEventAsync(bridgemateEvent.EventID);
                    }
                }
            }
            return canProceed;
        }

        /// <summary>
        /// Hides both mock flyouts through SetVisibility.
        /// </summary>
        private void CloseFlyouts()
        {
            this.SetVisibility(this.MockSourceFlyout, false);
            this.SetVisibility(this.MockFillFlyout, false);
        }

        /// <summary>
        /// Flyouts can only be hidden here, so passing true for a Flyout does nothing. UIElements
        /// switch between Visible and Collapsed, and any other object is ignored.
        /// </summary>
        private void SetVisibility(object panel, bool isShown)
        {
            switch (panel)
            {
                // Flyout does not derive from UIElement, so it needs its own case that calls Hide
                // instead of setting Visibility.
                case Flyout flyout:
                    if (!isShown)
                    {
                        flyout.Hide();
                    }

                    break;

                case UIElement uiElement:
                    uiElement.Visibility = isShown ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// 0 = Event, 1 = Advanced, 2 = Bridgemates3, 3 = Bridgemates2, 4 = Applications, 5 = Debug
        /// </summary>
        public void SelectTabs(int tabIndex)
        {
            // Only sets the chosen tab's IsChecked to true and never clears the others. Any index
            // outside 0 to 5 matches no case and changes nothing.
            switch (tabIndex)
            {
                case 0:
                    {
                        this.TabEvent.IsChecked = true;
                        break;
                    }

                case 1:
                    {
                        this.TabAdvanced.IsChecked = true;
                        break;
                    }

                case 2:
                    {
                        this.TabBm3.IsChecked = true;
                        break;
                    }

                case 3:
                    {
                        this.TabBm2.IsChecked = true;
                        break;
                    }

                case 4:
                    {
                        this.TabApp.IsChecked = true;
                        break;
                    }

                case 5:
                    {
                        this.TabDebug.IsChecked = true;
                        break;
                    }
            }
        }


        #endregion Methode

        #region event handling

        /// <summary>
        /// Scrolling changes which end is reachable, so the scroll buttons are re-evaluated on
        /// every view change.
        /// </summary>
        private void BodyScroller_ViewChanged(object sender, Microsoft.UI.Xaml.Controls.ScrollViewerViewChangedEventArgs e)
        {
            this.AngleScrollButtonsElements();
        }

        /// <summary>
        /// Records the scroll extent and then resets both scroll buttons before recalculating them.
        /// </summary>
        private void BodyScroller_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.scrollProperties =
                new Windows.Foundation.Point(
                    this.BodyScroller.ExtentWidth - this.BodyScroller.ViewportWidth,
                    BodyScroller.ScrollableWidth);
            // Both buttons start collapsed so that AngleScrollButtonsElements decides their
            // visibility from a known hidden state.
            this.ScrollLeftButton.Visibility = Visibility.Collapsed;
            this.ScrollRightButton.Visibility = Visibility.Collapsed;
            this.AngleScrollButtonsElements();
        }

        private void DataConnectorStatus_Tapped(object sender, TappedRoutedEventArgs e)
        {

            // Update IsAvailable after statistics flyout closed.
            uint connectorClientsCount = this.Viewmodel.MainViewmodel.Workspace.DataConnectorSettings.ConnectorClientsCount;
            // Enables deleting pairing records only when at least one connector client exists; a
            // count of zero disables the command.
            this.DataConnectorDeletePairingRecordsButton.IsCommandAvailable = connectorClientsCount > 0;
        }

        private void DataConnectorStatus_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
        }


        /// <summary>
        /// Picks the first mock-fill view model whose selected tab title equals the active
        /// Bridgemate tab title. If none matches, nothing happens and the button stays active.
        /// </summary>
        private void FillMockEvent_Click(object sender, RoutedEventArgs e)
        {
            var viewmodel = this.Viewmodel.MainViewmodel.Workspace.BridgematesControlCatalog
                .MockFillViewmodels.FirstOrDefault(vm => 
            vm.SelectedTabItem.Title == this.Viewmodel.ActiveBridgemateTabTitle);
            if(viewmodel != null)
            {
                // The fill task is started without awaiting it, so the button is deactivated right
                // away, before filling finishes.
                _ = viewmodel.OnFillMockEventAsync();
                this.MockFillButton.IsActive = false;
            }

        }

        /// <summary>
        /// Once loading has been requested, the toggle button is deactivated and its flyout closed
        /// so the two stay in step.
        /// </summary>
        private void MockSource_EventLoadingRequested(object? sender, EventArgs e)
        {
            this.MockSourceButton.IsActive = false;
            this.MockSourceFlyout.Hide();
        }

        private void MockFill_EventLoadingRequested(object? sender, EventArgs e)
        {
            this.MockFillButton.IsActive = false;
            this.MockFillFlyout.Hide();
        }

        /// <summary>
        /// As with the About flyout, the root is focused explicitly so that it receives key events.
        /// </summary>
        private void MockSourceFlyout_Opened(object? sender, object e)
        {
            this.MockSourceFlyoutRoot.Focus(FocusState.Programmatic);
        }

        private void MockFillFlyout_Opened(object sender, object e)
        {
            this.MockFillFlyoutRoot.Focus(FocusState.Programmatic);
        }

        private void OpenEventFlyout_Opened(object? sender, object e)
        {
            this.OpenEventFlyoutRoot.Focus(FocusState.Programmatic);
        }

        /// <summary>
        /// Closes the open-event flyout as soon as a recent event asks to be loaded.
        /// </summary>
        private void RecentEvents_EventLoadingRequested(object? sender, EventArgs e)
        {
            this.OpenEventFlyout.Hide();
        }

        /// <summary>
        /// Runs only when a selection with a non-empty filename exists. The event is queried from
        /// the file with a limit of one result, and the flyout closes only if that query succeeds
        /// and the load notification returns Success; otherwise it stays open.
        /// </summary>
        private async void OpenSelectedEvent_Click(object sender, RoutedEventArgs e)
        {
            BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel eventSelectionViewmodel =
                this.Viewmodel.MainViewmodel.Workspace.EventSelectionViewmodel;
            if (null != eventSelectionViewmodel && null != eventSelectionViewmodel.SelectedData
                && !string.IsNullOrEmpty(eventSelectionViewmodel.SelectedData.Filename))
            {
                if (await this.Viewmodel.MainViewmodel.Workspace.QueryEventsFromFileAsync(
                    eventSelectionViewmodel.SelectedData.Filename,
                    maxResults: 1))
                {
                    if (await this.Viewmodel.MainViewmodel.Workspace.NotifyEventLoadedAsync(
                            eventSelectionViewmodel.SelectedData.Filename)
                           == BellaLin.BCS.UI.Controls.BridgematesControl.ErrorCode.Success)
                    {
                        this.OpenEventFlyout.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Switches the workspace into Wi-Fi management mode and then replaces the whole ribbon's
        /// DataContext with the device models. Any binding here that uses DataContext then resolves
        /// against that collection.
        /// </summary>
        private void WifiMgmt_Checked(object sender, RoutedEventArgs e)
        {
            this.Viewmodel.MainViewmodel.Workspace.WifiMgmtEnteredMode();
            this.DataContext = this.Viewmodel.MainViewmodel.Workspace.WifiMgmtDevicesModels;
        }

        private void UseMockSource_Click(object sender, RoutedEventArgs e)
        {
            // Only sets the workspace flag; nothing is loaded here.
            this.Viewmodel.MainViewmodel.Workspace.IsMockFile = true;
        }

        #endregion event handling
    }
}
