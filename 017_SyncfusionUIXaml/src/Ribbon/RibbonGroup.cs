/*
 * RibbonGroup is an ItemsControl that hosts ribbon items, switches between the NormalMode and
 * SimplifiedMode visual states, and turns the items flagged for overflow into RibbonMenuFlyoutItem
 * entries for the overflow button's menu. It resizes its items one step at a time through
 * CollapseItems and ExpandItems, which read ActiveLayoutMode and group the items into columns or
 * runs of large items. Clone builds a detached copy of the group plus a RibbonButton; clicking
 * that button shows the copy in a flyout that is created once. OnApplyTemplate must find the
 * LauncherButton and OverflowButton template parts before the Loaded handler uses them, and Clone
 * must run before RibbonButton_Click so that clonedGroup is set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Resources;
using Syncfusion.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Ribbon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Windows.Foundation;
using Windows.UI.Core;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// RibbonGroup is a container control that can be placed in SfRibbon Tab.
    /// </summary>
    public partial class RibbonGroup : ItemsControl, IDisposable
    {
        #region Attribute

        /// <summary>
        /// Template part named "LauncherButton", looked up in OnApplyTemplate; its Click raises
        /// LauncherButtonClick, and Dispose unhooks it and sets it to null.
        /// </summary>
        internal Button LauncherButton;
                                                                                                                            /// <summary>
                                                                                                                            /// Template part named "OverflowButton"; its Flyout
                                                                                                                            /// is expected to hold a RibbonOverflowMenuGroup that
                                                                                                                            /// receives OverflowMenuItems, and in simplified
                                                                                                                            /// layout it is shown only when that menu has
                                                                                                                            /// entries.
                                                                                                                            /// </summary>
                                                                                                                            internal Button overflowButton;
                                                                                                                        /// <summary>
                                                                                                                        /// One list instance is reused: each
                                                                                                                        /// PopulateOverflowMenuItems call for a menu group
                                                                                                                        /// clears it, refills it and assigns it as that
                                                                                                                        /// group's ItemsSource.
                                                                                                                        /// </summary>
                                                                                                                        internal IList<object> OverflowMenuItems;
                                                                                                                  /// <summary>
                                                                                                                  /// Last mode passed to UpdateLayoutMode; the collapse
                                                                                                                  /// and expand checks read it, so an item steps to or
                                                                                                                  /// from Large only while this is LayoutMode.Normal.
                                                                                                                  /// </summary>
                                                                                                                  internal LayoutMode ActiveLayoutMode;
                                                                                                            /// <summary>
                                                                                                            /// Built on the first RibbonButton_Click and reused
                                                                                                            /// on later clicks, so its StackPanel keeps the
                                                                                                            /// clonedGroup that existed at that first click.
                                                                                                            /// </summary>
                                                                                                            private Flyout flyoutForRibbonGroup;
                                                                                                                /// <summary>
                                                                                                                /// Copy of this group made by Clone; it is added to
                                                                                                                /// the flyout's StackPanel and put into the
                                                                                                                /// RibbonGroupInQAT state when it loads.
                                                                                                                /// </summary>
                                                                                                                private RibbonGroup clonedGroup;
                                                                                                      /// <summary>
                                                                                                      /// Filled by Clone with copies of this group's items
                                                                                                      /// and assigned as the clone's ItemsSource, so later
                                                                                                      /// additions reach the clone through collection
                                                                                                      /// notifications.
                                                                                                      /// </summary>
                                                                                                      private ObservableCollection<IRibbonItem> clonedItems = new();

        #endregion

        #region Dependency Property Registration

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(RibbonGroup), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ShowLauncherButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLauncherButtonProperty =
            DependencyProperty.Register("ShowLauncherButton", typeof(bool), typeof(RibbonGroup), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="LauncherButtonCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LauncherButtonCommandProperty =
            DependencyProperty.Register("LauncherButtonCommand", typeof(ICommand), typeof(RibbonGroup), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="OverflowItemDisplayModeProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OverflowItemDisplayModeProperty =
            DependencyProperty.Register("OverflowItemDisplayMode", typeof(OverFlowItemDisplayMode), typeof(RibbonGroup), new PropertyMetadata(OverFlowItemDisplayMode.TabLevel));

        /// <summary>
        /// Identifies the <see cref="PriorityProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.Register("Priority", typeof(int), typeof(RibbonGroup), new PropertyMetadata(0));

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the header content of the <see cref="RibbonGroup"/>.
        /// </summary>
        /// <remarks>
        /// The content of RibbonGroup Header corresponding to active Tab index in SfRibbon is only displayed. The header content of the RibbonGroup which is not in active Tab in SfRibbon is not displayed.
        /// </remarks>
        public object Header
        {
            // The raw object is returned; OnApplyTemplate and the Loaded handler build automation
            // names from it by string interpolation.
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the launcher button below the active tab in SfRibbon.
        /// </summary>
        /// <value>
        /// Default value is true.
        /// </value>
        public bool ShowLauncherButton
        {
            get { return (bool)GetValue(ShowLauncherButtonProperty); }
            set { SetValue(ShowLauncherButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is launched when <see cref="RibbonGroup"/> launcher button is clicked.
        /// </summary>
        /// <value>
        /// Default value of LauncherButtonCommand is null.
        /// </value>
        public ICommand LauncherButtonCommand
        {
            get { return (ICommand)GetValue(LauncherButtonCommandProperty); }
            set { SetValue(LauncherButtonCommandProperty, value); }
        }
        /// <summary>
        /// Gets or sets the OverflowItemDisplayMode
        /// </summary>
        public OverFlowItemDisplayMode OverflowItemDisplayMode
        {
            get { return (OverFlowItemDisplayMode)GetValue(OverflowItemDisplayModeProperty); }
            set { SetValue(OverflowItemDisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the priority order for collapsing RibbonGroups to fit the content in the <see cref="SfRibbon"/> when SfRibbon.WindowSize is Default. The RibbonGroup with a lower priority collapses first.
        /// </summary>
        /// <remarks>The default value is 0. If two or more RibbonGroups are in the same collapsing priority, the collapsing will occur from the right to left.</remarks>
        public int Priority
        {
            get { return (int)GetValue(PriorityProperty); }
            set { SetValue(PriorityProperty, value); }
        }

        /// <summary>
        /// Plain CLR property with no dependency-property backing, so setting it raises no change
        /// notification.
        /// </summary>
        internal int Preference { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when <see cref="RibbonGroup"/> launcher button is clicked.
        /// </summary>
        /// <remarks>
        /// Triggers when the <see cref="RibbonGroup"/> launcher button is clicked.
        /// </remarks>
        public event TypedEventHandler<RibbonGroup, object> LauncherButtonClick;

        /// <summary>
        /// The routed event args are passed on as the object payload, with this group as the
        /// sender.
        /// </summary>
        private void OnLauncherButtonClick(object sender, RoutedEventArgs e)
        {
            this.LauncherButtonClick?.Invoke(this, e);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup"/> class.
        /// </summary>
        /// <remarks>
        /// It is the blue box with header along with which ribbon buttons, dropdownbuttons, splitbuttons, comboboxex are shown.
        /// </remarks>
        public RibbonGroup()
        {
            // Selects the default template for this type, which supplies the LauncherButton and
            // OverflowButton parts looked up in OnApplyTemplate.
            DefaultStyleKey = typeof(RibbonGroup);
            // Created here so PopulateOverflowMenuItems and Dispose can call Clear before any
            // template or Loaded event has run.
            OverflowMenuItems = new List<object>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the specific type of parent control.
        /// </summary>
        /// <typeparam name="T">type of FrameworkElement</typeparam>
        /// <param name="child">FrameworkElement</param>
        /// <returns>parent control of specific type.</returns>
        private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            while (parentObject != null && parentObject as T == null)
            {
                // Climbs one visual parent at a time and stops at the first T or at the root; if
                // no T is found, parentObject ends as null and the method returns null.
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            return parent;
        }
        /// <inheritdoc/>
        protected override void OnItemsChanged(object e)
        {
            // The base runs first so Items already shows the change when the ribbon attaches its
            // context menus again.
            base.OnItemsChanged(e);
            // While the group is not yet in a visual tree under an SfRibbon the lookup returns
            // null, and no context menus are re-attached.
            var parent = FindParent<SfRibbon>(this);
            if (parent != null && parent.QuickAccessToolBar != null)
            {
                // To Set quickAccessbar for the items again while itemschanged
                parent.AddingcontextMenuToitems();
            }
        }

        /// <inheritdoc/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Gives UI Automation a RibbonGroup-specific peer instead of the plain ItemsControl
            // one.
            return new RibbonGroupAutomationPeer(this);
        }

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            // The 'as' casts leave both fields null when the template has no part with that name
            // or the part is not a Button.
            LauncherButton = GetTemplateChild("LauncherButton") as Button;
            overflowButton = GetTemplateChild("OverflowButton") as Button;
            // With a non-string Header neither the automation name nor the Click handler is
            // attached, so LauncherButtonClick is not raised from this button.
            if (LauncherButton != null && this.Header is string)
            {
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(LauncherButton, $"{this.Header} Launcher");
                LauncherButton.Click += OnLauncherButtonClick;
            }
            // Loaded is hooked here rather than in the constructor because its handler uses the
            // overflowButton found just above.
            this.Loaded += RibbonGroupLoaded;
            base.OnApplyTemplate();
        }
        private void RibbonGroupLoaded(object sender, RoutedEventArgs e)
        {
            // Only tab-level display fills this group's own overflow flyout; with any other
            // OverflowItemDisplayMode the flyout is left unpopulated here.
            if (this.OverflowItemDisplayMode == OverFlowItemDisplayMode.TabLevel)
            {
                // The overflow button's Flyout is expected to be a Flyout whose Content is a
                // RibbonOverflowMenuGroup; the menu is rebuilt on each Loaded event.
                Microsoft.UI.Xaml.Controls.Flyout OverflowFlyout = overflowButton.Flyout as Flyout;
                PopulateOverflowMenuItems(OverflowFlyout.Content as RibbonOverflowMenuGroup, overflowButton);
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(OverflowFlyout.Content as RibbonOverflowMenuGroup, $"{this.Header}");
                // The Opened and Closed handlers move the group into the FlyoutOpen and
                // FlyoutClose visual states, which a template can use to show the open overflow
                // menu.
                OverflowFlyout.Opened += OverflowDropDownOpened;
                OverflowFlyout.Closed += OverflowDropDownClosed;
            }
            // Reapplies the stored mode now that the overflow menu is filled, so in simplified
            // layout the overflow button's visibility matches the new entry count.
            this.UpdateLayoutMode(this.ActiveLayoutMode);
        }
        private void OverflowDropDownClosed(object sender, object e)
        {
            VisualStateManager.GoToState(this, "FlyoutClose", false);
        }

        private void OverflowDropDownOpened(object sender, object e)
        {
            VisualStateManager.GoToState(this, "FlyoutOpen", false);
        }

        /// <inheritdoc/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Each IRibbonItem is its own container, so no wrapper element is generated; for
            // example, adding a plain TextBlock throws InvalidCastException, and the message
            // points to RibbonItemHost.
            if (item is IRibbonItem)
            {
                return true;
            }

            throw new InvalidCastException("RibbonGroup can only populated with items of type IRibbonItem such as RibbonButton, RibbonDropDownButton, RibbonSplitButton. To add other controls, use RibbonItemHost.");
        }

        internal void UpdateLayoutMode(LayoutMode layoutMode)
        {
            // Recorded before the state change so that IsItemCollapsible and IsItemExpandable
            // judge later resizing under this mode.
            ActiveLayoutMode = layoutMode;
            if (layoutMode == LayoutMode.Normal)
            {
                VisualStateManager.GoToState(this, "NormalMode", true);
            }
            else
            {
                // In simplified layout the overflow button appears only when its menu has entries;
                // for example, a group with no item flagged Overflow gets an empty menu, and the
                // button is collapsed.
                if (overflowButton?.Flyout as Microsoft.UI.Xaml.Controls.Flyout is Microsoft.UI.Xaml.Controls.Flyout flyout && flyout.Content is RibbonOverflowMenuGroup RibbonOverflowMenu)
                {
                    overflowButton.Visibility = RibbonOverflowMenu.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                }
                VisualStateManager.GoToState(this, "SimplifiedMode", true);

            }
        }
        /// <summary>
        /// Builds a new 20 by 20 icon of the same kind from the item's Icon, because a XAML element
        /// can have only one parent and the original stays in the ribbon; icon types other than
        /// SymbolIcon, FontIcon and BitmapIcon give null.
        /// </summary>
        private static IconElement GetIcon(IRibbonItem ribbonItem)
        {
            Microsoft.UI.Xaml.Controls.IconElement icon = null;
            if (ribbonItem.Icon is SymbolIcon symbolIcon)
            {
                icon = new SymbolIcon(symbolIcon.Symbol) { Height = 20, Width = 20 };
            }
            else if (ribbonItem.Icon is FontIcon fontIcon)
            {
                icon = new FontIcon() { FontFamily = fontIcon.FontFamily, Glyph = fontIcon.Glyph, Height = 20, Width = 20 };
            }
            else if (ribbonItem.Icon is BitmapIcon bitmapIcon)
            {
                icon = new BitmapIcon() { UriSource = bitmapIcon.UriSource, Height = 20, Width = 20 };
            }
            return icon;
        }
        /// <summary>
        /// Rebuilds the overflow list from Items in their order, opening each RibbonItemsHost one
        /// level into its Children; for example, button A flagged Overflow followed by a host
        /// holding B and C, with only C flagged, gives entries for A and C.
        /// </summary>
        internal void PopulateOverflowMenuItems(RibbonOverflowMenuGroup menuGroup, Button flyoutButton)
        {
            OverflowMenuItems.Clear();
            foreach (var item in Items)
            {
                if (item is IRibbonItem ribbonItem)
                {
                    if (ribbonItem is RibbonItemsHost)
                    {
                        foreach (var child in (item as RibbonItemsHost).Children)
                        {
                            PopulateOverflowMenuItems(child as IRibbonItem, flyoutButton);
                        }
                        continue;
                    }

                    PopulateOverflowMenuItems(ribbonItem, flyoutButton);
                }
            }
            // Assigning the same list instance each time is what connects the rebuilt entries to
            // the menu.
            menuGroup.ItemsSource = OverflowMenuItems;
        }

        /// <summary>
        /// Converts one item into overflow entries only when its DisplayOptions include the
        /// Overflow flag; each supported type is copied field by field into a RibbonMenuFlyoutItem,
        /// and an unsupported type adds nothing.
        /// </summary>
        private void PopulateOverflowMenuItems(IRibbonItem ribbonItem, Microsoft.UI.Xaml.Controls.Button flyoutButton)
        {
            if (ribbonItem.DisplayOptions.HasFlag(DisplayOptions.Overflow))
            {
                if (ribbonItem is RibbonButton ribbonButton)
                {
                    var ribbonMenuFlyoutRibbonButton = new RibbonMenuFlyoutItem()
                    {
                        Command = ribbonButton.Command,
                        Icon = GetIcon(ribbonItem),
                        CommandParameter = ribbonButton.CommandParameter,
                        IsEnabled = ribbonButton.IsEnabled,
                        KeyTip = KeyTipService.GetAccessText(ribbonButton),
                    };
                    // The text comes from ToString, so non-string content such as a panel shows
                    // its type name unless that type overrides ToString.
                    if (ribbonButton.Content != null)
                    {
                        ribbonMenuFlyoutRibbonButton.Text = ribbonButton.Content.ToString();
                    }
                    // The entry is given the overflow button's flyout as its ParentFlyout.
                    ribbonMenuFlyoutRibbonButton.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutRibbonButton);
                }
                else if (ribbonItem is RibbonDropDownButton ribbonDropDownButton)
                {
                    var ribbonMenuFlyoutRibbonDropDownButton = new RibbonMenuFlyoutItem(true)
                    {
                        Icon = GetIcon(ribbonItem),
                        Command = ribbonDropDownButton.Command,
                        CommandParameter = ribbonDropDownButton.CommandParameter,
                        IsEnabled = ribbonDropDownButton.IsEnabled,
                        KeyTip = KeyTipService.GetAccessText(ribbonDropDownButton)
                    };

                    if (ribbonDropDownButton.Content != null)
                    {
                        ribbonMenuFlyoutRibbonDropDownButton.Text = ribbonDropDownButton.Content.ToString();
                    }
                    // Sub-items are carried over only from a MenuFlyout; any other flyout type
                    // leaves the entry with no sub-items.
                    if (ribbonDropDownButton.Flyout is Microsoft.UI.Xaml.Controls.MenuFlyout menuFlyout)
                    {
                        foreach (var item in menuFlyout.Items)
                        {
                            ribbonMenuFlyoutRibbonDropDownButton.Items.Add(item);
                        }
                    }
                    ribbonMenuFlyoutRibbonDropDownButton.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutRibbonDropDownButton);
                }
                else if (ribbonItem is RibbonSplitButton ribbonSplitButton)
                {
                    var ribbonMenuFlyoutRibbonSplitButton = new RibbonMenuFlyoutItem(false)
                    {
                        Icon = GetIcon(ribbonItem),
                        Command = ribbonSplitButton.Command,
                        CommandParameter = ribbonSplitButton.CommandParameter,
                        IsEnabled = ribbonSplitButton.IsEnabled,
                        KeyTip = KeyTipService.GetAccessText(ribbonSplitButton)
                    };

                    if (ribbonSplitButton.Content != null)
                    {
                        ribbonMenuFlyoutRibbonSplitButton.Text = ribbonSplitButton.Content.ToString();
                    }
                    // As with the drop-down button, only MenuFlyout items become sub-items of the
                    // split button's entry.
                    if (ribbonSplitButton.Flyout is Microsoft.UI.Xaml.Controls.MenuFlyout menuFlyout)
                    {
                        foreach (var item in menuFlyout.Items)
                        {
                            ribbonMenuFlyoutRibbonSplitButton.Items.Add(item);
                        }
                    }
                    ribbonMenuFlyoutRibbonSplitButton.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutRibbonSplitButton);
                }
                else if (ribbonItem is RibbonComboBox comboBox)
                {
                    var ribbonMenuFlyoutComboBox = new RibbonMenuFlyoutItem(true)
                    {
                        Icon = GetIcon(ribbonItem),
                        IsEnabled = comboBox.IsEnabled,
                        KeyTip = KeyTipService.GetAccessText(comboBox)
                    };

                    // The combo box Header is used as the entry's text only when it converts to
                    // non-empty text.
                    if (comboBox.Header != null && !string.IsNullOrEmpty(comboBox.Header.ToString()))
                    {
                        ribbonMenuFlyoutComboBox.Text = comboBox.Header.ToString();
                    }
                    // All returns true for an empty Items collection, so a combo box without
                    // ItemsSource or items takes this branch and gets an entry with no sub-items.
                    if (comboBox.ItemsSource == null && comboBox.Items.All(i => i is RibbonComboBoxItem))
                    {
                        // This branch runs only when every item is a RibbonComboBoxItem; other
                        // items are copied by the generic branch below.
                        foreach (RibbonComboBoxItem items in comboBox.Items)
                        {
                            var rb = new RibbonMenuFlyoutItem();
                            try
                            {
                                object content = null;
                                if (items.ContentTemplate != null)
                                {

                                    // The template is realised once, and a fresh instance of the
                                    // same root type is built and given its property values, so
                                    // the sub-item does not share an element with the template
                                    // output.
                                    var element = items.ContentTemplate.GetElement(new ElementFactoryGetArgs());
                                    // This needs a public parameterless constructor; otherwise the
                                    // MissingMethodException is caught below and the item's
                                    // content text is used.
                                    content = Activator.CreateInstance(element.GetType());
                                    CopyProperties(element, content, element.GetType());
                                }
                                else if (items.Content != null)
                                {
                                    // Without a template the item content is copied; no content
                                    // leaves the entry empty, and content whose type has no
                                    // parameterless constructor falls back to its text.
                                    content = Activator.CreateInstance(items.Content.GetType());
                                    // CopyProperties walks the public properties of the content's
                                    // runtime type, so a derived type keeps its extra settable
                                    // values.
                                    CopyProperties((items as RibbonComboBoxItem).Content, content, (items as RibbonComboBoxItem).Content.GetType());
                                }
                                rb.RibbonItemHostContent = content;
                            }
                            catch (MissingMethodException)
                            {
                                // Fallback when a type could not be constructed: the item's
                                // content is shown as plain text.
                                rb.Text = items.Content.ToString();
                            }
                            ribbonMenuFlyoutComboBox.Items.Add(rb);
                        }
                    }

                    else
                    {

                        // Each item's runtime type is constructed and copied; for example, a
                        // string item throws MissingMethodException because string has no
                        // parameterless constructor, so its text is used instead.
                        foreach (var items in comboBox.Items)
                        {
                            var rb = new RibbonMenuFlyoutItem();
                            try
                            {
                                // The generic path constructs the item itself, not its Content, so
                                // for non-RibbonComboBoxItem entries the whole element is copied.
                                var content = Activator.CreateInstance(items.GetType());

                                CopyProperties(items, content, items.GetType());
                                rb.RibbonItemHostContent = content;
                            }
                            catch (MissingMethodException)
                            {
                                rb.Text = items.ToString();
                            }
                            ribbonMenuFlyoutComboBox.Items.Add(rb);
                        }
                    }

                    ribbonMenuFlyoutComboBox.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutComboBox);
                }
                else if (ribbonItem is RibbonToggleButton ribbonToggleButton)
                {
                    var ribbonMenuFlyoutRibbonToggleButton = new RibbonMenuFlyoutItem()
                    {
                        Command = ribbonToggleButton.Command,
                        Icon = GetIcon(ribbonItem),
                        CommandParameter = ribbonToggleButton.CommandParameter,
                        IsEnabled = ribbonToggleButton.IsEnabled,
                        KeyTip = KeyTipService.GetAccessText(ribbonToggleButton)
                    };
                    if (ribbonToggleButton.Content != null)
                    {
                        ribbonMenuFlyoutRibbonToggleButton.Text = ribbonToggleButton.Content.ToString();
                    }
                    ribbonMenuFlyoutRibbonToggleButton.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutRibbonToggleButton);
                }
                else if (ribbonItem is RibbonGallery gallery)
                {
                    // A gallery becomes one entry whose sub-items are its items, each copied the
                    // same way as RibbonComboBoxItem content.
                    var ribbonMenuFlyouItemGallery = new RibbonMenuFlyoutItem(true);
                    foreach (var items in gallery.Items)
                    {
                        var rb = new RibbonMenuFlyoutItem();
                        try
                        {
                            object content = null;
                            if (items.ContentTemplate != null)
                            {
                                var element = items.ContentTemplate.GetElement(new ElementFactoryGetArgs());
                                content = Activator.CreateInstance(element.GetType());
                                CopyProperties(element, content, element.GetType());
                            }
                            else if (items.Content != null)
                            {
                                content = Activator.CreateInstance(items.Content.GetType());

                                CopyProperties(items.Content, content, items.Content.GetType());
                            }
                            rb.RibbonItemHostContent = content;
                        }
                        catch (MissingMethodException)
                        {
                            // In this fallback the gallery item's Command and CommandParameter are
                            // copied along with its text, so the sub-item can still run the
                            // command.
                            rb.Text = items.Content.ToString();
                            rb.Command = items.Command;
                            rb.CommandParameter = items.CommandParameter;
                        }
                        ribbonMenuFlyouItemGallery.Items.Add(rb);
                    }

                    // The gallery entry's text comes from this group's Header, not from the
                    // gallery.
                    if (Header != null)
                    {
                        ribbonMenuFlyouItemGallery.Text = (this.Header).ToString();
                    }

                    ribbonMenuFlyouItemGallery.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyouItemGallery);
                }
                else if (ribbonItem is RibbonItemHost host)
                {
                    // The host's ItemTemplate is realised, and a new element of the same root type
                    // is made from it.
                    var element = host.ItemTemplate.GetElement(new ElementFactoryGetArgs());
                    var content = Activator.CreateInstance(element.GetType()) as UIElement;

                    // For a ComboBox, CheckBox or RadioButton root, a new RibbonItemHost with the
                    // same template goes into the list instead, and ParentFlyout is not set for
                    // it.
                    if (content is ComboBox || content is CheckBox || content is RadioButton)
                    {
                        var newHost = new RibbonItemHost() { ItemTemplate = host.ItemTemplate };
                        OverflowMenuItems.Add(newHost);
                        return;
                    }

                    // For other roots the settable public properties are copied onto the new
                    // element before it is wrapped in an entry.
                    CopyProperties(element, content, element.GetType());

                    var ribbonMenuFlyoutHost = new RibbonMenuFlyoutItem()
                    {
                        RibbonItemHostContent = content,
                    };
                    ribbonMenuFlyoutHost.ParentFlyout = flyoutButton.Flyout as Microsoft.UI.Xaml.Controls.Flyout;
                    OverflowMenuItems.Add(ribbonMenuFlyoutHost);
                }
                else if (ribbonItem is RibbonItemsHost ribbonItemsHost)
                {
                    // A nested RibbonItemsHost is flattened recursively, so its flagged children
                    // become separate entries in the same list.
                    foreach (var child in ribbonItemsHost.Children)
                    {
                        PopulateOverflowMenuItems(child as IRibbonItem, overflowButton);
                    }
                }
            }
        }

        /// <summary>
        /// Copies public properties from source to result by reflection over the given type;
        /// Content and Children get special handling, other readable and writable properties are
        /// assigned the value read from the source, and the excluded names are never touched.
        /// </summary>
        private static void CopyProperties(object source, object result, Type type)
        {
            // Copying source ribbonitem properties to result ribbonitem.
            foreach (var prop in type.GetProperties())
            {
                // Name, Resources and the transform, projection and transition properties are
                // skipped, so the copy keeps its own defaults for them.
                if (prop.Name != "Name" && prop.Name != "Resources" && prop.Name != "RenderTransform" && prop.Name != "RenderTransformOrigin" && prop.Name != "Projection" && prop.Name != "Transform3D" && prop.Name != "TransformMatrix" && prop.Name != "Transitions" && prop.Name != "TransformMatrix" && prop.Name != "RotationTransition" && prop.Name != "ScaleTransition" && prop.Name != "TranslationTransition" && prop.Name != "OpacityTransition")
                {
                    try
                    {
                        // Content is not copied as is: a FontIcon or SymbolIcon is rebuilt at 20
                        // by 20, and other content is replaced by a new default instance of its
                        // type, without its property values.
                        if (prop.Name == "Content")
                        {
                            try
                            {
                                var contentValue = prop.GetValue(source, null);
                                
                                if (contentValue is FontIcon || contentValue is SymbolIcon)
                                {
                                    Microsoft.UI.Xaml.Controls.IconElement icon = null;

                                    if (contentValue is SymbolIcon symbolIcon)
                                    {
                                        icon = new SymbolIcon(symbolIcon.Symbol) { Height = 20, Width = 20 };
                                    }
                                    else if (contentValue is FontIcon fontIcon)
                                    {
                                        icon = new FontIcon() { FontFamily = fontIcon.FontFamily, Glyph = fontIcon.Glyph, Height = 20, Width = 20 };
                                    }

                                    prop.SetValue(result, icon, null);
                                }
                                else
                                {
                                    // A null content value is copied as null.
                                    var content = contentValue == null ? null : Activator.CreateInstance(contentValue.GetType());
                                    prop.SetValue(result, content, null);
                                }
                            }
                            catch (MissingMethodException)
                            {
                                var content = prop.GetValue(source, null);
                                prop.SetValue(result, content, null);
                            }
                            // Skips the generic read-write copy below so that Content is not
                            // assigned a second time.
                            continue;
                        }
                        
                        // Children has no setter, so when both objects are Panels each child is
                        // constructed and copied recursively and then appended to the result's own
                        // Children.
                        if (prop.Name == "Children")
                        {
                            if (source is Panel sourceTree)
                            {
                                if (result is Panel resultTree)
                                {
                                    foreach (var child in sourceTree.Children)
                                    {
                                        var resultChild = Activator.CreateInstance(child.GetType()) as UIElement;
                                        CopyProperties(child, resultChild, child.GetType());
                                        resultTree.Children.Add(resultChild);
                                    }
                                }
                            }
                        }

                        else if (prop.CanWrite && prop.CanRead)
                        {
                            var content = prop.GetValue(source, null);
                            prop.SetValue(result, content, null);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure propagates; a MissingMethodException from a nested child
                        // reaches the caller, where the combo box and gallery branches fall back
                        // to text.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Shrinks items by one step: in normal layout it looks first for a trailing run of up to
        /// three collapsible Large items, otherwise at the rightmost column holding a collapsible
        /// Normal item; in simplified layout only the last item that is Normal or Large and allows
        /// Small is shrunk.
        /// </summary>
        internal void CollapseItems()
        {
            if (this.ActiveLayoutMode == LayoutMode.Normal)
            {
                var items = GetConsecutiveLargeItems();
                // The flag is false when a Large run was found; those items are Large, so it only
                // matters on the column path, where it is true and lets Normal items drop to
                // Small.
                bool isNormalElementAllowed = !items.Any();
                // For example, three trailing Large items that allow Normal all become Normal in
                // one call, while with no such run every item in the chosen column moves down one
                // step.
                items = items.Any() ? items : GetItemsToCollapse(SizeMode.Normal);
                foreach (var item in items)
                {
                    CollapseItem(item, isNormalElementAllowed);
                }
            }
            else
            {
                var item = GetNormalItems().LastOrDefault();
                if (item != null)
                {
                    CollapseItem(item);
                }
            }
        }

        /// <summary>
        /// Mirrors CollapseItems from the left: in normal layout the leftmost column with an
        /// expandable Small item is raised first, and Normal items in that column move to Large
        /// only when no such column exists.
        /// </summary>
        internal void ExpandItems()
        {
            if (this.ActiveLayoutMode == LayoutMode.Normal)
            {
                var items = GetItemsToExpand(SizeMode.Small);
                bool isNormalElementAllowed = !items.Any();
                items = items.Any() ? items : GetItemsToExpand(SizeMode.Normal);
                foreach (var item in items)
                {
                    ExpandItem(item, isNormalElementAllowed);
                }
            }
            else
            {
                // In simplified layout a single item is raised per call: the first Small item that
                // allows Normal.
                var item = GetSmallItems().FirstOrDefault();
                if (item != null)
                {
                    ExpandItem(item);
                }
            }
        }

        /// <summary>
        /// True when at least one IRibbonElement item can step down under the current layout mode;
        /// items that are not IRibbonElement are ignored.
        /// </summary>
        internal bool IsCollapsible()
        {
            foreach (var item in this.Items)
            {
                if (item is IRibbonElement ribbonElement && IsItemCollapsible(ribbonElement))
                {
                    return true;
                }
            }
            return false;
        }
        internal bool IsExpandable()
        {
            foreach (var item in this.Items)
            {
                if (item is IRibbonElement ribbonElement && IsItemExpandable(ribbonElement))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Puts every item that allows Small into Small size; items that don't allow Small keep
        /// their current size.
        /// </summary>
        internal void ResetItemsState()
        {
            foreach (var item in this.Items)
            {
                if (item is IRibbonElement ribbonElement && ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                {
                    ribbonElement.ActiveSizeMode = SizeMode.Small;
                }
            }
        }

        /// <summary>
        /// Scans the columns from right to left and returns the first column holding an item at
        /// sizeMode that can shrink, or an empty list when there is none.
        /// </summary>
        private List<IRibbonElement> GetItemsToCollapse(SizeMode sizeMode)
        {
            var itemsbyColumn = GetItemsByColumn();
            var result = new List<IRibbonElement>();

            for (int i = itemsbyColumn.Count - 1; i >= 0; i--)
            {
                if (IsItemsCollapsible(itemsbyColumn[i], sizeMode))
                {
                    result = itemsbyColumn[i];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans from the leftmost column, so growth starts at the left while shrinking starts at
        /// the right.
        /// </summary>
        private List<IRibbonElement> GetItemsToExpand(SizeMode sizeMode)
        {
            var itemsbyColumn = GetItemsByColumn();
            var result = new List<IRibbonElement>();

            for (int i = 0; i < itemsbyColumn.Count; i++)
            {
                if (IsItemsExpandable(itemsbyColumn[i], sizeMode))
                {
                    result = itemsbyColumn[i];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// True as soon as any element in the column matches sizeMode and can shrink; other
        /// elements in the column do not need to qualify.
        /// </summary>
        private bool IsItemsCollapsible(List<IRibbonElement> elements, SizeMode sizeMode)
        {
            foreach (var element in elements)
            {
                var isItemCollapsible = IsItemCollapsible(element);
                if (element.ActiveSizeMode == sizeMode && isItemCollapsible)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsItemsExpandable(List<IRibbonElement> elements, SizeMode sizeMode)
        {
            foreach (var element in elements)
            {
                var isItemExpandable = IsItemExpandable(element);
                if (element.ActiveSizeMode == sizeMode && isItemExpandable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A Large item can shrink only in normal layout and only if Normal or Small is allowed; a
        /// Normal item can shrink when Small is allowed; a Small item never can.
        /// </summary>
        private bool IsItemCollapsible(IRibbonElement element)
        {
            bool collapsible = false;
            var isNormalMode = this.ActiveLayoutMode == LayoutMode.Normal;
            if (element.ActiveSizeMode == SizeMode.Large && isNormalMode)
            {
                collapsible = element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal) ||
                            element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small);
            }
            else if (element.ActiveSizeMode == SizeMode.Normal)
            {
                collapsible = element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small);
            }

            return collapsible;
        }

        /// <summary>
        /// A Small item can grow to Normal or Large in normal layout but only to Normal in
        /// simplified layout; a Normal item can grow to Large only in normal layout.
        /// </summary>
        private bool IsItemExpandable(IRibbonElement element)
        {
            bool expandable = false;
            var isNormalMode = this.ActiveLayoutMode == LayoutMode.Normal;
            if (element.ActiveSizeMode == SizeMode.Small)
            {
                if (isNormalMode)
                {
                    expandable = element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal) ||
                              element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large);
                }
                else
                {
                    expandable = element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal);
                }
            }
            else if (element.ActiveSizeMode == SizeMode.Normal && isNormalMode)
            {
                expandable = element.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large);
            }

            return expandable;
        }

        /// <summary>
        /// Moves one step down and prefers Normal over Small; for example, a Large item that allows
        /// only Large and Small goes straight to Small.
        /// </summary>
        private void CollapseItem(IRibbonElement ribbonElement, bool allowNormalToCollapse = true)
        {
            if (ribbonElement.ActiveSizeMode == SizeMode.Large)
            {
                if (ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                {
                    ribbonElement.ActiveSizeMode = SizeMode.Normal;
                }
                else if (ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                {
                    ribbonElement.ActiveSizeMode = SizeMode.Small;
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Normal && allowNormalToCollapse && ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
            {
                ribbonElement.ActiveSizeMode = SizeMode.Small;
            }
        }

        /// <summary>
        /// Moves one step up and prefers Normal over Large; for example, a Small item that allows
        /// only Small and Large goes straight to Large.
        /// </summary>
        private void ExpandItem(IRibbonElement ribbonElement, bool allowNormalToExpand = true)
        {
            if (ribbonElement.ActiveSizeMode == SizeMode.Small)
            {
                if (ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                {
                    ribbonElement.ActiveSizeMode = SizeMode.Normal;
                }
                else if (ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                {
                    ribbonElement.ActiveSizeMode = SizeMode.Large;
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Normal && allowNormalToExpand && ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
            {
                ribbonElement.ActiveSizeMode = SizeMode.Large;
            }
        }

        /// <summary>
        /// Packs Items into columns, starting a new column when the next item's desired height
        /// would overflow this group's desired height; the 4-pixel padding is added only after the
        /// check.
        /// </summary>
        private List<List<IRibbonElement>> GetItemsByColumn()
        {
            double columnHeight = 0;
            var padding = 4;
            var result = new List<List<IRibbonElement>>();
            var column = new List<IRibbonElement>();
            for (int i = 0; i < Items.Count; i++)
            {
                FrameworkElement panelFrameworkElement = Items[i] as FrameworkElement;
                // With a group height of 96 and items 30 high, the running height becomes 30, then
                // 64, then 98; the third item fits because 64 + 30 = 94, and the fourth starts a
                // new column; an item taller than the group at the start of a column adds an empty
                // column.
                if ((columnHeight + panelFrameworkElement.DesiredSize.Height) > DesiredSize.Height)
                {
                    columnHeight = 0;
                    result.Add(new List<IRibbonElement>(column));
                    column.Clear();
                }

                // Items that are not IRibbonElement still take up height but are not listed in any
                // column.
                if (panelFrameworkElement is IRibbonElement ribbonElement)
                {
                    column.Add(ribbonElement);
                }

                columnHeight = (columnHeight + panelFrameworkElement.DesiredSize.Height) + (columnHeight > 0 ? padding : 0);
            }

            if (column.Any())
            {
                result.Add(new List<IRibbonElement>(column));
            }

            return result;
        }

        /// <summary>
        /// Walks the items from last to first, collects runs of collapsible Large items, keeps the
        /// longest run, and stops as soon as one reaches three; Insert at 0 keeps each run in its
        /// original order.
        /// </summary>
        private List<IRibbonElement> GetConsecutiveLargeItems()
        {
            var largeItems = new List<IRibbonElement>();
            var consecutiveLargeItems = new List<IRibbonElement>();
            bool isSequenceBreaked = false;
            int expectedLargeCount = 3;
            // For example, items L0, N1, L2, L3 give the run L3 then L2,L3; N1 ends that run, L0
            // starts a run of one, and L2,L3 is returned.
            for (int i = this.Items.Count - 1; i >= 0; i--)
            {
                IRibbonElement item = this.Items[i] as IRibbonElement;
                if (item != null && item.ActiveSizeMode == SizeMode.Large && IsItemCollapsible(item))
                {
                    largeItems.Insert(0, item);
                }
                else
                {
                    isSequenceBreaked = true;
                }

                if (largeItems.Count == expectedLargeCount || isSequenceBreaked)
                {
                    // The comparison is strict, so of two runs of equal length the one nearer the
                    // right end is kept.
                    if ((largeItems.Count > consecutiveLargeItems.Count))
                    {
                        consecutiveLargeItems = new List<IRibbonElement>(largeItems);
                    }

                    largeItems.Clear();
                    isSequenceBreaked = false;
                    if (consecutiveLargeItems.Count == expectedLargeCount)
                    {
                        break;
                    }
                }
            }

            // A run still open when the loop reaches the first item is compared here, since only a
            // break or a count of three stores it inside the loop.
            if (largeItems.Any() && largeItems.Count > consecutiveLargeItems.Count)
            {
                consecutiveLargeItems = new List<IRibbonElement>(largeItems);
            }

            return consecutiveLargeItems;
        }

        /// <summary>
        /// Lists, in Items order, the items at Normal or Large size that allow Small; CollapseItems
        /// takes the last one in simplified layout.
        /// </summary>
        private List<IRibbonElement> GetNormalItems()
        {
            var items = new List<IRibbonElement>();
            foreach (var item in this.Items)
            {
                IRibbonElement ribbonElement = item as IRibbonElement;
                if (ribbonElement != null)
                {
                    if ((ribbonElement.ActiveSizeMode == SizeMode.Normal || ribbonElement.ActiveSizeMode == SizeMode.Large) && ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                    {
                        items.Add(ribbonElement);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Lists, in Items order, the Small items that allow Normal; ExpandItems takes the first
        /// one in simplified layout.
        /// </summary>
        private List<IRibbonElement> GetSmallItems()
        {
            var items = new List<IRibbonElement>();
            foreach (var item in this.Items)
            {
                IRibbonElement ribbonElement = item as IRibbonElement;
                if (ribbonElement != null && ribbonElement.ActiveSizeMode == SizeMode.Small && ribbonElement.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                {
                    items.Add(ribbonElement);
                }
            }
            return items;
        }

        /// <summary>
        /// Copies this group's public properties onto a new RibbonGroup by reflection and clones
        /// its items into clonedItems, then returns a RibbonButton showing the Header, with an icon
        /// from the items, that opens the copy in a flyout.
        /// </summary>
        internal object Clone()
        {
            clonedGroup = new RibbonGroup();
            var clonedRibbonButton = new RibbonButton();

            // Copying source ribbongroup properties to result ribbongroup.
            foreach (var prop in this.GetType().GetProperties())
            {
                if (prop.CanWrite || prop.CanRead)
                {
                    var propertyName = prop.Name;
                    var sourceValue = prop.GetValue(this);
                    var destinationProp = clonedGroup.GetType().GetProperty(propertyName);
                    // When the loop reaches the Items property, each item is cloned, and the
                    // children of a RibbonItemsHost are also cloned and appended as separate
                    // top-level entries.
                    if (prop.PropertyType == typeof(ItemCollection))
                    {
                        var c = (ItemCollection)sourceValue;
                        this.clonedItems.Clear();
                        foreach (IRibbonItem item in c)
                        {
                            CloneIRibbonItems(item);

                            if (item is RibbonItemsHost)
                            {
                                foreach (IRibbonItem host in (item as RibbonItemsHost).Children)
                                {
                                    CloneIRibbonItems(host);
                                }
                            }
                        }
                    }

                    if (destinationProp != null)
                    {
                        if (destinationProp.CanWrite)
                        {
                            try
                            {
                                // The theme, projection and transform properties are skipped, so
                                // the copy keeps its own values for them.
                                if (propertyName == "RequestedTheme" || propertyName == "Projection" || propertyName == "RenderTransform" || propertyName == "RenderTransformOrigin" || propertyName == "Transform3D")
                                {
                                    continue;
                                }

                                if (prop.PropertyType == typeof(Color))
                                {
                                    destinationProp.SetValue(clonedGroup, (Color)sourceValue);
                                }
                                else if (prop.PropertyType == typeof(ResourceDictionary))
                                {
                                    // A new dictionary is filled key by key with the same value
                                    // objects, so the copy gets its own dictionary instance.
                                    var originalResourceDictionary = (ResourceDictionary)sourceValue;
                                    var copyResourceDictionary = new ResourceDictionary();
                                    foreach (var key in originalResourceDictionary.Keys)
                                    {
                                        var value = originalResourceDictionary[key];
                                        copyResourceDictionary.Add(key, value);
                                    }

                                    destinationProp.SetValue(clonedGroup, copyResourceDictionary);
                                }
                                else if (prop.Name == "ItemsSource")
                                {
                                    // Because the same ObservableCollection instance is assigned,
                                    // items added when Items is visited later still reach the
                                    // copy, whichever order reflection returns the properties in.
                                    clonedGroup.ItemsSource = this.clonedItems;
                                }
                                else
                                {
                                    destinationProp.SetValue(clonedGroup, sourceValue);
                                }
                            }
                            catch (TargetInvocationException)
                            {
                            }
                        }
                    }
                }
            }

            // The copy switches to the RibbonGroupInQAT visual state once it is loaded.
            clonedGroup.Loaded += ClonedGroup_Loaded;

            // Get Icon for RibbonButton.
            if (this.Items.Count > 0)
            {
                IRibbonItem item = (IRibbonItem)this.Items[0];
                if (item is RibbonComboBox || item is RibbonItemsHost)
                {
                    GetIconForRibbonComboBox(clonedRibbonButton);
                }
                else if (item.GetType().GetProperty("Icon") != null)
                {
                    clonedRibbonButton.Icon = GetIcon(item);
                }
            }

            clonedRibbonButton.Content = this.Header;
            // Tag holds this source group, and the Click handler opens the flyout holding
            // clonedGroup.
            clonedRibbonButton.Click += this.RibbonButton_Click;
            clonedRibbonButton.Tag = this;
            return clonedRibbonButton;
        }

        /// <summary>
        /// Only ContentControl items and RibbonComboBox items are cloned, through their own Clone
        /// method; other IRibbonItem types add nothing to clonedItems.
        /// </summary>
        private void CloneIRibbonItems(IRibbonItem item)
        {
            if (item is ContentControl)
            {
                var controlItem = (ContentControl)item.Clone();
                this.clonedItems.Add((IRibbonItem)controlItem);
            }

            if (item is RibbonComboBox)
            {
                var comboBoxItem = (RibbonComboBox)item.Clone();
                this.clonedItems.Add((IRibbonItem)comboBoxItem);
            }
        }

        // When SfRibbon is in ribbon tab dock and the ribbongroup is collapsed, in the dropdown there will be a button with the icon of the item which is in the ribbongroup. 
        // We have iterated through the items till we find the first item which is not a combobox and then pass that item to the getIcon method and set it to the ribbonbutton icon. 
        // If all the items are of combo box icon will be null.
        private void GetIconForRibbonComboBox(RibbonButton rb)
        {
            foreach (IRibbonItem item in this.Items)
            {
                if (!(item is RibbonComboBox))
                {
                    if (item is RibbonItemsHost)
                    {
                        // Inside a host, the first child that is not a combo box gives the icon;
                        // the loop then moves on to the next top-level item, and a later plain
                        // item can replace that icon before the outer loop breaks.
                        foreach (UIElement items in (item as RibbonItemsHost).Children)
                        {
                            if (!(items is RibbonComboBox))
                            {
                                rb.Icon = GetIcon(items as IRibbonItem);
                                break;
                            }
                        }

                        continue;
                    }

                    rb.Icon = GetIcon(item);
                    break;
                }
            }
        }

        private void ClonedGroup_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the copy into the RibbonGroupInQAT visual state.
            VisualStateManager.GoToState(this.clonedGroup, "RibbonGroupInQAT", true);
        }

        /// <summary>
        /// Builds the flyout on the first click, with a presenter style of 6, 8, 6, -6 padding and
        /// a corner radius of 5; later clicks reuse it and show it under the clicked button.
        /// </summary>
        internal void RibbonButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.flyoutForRibbonGroup == null)
            {
                this.flyoutForRibbonGroup = new Microsoft.UI.Xaml.Controls.Flyout();

                var style = new Style(typeof(FlyoutPresenter));
                style.Setters.Add(new Setter(FlyoutPresenter.PaddingProperty, new Thickness(6, 8, 6, -6)));
                style.Setters.Add(new Setter(FlyoutPresenter.CornerRadiusProperty, new CornerRadius(5)));

                this.flyoutForRibbonGroup.FlyoutPresenterStyle = style;
                var group = new StackPanel();
                group.Padding = new Thickness(0);
                // clonedGroup must already be set by Clone; the StackPanel holds whatever copy
                // exists at this first click.
                group.Children.Add(this.clonedGroup);
                this.flyoutForRibbonGroup.Content = group;
            }

            // The flyout opens under the clicked RibbonButton.
            this.flyoutForRibbonGroup.ShowAt(sender as RibbonButton);
        }

        /// <summary>
        /// Disposes the current instance of the <see cref="RibbonGroup"/> class.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize is called because cleanup is done here rather than left to a
            // finalizer.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes the managed resources used by the <see cref="RibbonGroup"/>.
        /// </summary>
        /// <param name="disposing">Indicates whether the method call comes from a Dispose method or from finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Unhooks the launcher and overflow flyout handlers and drops the template parts, the
            // overflow list, the Header, the item source and the Loaded handler, so event sources
            // hold no references back to this group.
            if (disposing)
            {
                if (this.LauncherButton != null)
                {
                    this.LauncherButton.Click -= OnLauncherButtonClick;
                    this.LauncherButton = null;
                }
                this.OverflowMenuItems.Clear();
                // Populating the overflow menu again after this point would need a new list,
                // because PopulateOverflowMenuItems clears and fills this field.
                this.OverflowMenuItems = null;
                if (this.overflowButton != null)
                {
                    (this.overflowButton.Flyout as Flyout).Opened -= OverflowDropDownOpened;
                    (this.overflowButton.Flyout as Flyout).Closed -= OverflowDropDownClosed;
                    this.overflowButton.Flyout = null;
                    this.overflowButton = null;
                }
                this.Header = null;
                // ItemsSource is cleared before Items.Clear because an ItemsControl's Items
                // collection can't be changed while ItemsSource is in use.
                this.ItemsSource = null;
                this.Loaded -= RibbonGroupLoaded;
                this.Items.Clear();
            }
        }

        #endregion
    }
}
