/*
 * Shows and drives ribbon key tips: small popups over tabs, groups, buttons, menus and backstage
 * items that the user fires by typing their access text after pressing Alt or F10. Setting the
 * attached EnableKeyTip property to true on an SfRibbon creates a service that hooks key, pointer,
 * size and focus events on the ribbon, on its window content and on its backstage view, and key-up
 * events then flow into HandleKey. Tips are kept in layers: each drill-down into a tab, group,
 * flyout or backstage calls StartNewLayer, which pushes the current list onto a stack and starts
 * an empty one, and LayoutKeyTips then reopens one popup per tip of the new list. Escape pops back
 * one layer, while a fired leaf command, a pointer press, wheel scrolling, a resize or focus
 * leaving the ribbon ends the whole session through ClearSession. Many layers are filled only once
 * a flyout, popup or element raises Opened or Loaded, through one-shot handlers that unsubscribe
 * themselves.
 */
namespace Syncfusion.UI.Xaml.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.UI.Dispatching;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Automation.Peers;
    using Microsoft.UI.Xaml.Automation.Provider;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Input;
    using Syncfusion.UI.Xaml.Core;
    using WinUIInput = Microsoft.UI.Input;
    using Windows.Foundation;
    using Windows.UI.Core;

    /// <summary>
    /// Provides support for activating commands using Keyboard commands defined by KeyTips. 
    /// Including key tip (shortcut keys) for each element of the Ribbon.
    /// </summary>
    public class KeyTipService : DependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="EnableKeyTipProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableKeyTipProperty =
            DependencyProperty.RegisterAttached("EnableKeyTip", typeof(bool), typeof(KeyTipService),
                new PropertyMetadata(false, OnEnableKeyTipPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="AccessTextProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AccessTextProperty =
            DependencyProperty.RegisterAttached("AccessText", typeof(string), typeof(KeyTipService),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="LauncherButtonAccessTextProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonAccessTextProperty =
            DependencyProperty.RegisterAttached("LauncherButtonAccessText", typeof(string), typeof(SfRibbon),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Upper bound on access text length, enforced by SetAccessText, which throws for any
        /// longer value.
        /// </summary>
        const int keyTipMaxLength = 3;
        /// <summary>
        /// Holds the service created by the latest enabling of EnableKeyTip, so that setting the
        /// property back to false can detach that instance's handlers. DetachHandlers sets it to
        /// null and RibbonUnLoaded puts it back afterwards.
        /// </summary>
        static KeyTipService keyTipServiceReference;
        /// <summary>
        /// The ribbon is held through a WeakReference, so this service on its own does not keep the
        /// ribbon reachable; the Ribbon property returns null once the target has been collected.
        /// </summary>
        readonly WeakReference ribbonRef;
        /// <summary>
        /// Tips of the current layer. ClearSession sets this to null, and AddKeyTip then adds
        /// nothing until StartNewLayer creates a fresh list.
        /// </summary>
        List<KeyTipControl> keyTips;
        /// <summary>
        /// Popups that currently show a tip. The pointer, key and focus handlers test its count to
        /// tell whether a session is visible, so it must be emptied whenever the popups close.
        /// </summary>
        List<Popup> openKeyTipPopups;
        /// <summary>
        /// Earlier layers with the newest on top. Escape restores one through BackToLayer, and
        /// ClearSession empties it.
        /// </summary>
        readonly Stack<List<KeyTipControl>> keyTipsStack = new Stack<List<KeyTipControl>>();
        /// <summary>
        /// Lower-case characters typed so far toward a multi-character access text. It is reset
        /// when tips are closed or laid out again and after a tip fires.
        /// </summary>
        string pressedKeys = string.Empty;
        /// <summary>
        /// Last tip whose action ran. RibbonLostFocus checks whether that tip's button still has an
        /// open flyout before deciding to end the session.
        /// </summary>
        KeyTipControl currentActivatedKeyTip;
        /// <summary>
        /// Set when Escape goes down or when a flyout item sees Escape. Flyout, popup and menu
        /// close handlers read it to step back one layer instead of ending the session, and
        /// ClearSession resets it.
        /// </summary>
        bool isEscKeyPressed;
        /// <summary>
        /// Set when Escape is pressed while the backstage is open. The focus-loss handlers consume
        /// it once, so the focus change caused by closing the backstage does not end the session.
        /// </summary>
        bool isBackstageEscKeyPressed;
        /// <summary>
        /// Three vertical rows computed by CalculateRibbonItemLineInfo. CreateKeyTip copies the
        /// current value into each new tip, so the value must be computed before tips are created.
        /// </summary>
        KeyTipsLineInfo lineInfo;
        /// <summary>
        /// Set by any unhandled pointer press in the window content. While no tips show,
        /// RibbonLostFocus uses it once to move focus back to the ribbon and then clears it.
        /// </summary>
        bool isAppPointerPressed;

        /// <summary>
        /// Null once the ribbon has been collected.
        /// </summary>
        SfRibbon Ribbon => this.ribbonRef.Target as SfRibbon;

        /// <summary>
        /// Element holding keyboard focus in the ribbon's XamlRoot, or null when the focused object
        /// is not a FrameworkElement.
        /// </summary>
        internal FrameworkElement CurrentFocusedElement => FocusManager.GetFocusedElement(this.Ribbon?.XamlRoot) as FrameworkElement;

        /// <summary>
        /// Subscribes only to the ribbon's own lifetime, size, focus and pointer events here; the
        /// window-level key and pointer handlers and the backstage handlers are attached in
        /// RibbonLoaded, when XamlRoot content is available.
        /// </summary>
        internal KeyTipService(SfRibbon ribbon)
        {
            this.ribbonRef = new WeakReference(ribbon);

            // Starts with an empty layer, so AddKeyTip has a list to fill before the first session
            // begins.
            this.keyTips = new List<KeyTipControl>();
            if (this.Ribbon != null)
            {
                this.Ribbon.Loaded += RibbonLoaded;
                this.Ribbon.Unloaded += RibbonUnLoaded;
                this.Ribbon.SizeChanged += RibbonSizeChanged;
                this.Ribbon.LostFocus += RibbonLostFocus;
                // Passing true also receives pointer presses that a child control has already
                // handled, so a press anywhere on the ribbon ends a visible session.
                this.Ribbon.AddHandler(
                    UIElement.PointerPressedEvent,
                    new PointerEventHandler(ClearSessionPointerHandlerRouted),
                    true);
            }
        }

        /// <summary>
        /// Returns true if key tip service has been enabled.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <returns>Returns true if key tip service has been enabled.</returns>
        public static bool GetEnableKeyTip(DependencyObject obj)
        {
            return (bool)obj?.GetValue(EnableKeyTipProperty);
        }

        /// <summary>
        /// Sets EnableKeyTip service.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <param name="value">true to  enable key tip.</param>
        public static void SetEnableKeyTip(DependencyObject obj, bool value)
        {
            obj?.SetValue(EnableKeyTipProperty, value);
        }

        /// <summary>
        /// Gets AccessText for the backstage Item.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <returns>Returns the AccessText value. It is <see cref="System.String"/> value.</returns>
        public static string GetAccessText(DependencyObject obj)
        {
            return (string)obj?.GetValue(AccessTextProperty);
        }

        /// <summary>
        /// sets AccessText for the backstage Item.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <param name="value">Determines the AccessText value.</param>
        public static void SetAccessText(DependencyObject obj, string value)
        {
            // A null value makes the lifted comparison false, so null is rejected like any value
            // longer than three characters; for example "FAB" is stored while "FABC" throws.
            if (value?.Length <= keyTipMaxLength)
            {
                obj?.SetValue(AccessTextProperty, value);
            }
            else
            {
                throw new Exception("A maximum of 3 keytip characters can be used in the " + obj + " element.");
            }
        }

        /// <summary>
        /// Gets LauncherButtonAccessText for the ribbon group item.
        /// Used for enabling keytips on LauncherButton in RibbonGroup.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <returns>Returns the AccessText value. It is <see cref="System.String"/> value.</returns>
        public static string GetLauncherButtonAccessText(DependencyObject obj)
        {
            return (string)obj?.GetValue(LauncherButtonAccessTextProperty);
        }

        /// <summary>
        /// Sets LauncherButtonAccessText for the ribbon group item.
        /// Used for enabling keytips on LauncherButton in RibbonGroup.
        /// </summary>
        /// <param name="obj">Represent the Dependency object.</param>
        /// <param name="value">Determines the LauncherButtonAccessText value.</param>
        public static void SetLauncherButtonAccessText(DependencyObject obj, string value)
        {
            obj?.SetValue(LauncherButtonAccessTextProperty, value);
        }

        /// <summary>
        /// Enabling creates a service only for an SfRibbon target. Disabling, or enabling on any
        /// other object, detaches whatever service the static field currently holds.
        /// </summary>
        static void OnEnableKeyTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            if ((bool)e.NewValue && ribbon != null)
            {
                // The new service wires itself to the ribbon in its constructor; the static field
                // now points to it.
                keyTipServiceReference = new KeyTipService(ribbon);
            }
            else
            {
                keyTipServiceReference?.DetachHandlers();
            }
        }

        /// <summary>
        /// Escape is recorded at key down, while the real handling happens at key up in HandleKey,
        /// so flyout and popup close handlers that run between the two can see that Escape caused
        /// the close.
        /// </summary>
        void RibbonWithBackstageKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                // Cleared again by ClearSession or by the menu Closing handlers once they have
                // stepped back.
                this.isEscKeyPressed = true;
                if (this.Ribbon.IsBackstageOpen)
                {
                    this.isBackstageEscKeyPressed = true;
                }
            }
        }

        /// <summary>
        /// Key-up handler on the whole window content. Keys pressed while Ctrl, or the Windows key
        /// checked by IsWinKeyPressed, is down are skipped, so shortcut chords never reach key tip
        /// matching.
        /// </summary>
        void RibbonWithBackstageKeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (this.Ribbon != null && !IsCtrlKeyPressed() && !IsWinKeyPressed())
            {
                e.Handled = HandleKey(e);
            }
        }

        /// <summary>
        /// Tab inside the backstage closes the tip popups so ordinary focus navigation takes over.
        /// Other keys are matched only while the backstage is open and no Ctrl or Windows key is
        /// held.
        /// </summary>
        void BackstageViewKeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Tab)
            {
                CloseKeyTips();
            }
            else if (this.Ribbon != null && this.Ribbon.IsBackstageOpen && !IsCtrlKeyPressed() && !IsWinKeyPressed())
            {
                e.Handled = HandleKey(e);
            }
        }

        /// <summary>
        /// Dispatches one released key: Escape steps back or ends the session, Alt and F10 toggle
        /// it, arrow and Tab keys hide the popups, and any other key is matched against access
        /// texts only when the current layer has tips. The returned flag marks the event handled.
        /// </summary>
        bool HandleKey(KeyRoutedEventArgs args)
        {
            var key = args.Key;
            var handled = false;
            // A null list after ClearSession counts as no tips.
            var hasTips = this.keyTips?.Count > 0;

            if (key == Windows.System.VirtualKey.Escape)
            {
                this.isEscKeyPressed = true;
                handled = HandleEscape(hasTips);
            }
            else if (key == Windows.System.VirtualKey.Menu || key == Windows.System.VirtualKey.F10)
            {
                handled = ActivateKeyTips(hasTips);
            }
            else if (hasTips)
            {
                if (key == Windows.System.VirtualKey.Tab ||
                    key == Windows.System.VirtualKey.Left ||
                    key == Windows.System.VirtualKey.Right ||
                    key == Windows.System.VirtualKey.Up ||
                    key == Windows.System.VirtualKey.Down)
                {
                    // Only the popups close; the keyTips list stays, so hasTips remains true and
                    // the next Alt or F10 ends the session instead of starting a new one.
                    CloseKeyTips();
                }
                else
                {
                    handled = InvokeKeyTipAction(key);
                }
            }

            return handled;
        }

        /// <summary>
        /// Escape precedence: an open backstage is closed first, then a stacked layer is restored,
        /// and only with no history left is the session cleared. Example: tab tips, then a tab
        /// fires and pushes them; Escape pops back to tab tips, and a second Escape finds the stack
        /// empty and clears.
        /// </summary>
        bool HandleEscape(bool hasTips)
        {
            var handled = false;

            if (this.Ribbon.IsBackstageOpen)
            {
                this.Ribbon.IsBackstageOpen = false;
                ClearSession();
                // Tips existed only while a session was running, so Escape out of the backstage
                // reopens the tab level instead of leaving no tips.
                if (hasTips)
                {
                    RibbonTabKeyTip();
                }

                handled = true;
            }
            else if (keyTipsStack != null && keyTipsStack.Any())
            {
                BackToLayer();
                handled = true;
            }
            else if (keyTips != null)
            {
                ClearSession();
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Toggle for Alt and F10. With tips showing it ends the session, with a minimized ribbon
        /// whose tab popup is open it just closes that popup, and otherwise it starts the tab
        /// level. It always reports the key as handled.
        /// </summary>
        bool ActivateKeyTips(bool hasTips)
        {
            if (hasTips)
            {
                ClearSession();
            }
            else if (this.Ribbon.IsMinimized && this.Ribbon.tabContentPopup != null && this.Ribbon.tabContentPopup.IsOpen)
            {
                this.Ribbon.tabContentPopup.IsOpen = false;
            }
            else
            {
                RibbonTabKeyTip();
            }

            return true;
        }

        /// <summary>
        /// Hooks the window content so keys and presses anywhere in the window reach the service,
        /// and hooks the backstage view, which receives keys while it is open.
        /// </summary>
        void RibbonLoaded(object sender, RoutedEventArgs e)
        {
            if ((this.Ribbon.XamlRoot?.Content as FrameworkElement) is FrameworkElement uiElement)
            {
                uiElement.SizeChanged += RibbonSizeChanged;
                uiElement.KeyUp += RibbonWithBackstageKeyUp;
                uiElement.KeyDown += RibbonWithBackstageKeyDown;
                // Passing false counts only presses no other control has handled; the flag it sets
                // is read by RibbonLostFocus.
                uiElement.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(AppPointerHandlerRouted), false);
                // Wheel scrolling anywhere in the window ends a visible session, even when a
                // scrolling control has already handled the event.
                uiElement.AddHandler(
                    UIElement.PointerWheelChangedEvent,
                    new PointerEventHandler(ClearSessionPointerHandlerRouted),
                    true);
            }

            if (this.Ribbon.Backstage != null)
            {
                // Focus leaving the backstage ends the session unless Escape closed the backstage.
                this.Ribbon.Backstage.LostFocus += RibbonBackstageLostFocus;
                if (this.Ribbon.Backstage.Content is BackstageView backstageView)
                {
                    backstageView.KeyUp += BackstageViewKeyUp;
                    backstageView.KeyDown += RibbonWithBackstageKeyDown;
                    backstageView.AddHandler(
                        UIElement.PointerWheelChangedEvent,
                        new PointerEventHandler(ClearSessionPointerHandlerRouted),
                        true);
                }
            }
        }

        // Handling attached keytips for ribbon tab items.
        internal void RibbonTabKeyTip()
        {
            // Starts the top layer. Any tips already showing are pushed, so reaching this from a
            // deeper layer keeps the way back.
            StartNewLayer();
            // Line info must exist before CreateKeyTip runs, because each tip copies it.
            CalculateRibbonItemLineInfo();

            // If backstage is opened, then process its keytips.
            if (this.Ribbon.IsBackstageOpen)
            {
                if (this.Ribbon.Backstage?.Content != null)
                {
                    // Backstage items are laid out only when the view is already loaded; otherwise
                    // this layer stays empty.
                    if (this.Ribbon.Backstage.Content is BackstageView backstageView && backstageView.IsLoaded)
                    {
                        this.Ribbon.Backstage.Focus(FocusState.Programmatic);
                        BackstageItemsKeyTip(backstageView);
                    }
                }
            }
            else
            {
                // Focus goes to the selected tab, a ribbon descendant, which RibbonLostFocus does
                // not treat as leaving the ribbon.
                this.Ribbon.SelectedTab.Focus(FocusState.Programmatic);
                // A File menu tip exists only with a file menu button, a backstage and a non-empty
                // access text on that backstage.
                if (this.Ribbon.fileMenuButton != null && this.Ribbon.Backstage != null &&
                    !string.IsNullOrEmpty(GetAccessText(this.Ribbon.Backstage)))
                {
                    // Opens the backstage in a new layer. When its view has not loaded yet, the
                    // backstage item tips and the extra pointer and Enter or Space handlers on the
                    // view and its back button are attached from a one-shot Loaded handler.
                    Action backstageAction = () =>
                    {
                        StartNewLayer();
                        this.Ribbon.IsBackstageOpen = true;

                        // To set keytip for backstage item after it loaded.
                        if (this.Ribbon.Backstage?.Content != null)
                        {
                            var backstageContent = this.Ribbon.Backstage.Content;
                            if (backstageContent is BackstageView backstageView)
                            {
                                if (!backstageView.IsLoaded)
                                {
                                    RoutedEventHandler loadedEventHandler = null;
                                    loadedEventHandler = (s, e) =>
                                    {
                                        BackstageItemsKeyTip(backstageView);
                                        backstageView.AddHandler(
                                            UIElement.PointerPressedEvent,
                                            new PointerEventHandler(ClearSessionPointerHandlerRouted),
                                            true);
                                        backstageView.backButton.AddHandler(
                                            UIElement.PointerPressedEvent,
                                            new PointerEventHandler(ClearSessionPointerHandlerRouted),
                                            true);
                                        // Enter or Space on the back button ends the session
                                        // through ClearSessionKeyHandlerRouted.
                                        backstageView.backButton.AddHandler(
                                        UIElement.KeyUpEvent,
                                        new KeyEventHandler(ClearSessionKeyHandlerRouted),
                                        true);
                                        backstageView.Loaded -= loadedEventHandler;
                                    };
                                    backstageView.Loaded += loadedEventHandler;
                                    // Returning here avoids laying out tips for items not yet in
                                    // the tree; the Loaded handler above does that later.
                                    return;
                                }

                                BackstageItemsKeyTip(backstageView);
                            }
                        }
                    };

                    var backstageKeyTip = CreateKeyTip(
                        this.Ribbon.fileMenuButton,
                        backstageAction,
                        RibbonItemType.BackstageMenu,
                        GetAccessText(this.Ribbon.Backstage));
                    AddKeyTip(backstageKeyTip);
                }

                if (this.Ribbon.Tabs.Count > 0)
                {
                    foreach (var ribbonTab in this.Ribbon.Tabs)
                    {
                        // Tabs without access text get no tip.
                        var keyTipText = GetAccessText(ribbonTab);
                        if (string.IsNullOrEmpty(keyTipText))
                            continue;
                        // Selecting a tab opens a new layer with its group tips. A minimized
                        // ribbon shows tab content in a popup, so group tips wait for the popup's
                        // Opened event; otherwise they are built at once from the inline group
                        // view.
                        Action action  = () =>
                        {
                            StartNewLayer();
                            this.Ribbon.SelectedTab = ribbonTab;
                            if (this.Ribbon.IsMinimized)
                            {
                                this.Ribbon.ribbonTabHeadersView.SelectedItem = ribbonTab;
                                this.Ribbon.RibbonTabHeadersViewSingleTap(this.Ribbon.ribbonTabHeadersView);
                                // Escape pressed inside the popup must still set isEscKeyPressed,
                                // so the Closed handler below can tell an Escape close from any
                                // other close.
                                this.Ribbon.tabContentPopup.PreviewKeyDown += RibbonWithBackstageKeyDown;
                                EventHandler<object> tabContentPopupOpened = null;
                                tabContentPopupOpened = (s, e) =>
                                {
                                    // Recomputed here because with the popup open the rows span
                                    // the popup's height plus the ribbon's height.
                                    CalculateRibbonItemLineInfo();
                                    RibbonItemsKeyTip(this.Ribbon.ribbonGroupsViewPopup);
                                    this.Ribbon.tabContentPopup.Opened -= tabContentPopupOpened;
                                };
                                this.Ribbon.tabContentPopup.Opened += tabContentPopupOpened;
                                EventHandler<object> tabContentPopupClosed = null;
                                tabContentPopupClosed = (s, e) =>
                                {
                                    // A close not caused by Escape ends the session; after Escape
                                    // the session stays so HandleKey can step back a layer.
                                    if (!this.isEscKeyPressed)
                                    {
                                        ClearSession();
                                    }

                                    this.Ribbon.tabContentPopup.PreviewKeyDown -= RibbonWithBackstageKeyDown;
                                    this.Ribbon.tabContentPopup.Closed -= tabContentPopupClosed;
                                };
                                this.Ribbon.tabContentPopup.Closed += tabContentPopupClosed;
                            }
                            else
                            {
                                this.Ribbon.ribbonTabHeadersView.SelectedItem = ribbonTab;
                                this.Ribbon.RibbonTabHeadersViewSingleTap(this.Ribbon.ribbonTabHeadersView);
                                RibbonItemsKeyTip(this.Ribbon.ribbonGroupView);
                            }
                        };

                        var ribbonTabKeyTip = CreateKeyTip(ribbonTab, action, RibbonItemType.TabItem, keyTipText);
                        AddKeyTip(ribbonTabKeyTip);
                    }
                }

                /* Keytip handling for right pane */
                if (this.Ribbon.RightPane != null)
                {
                    // Each child of a Panel gets its own tip; any other element goes through
                    // CheckChildrenTips, which treats a RibbonGroup specially.
                    if (this.Ribbon.RightPane is Panel panel)
                    {
                        foreach (var child in panel.Children)
                        {
                            this.CheckTip(child, RibbonItemType.RightPane);
                        }
                    }
                    else if (this.Ribbon.RightPane is FrameworkElement element)
                    {
                        this.CheckChildrenTips(element, RibbonItemType.RightPane);
                    }
                }
            }

            // Shows what this layer collected now; tips added later by Loaded or Opened handlers
            // call LayoutKeyTips again.
            this.LayoutKeyTips();
        }

        /// <summary>
        /// Collects group, overflow and item tips for a tab's groups view into the current layer
        /// and displays them.
        /// </summary>
        void RibbonItemsKeyTip(ItemsControl ribbonGroupView)
        {
            this.ProcessChildrenKeyTips(ribbonGroupView);
            this.LayoutKeyTips();
        }

        /// <summary>
        /// Builds one group's tips: its launcher button, its overflow button when the group is in
        /// Simplified mode, then each visible item. Items that are RibbonItemsHost are skipped.
        /// </summary>
        void RibbonGroupKeyTip(RibbonGroup ribbonGroup)
        {
            // Handling keytips for launcher button or ribbon groups.
            if (ribbonGroup?.LauncherButton is Button launcherButton && ribbonGroup.ShowLauncherButton &&
                !string.IsNullOrEmpty(GetLauncherButtonAccessText(ribbonGroup)))
            {
                // The launcher is a leaf command, so it is invoked through automation and the
                // session ends.
                Action action = () =>
                {
                    ExecuteAutomationPeer(ribbonGroup.LauncherButton);
                    this.ClearSession();
                };

                var keyTip = CreateKeyTip(
                    ribbonGroup.LauncherButton,
                    action,
                    RibbonItemType.RibbonGroup,
                    GetLauncherButtonAccessText(ribbonGroup));
                this.AddKeyTip(keyTip);
            }

            // Handling keytips for overflow button.
            if (ribbonGroup?.ActiveLayoutMode == LayoutMode.Simplified &&
                ribbonGroup.overflowButton?.Visibility == Visibility.Visible)
            {
                // Opens the overflow flyout through automation and starts a layer. When the flyout
                // opens, tips for its items are wired to their Loaded events and focus moves to
                // the last item.
                Action action = () =>
                {
                    ExecuteAutomationPeer(ribbonGroup.overflowButton);
                    this.StartNewLayer();
                    EventHandler<object> flyoutOpenedEventHandler = null;
                    flyoutOpenedEventHandler = (sender, e) =>
                    {
                        this.ProcessOverflowButtonKeyTip(ribbonGroup.overflowButton, ribbonGroup.OverflowMenuItems);
                        if (ribbonGroup.OverflowMenuItems.Count > 0)
                        {
                            if (ribbonGroup.OverflowMenuItems.LastOrDefault() is Control menuItem)
                            {
                                menuItem.Focus(FocusState.Programmatic);
                            }
                        }

                        this.LayoutKeyTips();
                        ribbonGroup.overflowButton.Flyout.Opened -= flyoutOpenedEventHandler;
                    };

                    ribbonGroup.overflowButton.Flyout.Opened += flyoutOpenedEventHandler;

                    EventHandler<object> flyoutClosedEventHandler = null;
                    flyoutClosedEventHandler = (sender, e) =>
                    {
                        // Same rule as the tab popup: any close other than Escape ends the
                        // session.
                        if (!this.isEscKeyPressed)
                        {
                            this.ClearSession();
                        }

                        ribbonGroup.overflowButton.Flyout.Closed -= flyoutClosedEventHandler;
                    };
                    ribbonGroup.overflowButton.Flyout.Closed += flyoutClosedEventHandler;
                };

                // This overflow button's access text is the two-digit index assigned in
                // ProcessChildrenKeyTips.
                var keyTip = CreateKeyTip(
                    ribbonGroup.overflowButton,
                    action,
                    RibbonItemType.RibbonGroup,
                    GetAccessText(ribbonGroup.overflowButton));
                this.AddKeyTip(keyTip);
            }

            // The foreach casts each item to UIElement, so items must be UIElement or null; null
            // items are skipped.
            foreach (UIElement child in ribbonGroup.Items)
            {
                if (child != null)
                {
                    if (child.Visibility == Visibility.Visible && !(child is RibbonItemsHost))
                    {
                        // The tip type decides the row and placement the KeyTipControl uses.
                        this.CheckTip(child, GetKeyTipType(child));
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a split, drop-down or ComboBox tip has fired. Only a Button whose flyout
        /// already reports IsOpen gets a flyout layer: MenuFlyout items receive tips as they load,
        /// while Flyout content receives tips at once.
        /// </summary>
        void ShowFlyoutItemKeyTips(UIElement child)
        {
            if (child is Button option)
            {
                var flyout = option.Flyout;
                if (flyout != null && flyout.IsOpen)
                {
                    var menuFlyout = flyout as MenuFlyout;
                    var listFlyout = flyout as Flyout;
                    if (menuFlyout != null || listFlyout != null)
                    {
                        StartNewLayer();
                        if (menuFlyout != null && menuFlyout.Items.Count > 0)
                        {
                            EventHandler<object> menuFlyoutEventHandler = null;
                            // Menu item containers exist only after the flyout opens, so each
                            // item's tip is created from its own Loaded handler, and LayoutKeyTips
                            // runs once per loaded item.
                            menuFlyoutEventHandler = (s, e) =>
                            {
                                foreach (var flyoutItem in menuFlyout.Items)
                                {
                                    RoutedEventHandler eventHandler = null;
                                    eventHandler = (s, e) =>
                                    {
                                        if (flyoutItem.Visibility == Visibility.Visible &&
                                            !string.IsNullOrEmpty(GetAccessText(flyoutItem)))
                                        {
                                            Action action = () =>
                                            {
                                                ExecuteAutomationPeer(flyoutItem);
                                                this.ClearSession();
                                            };

                                            var keyTip = CreateKeyTip(
                                                flyoutItem,
                                                action,
                                                RibbonItemType.MenuItem,
                                                GetAccessText(flyoutItem));
                                            this.AddKeyTip(keyTip);
                                        }

                                        this.LayoutKeyTips();
                                        flyoutItem.Loaded -= eventHandler;
                                    };
                                    flyoutItem.Loaded += eventHandler;
                                    // While a flyout item has focus, its accelerator processing
                                    // feeds keys into tip matching.
                                    flyoutItem.ProcessKeyboardAccelerators += this.FlyoutItemProcessKeyboardAccelerators;

                                }

                                menuFlyout.Opened -= menuFlyoutEventHandler;
                            };

                            menuFlyout.Opened += menuFlyoutEventHandler;
                            Windows.Foundation.TypedEventHandler<FlyoutBase, FlyoutBaseClosingEventArgs> flyoutClosingEventHandler = null;
                            // Escape closing the menu steps back one layer and resets the flag;
                            // any other close ends the session.
                            flyoutClosingEventHandler = (sender, e) =>
                            {
                                if (this.isEscKeyPressed)
                                {
                                    this.HandleEscape(this.keyTips?.Count > 0);
                                    this.isEscKeyPressed = false;
                                }
                                else
                                {
                                    this.ClearSession();
                                }

                                menuFlyout.Closing -= flyoutClosingEventHandler;
                            };
                            menuFlyout.Closing += flyoutClosingEventHandler;
                        }
                        else if (listFlyout != null && listFlyout.Content is FrameworkElement frameworkElement)
                        {
                            // Pushes nothing, because the list created at the start of this method
                            // is still empty and StartNewLayer pushes only non-empty lists.
                            StartNewLayer();
                            // A Panel's children each get a tip; any other content is treated as a
                            // single item.
                            if (frameworkElement is Panel panel && panel.Children.Count > 0)
                            {
                                foreach (var panelChild in panel.Children)
                                {
                                    this.CheckTip(panelChild, RibbonItemType.MenuItem);
                                    panelChild.ProcessKeyboardAccelerators += this.FlyoutItemProcessKeyboardAccelerators;
                                }
                            }
                            else
                            {
                                this.CheckTip(frameworkElement, RibbonItemType.MenuItem);
                                frameworkElement.ProcessKeyboardAccelerators += this.FlyoutItemProcessKeyboardAccelerators;
                            }

                            this.LayoutKeyTips();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only RibbonMenuFlyoutItem entries with a non-empty KeyTip property get a tip, created
        /// when the item loads; the attached AccessText is not read here.
        /// </summary>
        void ProcessOverflowButtonKeyTip(Button overflowButton, IList<object> overflowMenuItems)
        {
            if (overflowButton?.Flyout != null && overflowMenuItems != null && overflowMenuItems.Count > 0)
            {
                foreach (var item in overflowMenuItems)
                {
                    if (item is RibbonMenuFlyoutItem flyoutItem && !string.IsNullOrEmpty(flyoutItem.KeyTip))
                    {
                        flyoutItem.Loaded += ((s, e) =>
                        {
                            Action action = () =>
                            {
                                // When isDropdownButton has a value, the secondary button is
                                // invoked and its sub-items get a new layer; otherwise the item
                                // itself is invoked and the flyout attached to its rootBorder is
                                // shown.
                                if (flyoutItem.isDropdownButton.HasValue)
                                {
                                    ExecuteAutomationPeer(flyoutItem.secondaryButton);
                                    MenuFlyoutItemSubLevelKeyTip(flyoutItem);
                                }
                                else
                                {
                                    ExecuteAutomationPeer(flyoutItem);
                                    FlyoutBase.ShowAttachedFlyout(flyoutItem?.rootBorder);
                                    if (flyoutItem?.isDropdownButton == true)
                                    {
                                        MenuFlyoutItemSubLevelKeyTip(flyoutItem);
                                    }
                                }
                            };

                            // Keys typed while this item has focus reach tip matching.
                            flyoutItem.ProcessKeyboardAccelerators += this.FlyoutItemProcessKeyboardAccelerators;
                            var keyTip = this.CreateKeyTip(flyoutItem, action, RibbonItemType.MenuItem, flyoutItem.KeyTip);
                            this.AddKeyTip(keyTip);
                            this.LayoutKeyTips();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Sub-menu layer for a RibbonMenuFlyoutItem. Tips are created when the MenuFlyout attached
        /// to rootBorder opens, one per sub-item with access text; without such a flyout the new
        /// empty layer simply stays current.
        /// </summary>
        void MenuFlyoutItemSubLevelKeyTip(RibbonMenuFlyoutItem flyoutItem)
        {
            this.StartNewLayer();
            if (FlyoutBase.GetAttachedFlyout(flyoutItem.rootBorder) is MenuFlyout flyout)
            {
                EventHandler<object> flyoutOpenedEventHandler = null;
                flyoutOpenedEventHandler = (sender, e) =>
                {
                    foreach (var item in flyoutItem.Items)
                    {
                        if (!string.IsNullOrEmpty(GetAccessText(item)))
                        {
                            Action action = () =>
                            {
                                ExecuteAutomationPeer(item);
                                this.ClearSession();
                                // Besides ending the session, hides the flyout that hosts
                                // flyoutItem, so the menu does not stay open after a sub-item
                                // runs.
                                flyoutItem.ParentFlyout.Hide();
                            };
                            item.ProcessKeyboardAccelerators += this.FlyoutItemProcessKeyboardAccelerators;

                            var keyTip = this.CreateKeyTip(item, action, RibbonItemType.MenuItem, GetAccessText(item));
                            this.AddKeyTip(keyTip);
                        }
                    }

                    this.LayoutKeyTips();
                    flyout.Opened -= flyoutOpenedEventHandler;
                };
                flyout.Opened += flyoutOpenedEventHandler;
                Windows.Foundation.TypedEventHandler<FlyoutBase, FlyoutBaseClosingEventArgs> flyoutClosingEventHandler = null;
                // Same Escape rule as the other menus: step back a layer on Escape, otherwise end
                // the session.
                flyoutClosingEventHandler = (sender, e) =>
                {
                    if (this.isEscKeyPressed)
                    {
                        this.HandleEscape(this.keyTips?.Count > 0);
                        this.isEscKeyPressed = false;
                    }
                    else
                    {
                        this.ClearSession();
                    }

                    flyout.Closing -= flyoutClosingEventHandler;
                };
                flyout.Closing += flyoutClosingEventHandler;
            }
        }

        // Process keytips for controls available in backstage
        void BackstageItemsKeyTip(BackstageView backstageView)
        {
            // Backstage tips go in a fresh layer above whatever was showing.
            this.StartNewLayer();
            var items = new List<object>();
            items.AddRange(backstageView.Items);
            // Footer items share the layer with the main items; when two items share a text, the
            // first in Items then FooterItems order wins the exact match.
            items.AddRange(backstageView.FooterItems);
            foreach (var item in items)
            {
                if (!(item is BackstageViewItemSeparator))
                {
                    // Items that are not UIElement become null and CheckTip ignores them.
                    this.CheckTip(item as UIElement, RibbonItemType.BackstageItem);
                }
            }

            this.LayoutKeyTips();
        }

        /// <summary>
        /// Builds the tips for a tab's groups view: numbered access texts for overflow buttons in
        /// Simplified mode, the tips of each visible group, and the groups view's own overflow
        /// button.
        /// </summary>
        void ProcessChildrenKeyTips(ItemsControl ribbonGroupView)
        {
            if (ribbonGroupView?.Items.Count > 0)
            {
                /* Assigning names to the overflow buttons of ribbon gropus based on their order. */
                if (this.Ribbon.ActiveLayoutMode == LayoutMode.Simplified)
                {
                    // In Simplified mode every item must be a RibbonGroup, since Cast throws
                    // otherwise. The query is lazy and is evaluated again at each use below.
                    var overflowEnabledRibbonGroups =
                        ribbonGroupView.Items.Cast<RibbonGroup>().ToList().Where(
                            g => g.overflowButton != null && g.overflowButton.Visibility == Visibility.Visible);

                    if (overflowEnabledRibbonGroups.Any())
                    {
                        var ribbonGroups = overflowEnabledRibbonGroups.ToList();
                        // Index-based names: three groups with visible overflow buttons get "00",
                        // "01" and "02", and with eleven groups the last gets "10".
                        for (int index = 0; index < ribbonGroups.Count; index++)
                        {
                            // When more than nine ribbon groups are present, names are assigned like 00,01,02...09,10 and so on.
                            SetAccessText(ribbonGroups[index].overflowButton, index.ToString("D2"));
                        }
                    }

                    // Assigns name for the overflow button of ribbon group view.
                    if (ribbonGroupView is RibbonGroupsView ribbonGroups1 && ribbonGroups1.overflowButton?.Visibility == Visibility.Visible)
                    {
                        // The groups view's own overflow button takes the next number, for example
                        // "03" after three groups, or "00" when no group qualifies.
                        SetAccessText(
                            ribbonGroups1.overflowButton,
                            overflowEnabledRibbonGroups.Count().ToString("D2"));
                    }
                }

                // Hidden items and items that are not UIElement get no tips.
                foreach (var child in ribbonGroupView.Items)
                {
                    if (child is UIElement element && element.Visibility == Visibility.Visible)
                    {
                        this.CheckChildrenTips(element, RibbonItemType.RibbonGroup);
                    }
                }

                // Assigns keytip key for ribbon menu group items present in overflow menu.
                if (this.Ribbon.ActiveLayoutMode == LayoutMode.Simplified &&
                    ribbonGroupView is RibbonGroupsView ribbonGroupsView &&
                    ribbonGroupsView.overflowButton?.Visibility == Visibility.Visible)
                {
                    // Opens the groups view's overflow menu in a new layer. On open, items of each
                    // RibbonOverflowMenuGroup in the active view get tips, unless the pointer is
                    // over the overflow button, and the last item of each group takes focus, so
                    // the last group's last item ends up focused.
                    Action action = () =>
                    {
                        ExecuteAutomationPeer(ribbonGroupsView.overflowButton);
                        this.StartNewLayer();
                        if (ribbonGroupsView.overflowButton.Flyout != null)
                        {
                            EventHandler<object> flyoutOpenedEventHandler = null;
                            flyoutOpenedEventHandler = (sender, e) =>
                            {
                                // A minimized ribbon hosts its groups in the popup view, otherwise
                                // in the inline view.
                                var panel = this.Ribbon.IsMinimized
                                                ? this.Ribbon.ribbonGroupsViewPopup
                                                : this.Ribbon.ribbonGroupView;
                                if (panel != null)
                                {
                                    if (panel.RibbonMenuGroupItems?.Count > 0)
                                    {
                                        foreach (RibbonOverflowMenuGroup item in panel.RibbonMenuGroupItems)
                                        {
                                            // When the pointer is over the overflow button, no
                                            // item tips are created for the opened menu.
                                            if (panel.overflowButton.IsPointerOver == false)
                                            {
                                                this.ProcessOverflowButtonKeyTip(panel.overflowButton, item.Items);
                                                if (item.Items.Count > 0)
                                                {
                                                    if (item.Items.Last() is RibbonMenuFlyoutItem ribbonMenuFlyoutItem)
                                                    {
                                                        ribbonMenuFlyoutItem.Focus(FocusState.Programmatic);
                                                    }
                                                }
                                            }
                                        }

                                        this.LayoutKeyTips();
                                    }
                                }

                                panel.overflowButton.Flyout.Opened -= flyoutOpenedEventHandler;
                            };
                            ribbonGroupsView.overflowButton.Flyout.Opened += flyoutOpenedEventHandler;

                            EventHandler<object> flyoutClosedEventHandler = null;
                            flyoutClosedEventHandler = (sender, e) =>
                            {
                                // Any close other than Escape ends the session.
                                if (!this.isEscKeyPressed)
                                {
                                    this.ClearSession();
                                }

                                ribbonGroupsView.overflowButton.Flyout.Closed -= flyoutClosedEventHandler;
                            };
                            ribbonGroupsView.overflowButton.Flyout.Closed += flyoutClosedEventHandler;
                        }
                    };

                    var keyTip = CreateKeyTip(
                        ribbonGroupsView.overflowButton,
                        action,
                        RibbonItemType.RibbonGroup,
                        GetAccessText(ribbonGroupsView.overflowButton));
                    this.AddKeyTip(keyTip);
                }
            }
        }

        /// <summary>
        /// Routes a RibbonGroup with items to RibbonGroupKeyTip, and anything else, including an
        /// empty group, to CheckTip as a single item.
        /// </summary>
        void CheckChildrenTips(UIElement element, RibbonItemType type)
        {
            if (element != null && element.Visibility == Visibility.Visible)
            {
                var ribbonGroup = element as RibbonGroup;
                if (ribbonGroup != null && ribbonGroup.Items.Count > 0)
                {
                    // A group not yet loaded has no laid-out children, so its tips are built after
                    // its Loaded event, queued onto the dispatcher instead of running inside the
                    // Loaded callback.
                    if (!ribbonGroup.IsLoaded)
                    {
                        DispatcherQueueHandler groupViewDispatchAction = () =>
                        {
                            this.RibbonGroupKeyTip(ribbonGroup);
                            this.LayoutKeyTips();
                        };

                        RoutedEventHandler groupLoadedEventHandler = null;
                        groupLoadedEventHandler = (s, e) =>
                        {
                            if (this.Ribbon.ActiveLayoutMode == LayoutMode.Simplified)
                            {
                                // In Simplified mode the UI thread is blocked for 5 milliseconds
                                // before the work is queued.
                                Task.Delay(5).Wait();
                            }

                            this.DispatcherQueue.TryEnqueue(groupViewDispatchAction);
                            ribbonGroup.Loaded -= groupLoadedEventHandler;
                        };

                        ribbonGroup.Loaded += groupLoadedEventHandler;
                    }
                    else
                    {
                        // A loaded group is processed now; the caller lays out the tips.
                        this.RibbonGroupKeyTip(ribbonGroup);
                    }
                }
                else
                {
                    this.CheckTip(element, type);
                }
            }
        }

        /// <summary>
        /// Creates one tip for a visible element that has access text and gives it an action that
        /// invokes the element and then either opens a deeper layer or ends the session.
        /// </summary>
        void CheckTip(UIElement child, RibbonItemType type)
        {
            if (child != null && child.Visibility == Visibility.Visible)
            {
                var keyTipText = string.Empty;

                // If it is a RibbonItemHost, Access Text is not required
                if (!(child is RibbonItemHost))
                {
                    keyTipText = GetAccessText(child);
                }

                // No access text means no tip; a RibbonItemHost always ends up here because its
                // text stays empty.
                if (string.IsNullOrEmpty(keyTipText))
                    return;

                var gallery = child as RibbonGallery;
                if (gallery != null)
                {
                    // The gallery's tip is bound to its expand button, so the tip's Element and
                    // the automation target both become that button.
                    child = gallery.expandButton;
                }

                // Split buttons, drop-down buttons and combo boxes continue into their flyout
                // tips; a plain item is a leaf command and ends the session; an expanded gallery
                // moves focus into its popup.
                Action action = () =>
                {
                    ExecuteAutomationPeer(child);
                    if (child is RibbonSplitButton || child is RibbonDropDownButton || child is ComboBox)
                    {
                        this.ShowFlyoutItemKeyTips(child);
                    }
                    else
                    {
                        if (gallery == null)
                        {
                            ClearSession();
                        }
                        else if (gallery != null && gallery.IsExpanded && gallery.expandButton.IsPointerOver == false)
                        {
                            // Escape inside the gallery popup must set isEscKeyPressed, so the
                            // Closed handler can choose between restarting tips and ending the
                            // session.
                            gallery.galleryPopup.Child.KeyDown += RibbonWithBackstageKeyDown;
                            RoutedEventHandler galleryPopupOpenedEventHandler = null;
                            galleryPopupOpenedEventHandler = (s, e) =>
                            {
                                if (gallery.galleryPopupItemsView.Items.Count > 0)
                                {
                                    RibbonGalleryItem galleryItem = null;
                                    // Focus goes to the selected item's container, or to the first
                                    // item when nothing is selected, and then the popups close
                                    // while the tip list stays.
                                    if (gallery.SelectedItem != null)
                                    {
                                        galleryItem =
                                            gallery.galleryPopupItemsView.ContainerFromItem(gallery.SelectedItem) as
                                                RibbonGalleryItem;
                                    }
                                    else
                                    {
                                        galleryItem =
                                            gallery.galleryPopupItemsView.ContainerFromItem(gallery.galleryPopupItemsView.Items[0]) as
                                                RibbonGalleryItem;
                                        galleryItem.Focus(FocusState.Programmatic);
                                    }

                                    galleryItem?.Focus(FocusState.Programmatic);
                                    this.CloseKeyTips();
                                }

                                gallery.galleryPopupItemsView.Loaded -= galleryPopupOpenedEventHandler;
                            };
                            gallery.galleryPopupItemsView.Loaded += galleryPopupOpenedEventHandler;

                            EventHandler<object> galleryPopupClosedEventHandler = null;
                            galleryPopupClosedEventHandler = (s, e) =>
                            {
                                if (!this.isEscKeyPressed)
                                {
                                    this.ClearSession();
                                }
                                else
                                {
                                    // Escape restarts the tab level afresh instead of popping a
                                    // layer.
                                    this.RibbonTabKeyTip();
                                }

                                gallery.galleryPopup.Closed -= galleryPopupClosedEventHandler;
                                // Both one-shot handlers unsubscribe, so reopening the gallery
                                // wires them again cleanly.
                                gallery.galleryPopup.Child.KeyDown -= this.RibbonWithBackstageKeyDown;
                            };
                            gallery.galleryPopup.Closed += galleryPopupClosedEventHandler;
                        }
                    }
                };

                // Creates keytip for an element
                var keyTip = this.CreateKeyTip(child as FrameworkElement, action, type, keyTipText);
                this.AddKeyTip(keyTip);
            }
        }

        /// <summary>
        /// Chooses the row category for a group item. Example: a Button implementing IRibbonElement
        /// with ActiveSizeMode Large yields LargeButton, Normal yields NormalButton, and any other
        /// element yields SmallButton unless it is a RibbonGallery, which always yields Gallery.
        /// </summary>
        static RibbonItemType GetKeyTipType(UIElement child)
        {
            var type = RibbonItemType.SmallButton;

            if (child is IRibbonElement ribbonElement && child is Button)
            {
                if (ribbonElement.ActiveSizeMode == SizeMode.Large)
                {
                    type = RibbonItemType.LargeButton;
                }
                else if (ribbonElement.ActiveSizeMode == SizeMode.Normal)
                {
                    type = RibbonItemType.NormalButton;
                }
                else
                {
                    type = RibbonItemType.SmallButton;
                }
            }

            if (child is RibbonGallery)
            {
                type = RibbonItemType.Gallery;
            }

            return type;
        }

        /// <summary>
        /// Derives three rows at 19, 52 and 83 percent of the ribbon's height in window
        /// coordinates, each raised 5 pixels. Example: ribbon top 40 and height 100 give rows 54,
        /// 87 and 118.
        /// </summary>
        void CalculateRibbonItemLineInfo()
        {
            if (this.Ribbon != null)
            {
                try
                {
                    // Calculate the size of ribbon tab header
                    var size = Size.Empty;
                    // With the tab popup open, the width is the popup's and the height is the
                    // popup's plus the ribbon's own.
                    if (this.Ribbon.tabContentPopup.IsOpen)
                    {
                        size.Width = this.Ribbon.tabContentPopup.Child.RenderSize.Width;
                        size.Height = this.Ribbon.tabContentPopup.Child.RenderSize.Height + this.Ribbon.ActualHeight;
                    }
                    else
                    {
                        size = this.Ribbon.RenderSize;
                    }

                    // Calculate the line info to position the KeyTip in between GroupHeader and GroupItem
                    var bounds = this.Ribbon.TransformToVisual(this.Ribbon.XamlRoot.Content).TransformBounds(new Rect(0, 0, size.Width, size.Height));
                    var firstQuadWidth = 0.19;
                    var secondQuadWidth = 0.52;
                    var thirdQuadWidth = 0.83;
                    this.lineInfo = new KeyTipsLineInfo
                    {
                        Line1 = bounds.Top + (firstQuadWidth * bounds.Height) - 5,
                        Line2 = bounds.Top + (secondQuadWidth * bounds.Height) - 5,
                        Line3 = bounds.Top + (thirdQuadWidth * bounds.Height) - 5
                    };
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Empty lists are not pushed, so repeated calls without collected tips create no empty
        /// stack entries, and Escape never returns to an empty layer.
        /// </summary>
        void StartNewLayer()
        {
            // Keeps the previous tips in the a backstack.
            if (this.keyTips?.Count > 0)
            {
                this.keyTipsStack.Push(this.keyTips);
            }

            this.keyTips = new List<KeyTipControl>();
        }

        /// <summary>
        /// Creates a key tip for an element.
        /// </summary>
        KeyTipControl CreateKeyTip(FrameworkElement element, Action executed, RibbonItemType type, string keytipText)
        {
            // Builds a tip bound to its element, action, type, current line info and window
            // content. Elements that are not an enabled Control, including elements that are no
            // Control at all, get a half-transparent tip.
            var keytip = new KeyTipControl
            {
                AccessText = keytipText,
                Activated = executed,
                Element = element,
                RibbonItemType = type,
                LineInfo = this.lineInfo,
                VisualRoot = this.Ribbon.XamlRoot.Content
            };
            // Reduce the opacity of the KeyTip
            keytip.Opacity = element is Control temp && temp.IsEnabled ? 1.0 : 0.5;
            // Pressing the target element ends the session; ClearSession removes this handler from
            // each element in the current and stacked layers.
            element.AddHandler(
                UIElement.PointerPressedEvent,
                new PointerEventHandler(ClearSessionPointerHandlerRouted),
                true);
            return keytip;
        }

        void AddKeyTip(KeyTipControl keyTip)
        {
            // Does nothing while keyTips is null, that is between ClearSession and the next
            // StartNewLayer.
            this.keyTips?.Add(keyTip);
        }

        void BackToLayer()
        {
            // Reached only through HandleEscape, which first checks that the stack is non-empty,
            // since Pop on an empty Stack throws.
            this.keyTips = this.keyTipsStack?.Pop();
            this.LayoutKeyTips();
            // Reset after layout so typing starts fresh in the restored layer.
            this.pressedKeys = string.Empty;
        }

        void LayoutKeyTips()
        {
            // Closing first keeps exactly the current layer on screen; CloseKeyTips also resets
            // pressedKeys.
            CloseKeyTips();
            OpenKeyTips();
        }

        void OpenKeyTips()
        {
            if (this.openKeyTipPopups == null)
            {
                this.openKeyTipPopups = new List<Popup>();
            }

            if (this.keyTips != null && this.keyTips.Any())
            {
                foreach (var keyTip in this.keyTips)
                {
                    // Each tip follows the ribbon's current theme.
                    keyTip.RequestedTheme = this.Ribbon.ActualTheme;
                    var popup = new Popup
                    {
                        Child = keyTip,
                        XamlRoot = this.Ribbon.XamlRoot,
                        IsOpen = true
                    };
                    // Back-reference that lets HideKeyTips close just this tip's popup.
                    keyTip.ParentPopup = popup;
                    this.openKeyTipPopups.Add(popup);
                }
            }
        }

        void CloseKeyTips()
        {
            if (this.openKeyTipPopups != null && this.openKeyTipPopups.Count > 0)
            {
                foreach (var popup in this.openKeyTipPopups)
                {
                    // The child is detached first so the same KeyTipControl can become the child
                    // of a new popup on the next layout, since an element can have only one
                    // parent.
                    popup.Child = null;
                    popup.IsOpen = false;
                }

                this.openKeyTipPopups.Clear();
            }

            this.pressedKeys = string.Empty;
        }

        /// <summary>
        /// Closes the popups of the given tips and drops them from openKeyTipPopups, so a later
        /// CloseKeyTips does not touch them again. The sequence is materialized once before the
        /// loop.
        /// </summary>
        void HideKeyTips(IEnumerable<KeyTipControl> filtered)
        {
            foreach (var item in filtered.ToList())
            {
                item.ParentPopup.Child = null;
                item.ParentPopup.IsOpen = false;
                this.openKeyTipPopups.Remove(item.ParentPopup);
            }
        }

        /// <summary>
        /// Matches the typed prefix plus this key against the current layer. Example with tips "FA"
        /// and "FB": F has no exact match but both start with "f", so nothing is hidden and
        /// pressedKeys becomes "f"; A then forms "fa", an exact match that fires. Returns false
        /// only when the matched element is a disabled Control; a key matching nothing changes
        /// nothing and still returns true.
        /// </summary>
        bool InvokeKeyTipAction(Windows.System.VirtualKey key)
        {
            if (this.keyTips == null)
            {
                return false;
            }

            var isControlUsed = true;
            var keyString = GetString(key);
            var newPressedKeys = this.pressedKeys + keyString;
            // Comparison is case-insensitive because GetString lower-cases the key; only visible
            // elements count, and the first match in list order wins.
            KeyTipControl keyTip = this.keyTips.FirstOrDefault(t => t.AccessText.ToLower() == newPressedKeys && t.Element != null && t.Element.Visibility == Visibility.Visible);
            if (keyTip != null)
            {
                if (keyTip.Element is Control selectedElement && !selectedElement.IsEnabled)
                {
                    // A disabled target leaves pressedKeys unchanged and the tips as they are.
                    return false;
                }

                keyTip.Activated();
                this.currentActivatedKeyTip = keyTip;
                this.pressedKeys = string.Empty;
                // Leaf menu items close their flyout, stop feeding keys and end the session; other
                // elements leave the next step to their own action.
                if (keyTip.Element is RibbonMenuFlyoutItem ribbonMenuFlyoutItem && !ribbonMenuFlyoutItem.Items.Any())
                {
                    ribbonMenuFlyoutItem.ParentFlyout?.Hide();
                    ribbonMenuFlyoutItem.ProcessKeyboardAccelerators -= this.FlyoutItemProcessKeyboardAccelerators;
                    this.ClearSession();
                }
                else if (!(keyTip.Element is RibbonMenuFlyoutItem) && keyTip.Element is MenuFlyoutItem menuFlyoutItem)
                {
                    menuFlyoutItem.ProcessKeyboardAccelerators -= this.FlyoutItemProcessKeyboardAccelerators;
                    this.ClearSession();
                }
            }
            else
            {
                // Tips whose text still starts with the typed keys stay visible and the rest are
                // hidden; when none match, the key is ignored.
                var filtered = this.keyTips.Where(t => t.AccessText.ToLower().StartsWith(newPressedKeys));
                if (filtered.Any())
                {
                    this.HideKeyTips(this.keyTips.Except(filtered));
                    this.pressedKeys = newPressedKeys;
                }
            }

            return isControlUsed;
        }

        /// <summary>
        /// Escape only sets the flag, so the flyout's Closing handler steps back a layer; other
        /// keys go to tip matching while a flyout item has focus.
        /// </summary>
        void FlyoutItemProcessKeyboardAccelerators(UIElement sender, ProcessKeyboardAcceleratorEventArgs args)
        {
            if (args.Key == Windows.System.VirtualKey.Escape)
            {
                this.isEscKeyPressed = true;
                return;
            }

            this.InvokeKeyTipAction(args.Key);
        }

        /// <summary>
        /// Applies each automation pattern the element's peer exposes, in order: expand, invoke,
        /// toggle, then select. An element without a FrameworkElementAutomationPeer is left
        /// untouched.
        /// </summary>
        static void ExecuteAutomationPeer(UIElement child)
        {
            if (FrameworkElementAutomationPeer.FromElement(child) is FrameworkElementAutomationPeer automationPeer)
            {
                if (automationPeer.GetPattern(PatternInterface.ExpandCollapse) is IExpandCollapseProvider expandCollapseProvider)
                {
                    expandCollapseProvider.Expand();
                }

                if (automationPeer.GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeProvider)
                {
                    // A split button is only expanded, so opening its flyout does not also run its
                    // primary action.
                    if (!(child is RibbonSplitButton))
                    {
                        invokeProvider.Invoke();
                    }
                }

                if (automationPeer.GetPattern(PatternInterface.Toggle) is IToggleProvider toggleProvider)
                {
                    toggleProvider.Toggle();
                }

                if (automationPeer.GetPattern(PatternInterface.SelectionItem) is ISelectionItemProvider selectionItemProvider)
                {
                    selectionItemProvider.Select();
                }
            }
        }

        /// <summary>
        /// DetachHandlers clears the static reference, so it is saved and restored; the ribbon
        /// events are then subscribed again so the next Loaded re-attaches the window and backstage
        /// handlers.
        /// </summary>
        void RibbonUnLoaded(object sender, RoutedEventArgs e)
        {
            var currentReference = keyTipServiceReference;
            this.DetachHandlers();
            keyTipServiceReference = currentReference;
            if (this.Ribbon != null)
            {
                this.Ribbon.Loaded += RibbonLoaded;
                this.Ribbon.Unloaded += RibbonUnLoaded;
                this.Ribbon.SizeChanged += RibbonSizeChanged;
                this.Ribbon.LostFocus += RibbonLostFocus;
                this.Ribbon.AddHandler(
                    UIElement.PointerPressedEvent,
                    new PointerEventHandler(ClearSessionPointerHandlerRouted),
                    true);
            }
        }

        /// <summary>
        /// Ends the session: closes popups, resets the Escape flag, returns focus to the ribbon,
        /// closes a minimized ribbon's tab popup, detaches the pointer handler that CreateKeyTip
        /// added to each element, and drops the current and all stacked layers.
        /// </summary>
        void ClearSession()
        {
            this.CloseKeyTips();
            this.isEscKeyPressed = false;

            if (this.Ribbon != null)
            {
                this.Ribbon.Focus(FocusState.Programmatic);
                if (this.Ribbon.IsMinimized && this.Ribbon.tabContentPopup != null)
                {
                    this.Ribbon.tabContentPopup.IsOpen = false;
                }
            }
            if (this.keyTips != null)
            {
                foreach (var item in this.keyTips)
                {
                    item.Element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                }
            }

            // Null rather than empty, so HandleKey sees no tips and the next Alt starts a new
            // session.
            this.keyTips = null;

            if (this.keyTipsStack != null && this.keyTipsStack.Any())
            {
                // Pops every stacked layer and detaches the pointer handler from each of its
                // elements.
                for (int i = this.keyTipsStack.Count; i > 0; i--)
                {
                    foreach (var keyTip in this.keyTipsStack.Pop())
                    {
                        keyTip.Element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                    }
                }

                this.keyTipsStack.Clear();
            }
        }

        /// <summary>
        /// Ends any session and removes every handler attached by the constructor, RibbonLoaded and
        /// the backstage Loaded handler, leaving the service inert until handlers are attached
        /// again.
        /// </summary>
        void DetachHandlers()
        {
            /* Clears the current session. */
            this.ClearSession();
            if (this.Ribbon != null)
            {
                this.Ribbon.Loaded -= RibbonLoaded;
                this.Ribbon.Unloaded -= RibbonUnLoaded;
                this.Ribbon.SizeChanged -= RibbonSizeChanged;
                this.Ribbon.LostFocus -= RibbonLostFocus;
                this.Ribbon.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                if (this.Ribbon.XamlRoot?.Content as FrameworkElement is FrameworkElement uiElement)
                {
                    uiElement.SizeChanged -= RibbonSizeChanged;
                    uiElement.KeyUp -= RibbonWithBackstageKeyUp;
                    uiElement.KeyDown -= RibbonWithBackstageKeyDown;
                    uiElement.RemoveHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                    uiElement.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(AppPointerHandlerRouted));
                }

                if (this.Ribbon.Backstage != null)
                {
                    this.Ribbon.Backstage.LostFocus -= RibbonBackstageLostFocus;
                    if (this.Ribbon.Backstage.Content is BackstageView backstageView)
                    {
                        backstageView.KeyUp -= BackstageViewKeyUp;
                        backstageView.KeyDown -= RibbonWithBackstageKeyDown;
                        backstageView.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                        backstageView.RemoveHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                        if (backstageView.backButton != null)
                        {
                            backstageView.backButton.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ClearSessionPointerHandlerRouted));
                            backstageView.backButton.RemoveHandler(UIElement.KeyUpEvent, new KeyEventHandler(ClearSessionKeyHandlerRouted));
                        }
                    }
                }
            }

            // Resets the backstage Escape flag and forgets the popup list.
            this.isBackstageEscKeyPressed = false;
            this.openKeyTipPopups = null;
            // After this, disabling EnableKeyTip has nothing left to detach.
            keyTipServiceReference = null;
        }

        /// <summary>
        /// Shared by pointer presses and wheel events; it acts only while tip popups are showing.
        /// </summary>
        void ClearSessionPointerHandlerRouted(object sender, PointerRoutedEventArgs e)
        {
            if (this.openKeyTipPopups?.Count > 0)
            {
                this.ClearSession();
            }
        }

        void AppPointerHandlerRouted(object sender, PointerRoutedEventArgs e)
        {
           // Consumed by RibbonLostFocus when no tips are showing.
           this.isAppPointerPressed = true;
        }

        void ClearSessionKeyHandlerRouted(object sender, KeyRoutedEventArgs e)
        {
            // Only Enter or Space, keys that activate the back button, end the session.
            if (e.Key == Windows.System.VirtualKey.Enter || e.Key == Windows.System.VirtualKey.Space)
            {
                if (this.openKeyTipPopups?.Count > 0)
                {
                    this.ClearSession();
                }
            }
        }

        void RibbonSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Tip rows were computed from the old bounds, so any resize of the ribbon or the
            // window ends the session.
            this.ClearSession();
        }

        void RibbonLostFocus(object sender, RoutedEventArgs e)
        {
            // While tips show, focus is pulled back to an open backstage; a minimized ribbon ends
            // the session only when its tab popup is closed; otherwise the session ends only when
            // focus lands outside the ribbon's controls, except while an activated tip's flyout is
            // open or a gallery item has focus.
            if (this.openKeyTipPopups?.Count > 0)
            {
                /* Focus needs to be set to backstage while clicking File menu button */
                if (this.Ribbon.IsBackstageOpen && this.Ribbon.Backstage != null)
                {
                    this.Ribbon.Backstage.Focus(FocusState.Programmatic);
                    return;
                }
                /* To handle Focus on Backstage tab */
                else if (this.Ribbon.IsMinimized)
                {
                    /* When key tip for backstage is pressed, tab content popup will not be opened. So,
                     * Manually flag is and set to true while clicking on File tab */
                    if (this.isBackstageEscKeyPressed)
                    {
                        // Consumes the one-shot flag set by Escape in the backstage and keeps the
                        // session.
                        this.isBackstageEscKeyPressed = false;
                        return;
                    }
                    else if (!this.Ribbon.tabContentPopup.IsOpen)
                    {
                        this.ClearSession();
                        return;
                    }
                }
                else if (this.Ribbon.tabContentPopup != null && !this.Ribbon.tabContentPopup.IsOpen)
                {
                    // Every Control in the ribbon's visual tree, used to tell whether focus is
                    // still inside the ribbon.
                    var descendants = VisualTree.FindDescendants<Control>(this.Ribbon);

                    // While pressing key tips, focus may lose and receive on Ribbon control and key tip is invoked but still the key tips session goes to clear session
                    // so to prevent that, avoid clear session for these conditions following its continued for additional options.
                    if (currentActivatedKeyTip != null && currentActivatedKeyTip.Element is Button button && button.Flyout != null && button.Flyout.IsOpen)
                    { }
                    else if (CurrentFocusedElement is RibbonGalleryItem)
                    { }
                    else if (descendants.Any() && !descendants.Contains(this.CurrentFocusedElement))
                    {
                        if (this.isBackstageEscKeyPressed)
                        {
                            this.isBackstageEscKeyPressed = false;
                            return;
                        }

                        this.ClearSession();
                    }
                }
            }
            else if (this.isAppPointerPressed && !this.Ribbon.IsBackstageOpen)
            {
                // With no tips showing, an earlier unhandled press in the window content brings
                // focus back to the ribbon while the backstage is closed.
                this.Ribbon.Focus(FocusState.Programmatic);
                this.isAppPointerPressed = false;
            }
        }

        void RibbonBackstageLostFocus(object sender, RoutedEventArgs e)
        {
            // An Escape close of the backstage keeps the session; any other focus loss while tips
            // show ends it.
            if (this.openKeyTipPopups?.Count > 0 && !this.isBackstageEscKeyPressed)
            {
                this.ClearSession();
            }
        }

        /// <summary>
        /// Gets the string of the given virtual key.
        /// </summary>
        /// <returns>Key string.</returns>
        /// <param name="key">Given MapVirtualKey string.</param>
        static string GetString(Windows.System.VirtualKey key)
        {
            // Other keys use their enum name in lower case, for example VirtualKey.H gives "h",
            // which is what access texts are compared against.
            var keyString = key.ToString().ToLower();
            var keyValue = (int)key;

            // NumPad Keys
            if (keyValue >= 96 && keyValue <= 105)
            {
                // Number pad digits: NumberPad7, value 103, gives "7".
                keyString = (keyValue - 96).ToString();
            }

            // Number key
            if (keyValue >= 48 && keyValue <= 57)
            {
                // Top-row digits: Number5, value 53, gives "5", so both digit rows match the same
                // access text.
                keyString = (keyValue - 48).ToString();
            }
            return keyString;
        }

        static bool IsCtrlKeyPressed()
        {
            // True while Ctrl is held on the current thread, so key-up handlers skip chords such
            // as Ctrl+S.
            return WinUIInput.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Control).HasFlag(CoreVirtualKeyStates.Down);
        }

        static bool IsWinKeyPressed()
        {
            // True while the left Windows key is held on the current thread.
            return WinUIInput.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.LeftWindows).HasFlag(CoreVirtualKeyStates.Down);
        }
    }
}
