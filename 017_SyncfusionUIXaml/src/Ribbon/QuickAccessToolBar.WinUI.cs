/*
 * Keeps a ribbon's quick access toolbar in step with a master list, ItemsInQATCollection. The list
 * is fed from the control's Items or ItemsSource and from the customization menu, and each change
 * to it is mirrored back to those sources. Each change is then followed by SplitqatItems, which
 * sizes every element and moves those that do not fit RibbonWidth into an overflow flyout. When
 * overflow occurs, SplitqatItems also swaps the customize button for an overflow button. The
 * Position property moves the ribbon's QAT panel between the title row and the tab content grid
 * and switches the ribbon's visual states. OnApplyTemplate must run before most handlers, because
 * they dereference the template parts it looks up, and RibbonView must be set before positioning,
 * overflow or ribbon lookups do anything.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Syncfusion.UI.Xaml.Ribbon;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents a customizable toolbar that provides quick access to frequently used commands in the ribbon interface.
    /// Allows users to add, remove, and reposition command items, supporting flexible layouts and overflow management for responsive UI scenarios.
    /// </summary>
    public class QuickAccessToolBar : ItemsControl, IDisposable
    {
        /// <summary>
        /// Last width passed to SplitqatItems. While it is zero, SplitqatItems does no layout, and
        /// RearrangingqatItems compares against it to decide which items overflow.
        /// </summary>
        internal double RibbonWidth = (double)0;
        internal MenuFlyoutItem? commandLabelMenuItem;
        private MoreCommandsDialog? moreCommandDialogContent;
        internal ContentDialog moreCommandDialog = new ContentDialog();
        private MenuFlyoutItem? moreCommandsMenuItem, qatPositionMenuItem;
        /// <summary>
        /// Elements that were already in ItemsInQATCollection when the template was applied.
        /// OnApplyTemplate styles these elements itself and records them here.
        /// </summary>
        internal ObservableCollection<FrameworkElement> StaticItemsInQAT = new ObservableCollection<FrameworkElement>();
        private Button? overflowIcon, qatIcon;
        private MenuFlyout? menuItemsPopup;
        /// <summary>
        /// Master list of toolbar elements. Its CollectionChanged handler copies additions and
        /// removals back into Items or ItemsSource, while qatItems and overFlowItems are rebuilt
        /// from Items on every split.
        /// </summary>
        internal ObservableCollection<FrameworkElement> ItemsInQATCollection = new ObservableCollection<FrameworkElement>();
        private Flyout? overflowPopup;
        private Grid? rootGrid;
        private ItemsControl? overflowedItemsControl, qatMainItemsControl;
        /// <summary>
        /// Item sources of the main presenter and the overflow presenter. RearrangingqatItems moves
        /// elements from the first to the second once the running width no longer fits.
        /// </summary>
        private ObservableCollection<FrameworkElement> qatItems = new ObservableCollection<FrameworkElement>();
        private ObservableCollection<FrameworkElement> overFlowItems = new ObservableCollection<FrameworkElement>();
        /// <summary>
        /// Buffer that FetchElementFromRibbon fills with the items of every group in every tab
        /// before it searches for a match.
        /// </summary>
        private ObservableCollection<IRibbonItem> RibbonItems = new ObservableCollection<IRibbonItem>();
        /// <summary>
        /// Small while command labels are hidden and Normal while they are shown. It selects the
        /// width formula that RearrangingqatItems uses and whether groups are compressed into
        /// buttons.
        /// </summary>
        private RibbonElementSizeModes sizeMode = RibbonElementSizeModes.Small;
        /// <summary>
        /// One flyout and one panel shared by every compressed group button. Only the group that
        /// was clicked last is hosted in the panel.
        /// </summary>
        private Flyout flyoutForRibbonGroup = new Flyout();
        private StackPanel flyoutContent = new StackPanel();
        /// <summary>
        /// Set while OnQATItemsCollectionChanged writes to Items or ItemsSource, so that the Items
        /// and ItemsSource handlers do not mirror those writes back into the master list.
        /// </summary>
        private bool isItemsChangedInternally = false;
        /// <summary>
        /// Token returned by RegisterPropertyChangedCallback, kept so that Dispose can unregister
        /// the ItemsSource callback.
        /// </summary>
        private long itemsSourceProperty = default;
        #region QATPosition   
        /// <summary>
        /// Where the toolbar sits relative to the ribbon. Each change runs QATPositionChanged,
        /// which returns early until RibbonView is set.
        /// </summary>
        public QATPosition Position
        {
            get
            {
                return (QATPosition)GetValue(PositionProperty);
            }

            set
            {
                SetValue(PositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(QATPosition), typeof(QuickAccessToolBar), new PropertyMetadata(QATPosition.AboveRibbon, OnQATPositionChanged));

        #endregion

        #region MenuItems 
        /// <summary>
        /// Gets or sets the items offered in the toolbar's customization menu.
        /// </summary>
        public ObservableCollection<IRibbonItem> MenuItems
        {
            get
            {
                return (ObservableCollection<IRibbonItem>)GetValue(MenuItemsProperty);
            }

            set
            {
                SetValue(MenuItemsProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MenuItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuItemsProperty =
            DependencyProperty.Register("MenuItems", typeof(ObservableCollection<IRibbonItem>), typeof(QuickAccessToolBar), new PropertyMetadata(null));
        #endregion        

        #region ShowMoreCommands  
        /// <summary>
        /// Whether the "more commands" entry of the customization menu is visible. The value is
        /// applied when it changes and again at the end of OnApplyTemplate.
        /// </summary>
        public bool ShowMoreCommands
        {
            get
            {
                return (bool)GetValue(ShowMoreCommandsProperty);
            }

            set
            {
                SetValue(ShowMoreCommandsProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ShowMoreCommands"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMoreCommandsProperty =
            DependencyProperty.Register("ShowMoreCommands", typeof(bool), typeof(QuickAccessToolBar), new PropertyMetadata(true, OnShowMoreCommandsChanged));

        /// <summary>
        /// Before the template is applied the menu item is still null, so nothing happens here.
        /// OnApplyTemplate applies the stored value later.
        /// </summary>
        private static void OnShowMoreCommandsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            QuickAccessToolBar quickAccessToolBar = d as QuickAccessToolBar;
            if (quickAccessToolBar!.moreCommandsMenuItem != null)
            {
                quickAccessToolBar.moreCommandsMenuItem.Visibility = quickAccessToolBar.ShowMoreCommands ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        /// <summary>
        /// Ribbon that hosts this toolbar. It must be assigned before position changes, overflow
        /// splitting, ribbon item lookup or command label toggling can take effect.
        /// </summary>
        internal SfRibbon? RibbonView { get; set; }

        /// <summary>
        /// Two input paths are watched. Direct Items changes arrive through VectorChanged, and
        /// ItemsSource replacement arrives through a property callback; both feed
        /// ItemsInQATCollection.
        /// </summary>
        public QuickAccessToolBar()
        {
            this.DefaultStyleKey = typeof(QuickAccessToolBar);
            MenuItems = new ObservableCollection<IRibbonItem>();
            Items.VectorChanged += OnItemsCollectionChanged;
            this.itemsSourceProperty = RegisterPropertyChangedCallback(ItemsSourceProperty, OnItemsSourceChanged);

        }

        /// <summary>
        /// Looks up the template parts and wires their click handlers. It then styles the elements
        /// already in the master list and builds the customization menu. overflowIcon, qatIcon,
        /// menuItemsPopup and moreCommandsMenuItem are dereferenced without checks, so the template
        /// must supply them.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            qatPositionMenuItem = GetTemplateChild("PART_QATPositionMenuItem") as MenuFlyoutItem;
            commandLabelMenuItem = GetTemplateChild("PART_CommandLabelMenuItem") as MenuFlyoutItem;
            overflowIcon = GetTemplateChild("PART_OverflowButton") as Button;
            qatIcon = GetTemplateChild("PART_DropDownButton") as Button;
            moreCommandsMenuItem = GetTemplateChild("PART_QATMoreCommandsMenuItem") as MenuFlyoutItem;
            // A 2-pixel margin on every side of both the overflow and customize buttons.
            Thickness iconsMargin = new Thickness((double)2);
            overflowIcon!.Margin = iconsMargin;
            qatIcon!.Margin = iconsMargin;
            ToolTipService.SetToolTip(qatIcon, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("CustomizeQuickAccessToolbar"));
            qatMainItemsControl = GetTemplateChild("QATItemsControl") as ItemsControl;
            overflowedItemsControl = GetTemplateChild("PART_OverflowPresenter") as ItemsControl;
            rootGrid = GetTemplateChild("RootElement") as Grid;
            menuItemsPopup = GetTemplateChild("PART_OverflowMenu") as MenuFlyout;
            overflowPopup = GetTemplateChild("PART_OverflowFlyout") as Flyout;
            // The presenters show qatItems and overFlowItems rather than Items, so that
            // SplitqatItems can divide the elements between the toolbar and the overflow flyout.
            if (qatMainItemsControl != null)
            {
                qatMainItemsControl!.ItemsSource = qatItems;
            }
            if (overflowedItemsControl != null)
            {
                overflowedItemsControl!.ItemsSource = overFlowItems;
            }
            if (moreCommandsMenuItem != null)
            {
                moreCommandsMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("MoreCommands");
                moreCommandsMenuItem!.Click += OnMoreCommandsMenuItemClick;
            }
            if (commandLabelMenuItem != null)
            {
                commandLabelMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowCommandLabels");
                commandLabelMenuItem!.Click += OnCommandLabelMenuItemClick;
            }

            if (qatPositionMenuItem != null)
            {
                qatPositionMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowBelowTheRibbon");
                qatPositionMenuItem!.Click += OnQATPositionMenuItemClick;
            }
            if (overflowIcon != null)
            {
                overflowIcon!.Click += OnoverflowIconClick;
            }
            // Items added before this point were not seen by the master-list handler, which is
            // attached only below. They get the combo box width, margin and right-tap removal menu
            // here instead.
            foreach (FrameworkElement element in ItemsInQATCollection)
            {
                if (element is RibbonComboBox item)
                {
                    item.Width = (double)100;
                }

                element.Margin = new Thickness((double)2, (double)2, (double)0, (double)2);
                element.RightTapped += OnQATItem_RightTapped;
                StaticItemsInQAT.Add(element);
            }
            
            // The master-list handler is attached only after the loop above, so the initial
            // elements are not processed twice. That handler later needs moreCommandDialogContent,
            // which is created a few lines further down.
            AddMenuFlyoutsToQATMenu();
            menuItemsPopup!.Closed += MenuFlyout_Closed;
            ItemsInQATCollection.CollectionChanged += OnQATItemsCollectionChanged;
            Loaded += QuickAccessToolBar_Loaded;
            UpdateSizeModes();
            moreCommandDialogContent = new MoreCommandsDialog() { quickAccessToolBar = this };
            moreCommandsMenuItem!.Visibility = ShowMoreCommands ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Loads the ribbon theme dictionary from the package on each click to fetch "DialogStyle".
        /// It then shows the single reused ContentDialog with the current theme, and the dialog
        /// needs this control's XamlRoot to open. ShowAsync is not awaited, so the handler returns
        /// while the dialog is still open.
        /// </summary>
        private void OnMoreCommandsMenuItemClick(object sender, RoutedEventArgs e)
        {
            ResourceDictionary defaultResourceDictionary = new ResourceDictionary();
            defaultResourceDictionary.Source = new Uri("ms-appx:///Syncfusion.Ribbon.WinUI/Themes/ribbon.xaml", UriKind.RelativeOrAbsolute);

            if (moreCommandDialog != null)
            {
                moreCommandDialogContent!.RequestedTheme = this.ActualTheme;
                moreCommandDialog!.RequestedTheme = this.ActualTheme;
                moreCommandDialog.Content = moreCommandDialogContent;
                moreCommandDialog.Style = defaultResourceDictionary!["DialogStyle"] as Microsoft.UI.Xaml.Style;
                moreCommandDialog.XamlRoot = this.XamlRoot;
                moreCommandDialog.ShowAsync();
            }
        }
        /// <summary>
        /// Position and menu check marks are applied on Loaded, because QATPositionChanged searches
        /// the ribbon's visual tree and needs RibbonView.
        /// </summary>
        private void QuickAccessToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            QATPositionChanged();
            MenuFlyout_Opened();
        }

        /// <summary>
        /// Mirrors direct Items edits into the master list at the same index. The handler ignores
        /// edits while ItemsSource drives the control or while the master-list handler itself is
        /// writing. For example, inserting at index 1 into a list of 3 inserts at 1, while
        /// inserting at index 3 appends. A Reset clears the list.
        /// </summary>
        private void OnItemsCollectionChanged(Windows.Foundation.Collections.IObservableVector<object> sender, Windows.Foundation.Collections.IVectorChangedEventArgs @event)
        {
            if (this.ItemsSource != null || isItemsChangedInternally)
            {
                return;
            }
            // Gives the first element a left margin of 2 and no vertical margin.
            if (this.Items.Count > 0 && (this.Items?[0] as FrameworkElement)!=null)
            {
                (Items?[0] as FrameworkElement)!.Margin = new Thickness((double)2, (double)0, (double)0, (double)0);
            }
            if (@event.CollectionChange == CollectionChange.ItemInserted)
            {
                if (this.ItemsInQATCollection.Count > @event.Index)
                {
                    ItemsInQATCollection.Insert((int)@event.Index, Items[(int)@event.Index] as FrameworkElement);
                }
                else
                {
                    ItemsInQATCollection.Add(Items?[(int)@event.Index] as FrameworkElement);
                }
            }
            else if (@event.CollectionChange == CollectionChange.ItemRemoved)
            {
                // A removal at an index inside the master list removes by position. Otherwise the
                // element currently at that index of Items is looked up and removed by reference.
                if (@event.Index > -1 && this.ItemsInQATCollection.Count > @event.Index)
                {
                    ItemsInQATCollection.RemoveAt((int)@event.Index);
                }
                else
                {
                    ItemsInQATCollection.Remove(this.Items?[(int)@event.Index] as FrameworkElement);
                }
            }
            else if (@event.CollectionChange == CollectionChange.Reset)
            {
                ItemsInQATCollection.Clear();
            }
            SplitqatItems(RibbonWidth);
        }

        /// <summary>
        /// When ItemsSource is replaced from outside, the master list is rebuilt from its contents,
        /// and each entry must be an IRibbonItem. Assigning null empties the list. The assignments
        /// made in OnQATItemsCollectionChanged are skipped through isItemsChangedInternally.
        /// </summary>
        private void OnItemsSourceChanged(DependencyObject sender, DependencyProperty dp)
        {
            if (!isItemsChangedInternally)
            {
                if (this.ItemsSource != null)
                {
                    if (this.ItemsSource as IEnumerable is IEnumerable collection)
                    {
                        ItemsInQATCollection.Clear();
                        foreach (IRibbonItem item in collection)
                        {
                            ItemsInQATCollection.Add(item as FrameworkElement);
                        }
                    }
                }
                else
                {
                    if (this.ItemsSource == null && ItemsInQATCollection.Count > 0)
                    {
                        ItemsInQATCollection!.Clear();
                    }
                }
                SplitqatItems(RibbonWidth);
            }
        }

        /// <summary>
        /// Pushes master-list changes outward. Additions go into Items when no ItemsSource is set;
        /// otherwise ItemsSource is reassigned to the master list itself. Additions also get margin
        /// and a right-tap menu, and removals lose it. In both cases the customization menu's check
        /// marks are refreshed afterwards.
        /// </summary>
        private void OnQATItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                isItemsChangedInternally = true;
                foreach (FrameworkElement element in e.NewItems!)
                {
                    if (element is RibbonComboBox item)
                    {
                        item.Width = (double)100;
                    }
                    // The Contains check stops an element that came from Items through
                    // OnItemsCollectionChanged from being added to Items a second time.
                    if (this.ItemsSource == null && !this.Items.Contains(element))
                    {
                        this.Items.Add(element);
                    }
                    else if (this.ItemsSource != null)
                    {
                        this.ItemsSource = ItemsInQATCollection;
                    }
                    element.Margin = new Thickness((double)2, (double)2, (double)0, (double)2);
                    element.RightTapped += OnQATItem_RightTapped;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                isItemsChangedInternally = true;
                foreach (FrameworkElement element in e.OldItems!)
                {
                    if (this.ItemsSource == null && this.Items.Contains(element))
                    {
                        // The index in Items is captured before removal and used to drop the
                        // matching entry from the more-commands dialog's list. This relies on that
                        // list keeping the same order as Items.
                        int removedIndex = this.Items.IndexOf(element);
                        this.Items.RemoveAt(this.Items.IndexOf(element));
                        if (moreCommandDialogContent!.qatItemsCollection!= null && moreCommandDialogContent.qatItemsCollection.Count > removedIndex)
                        {
                            moreCommandDialogContent.qatItemsCollection.RemoveAt(removedIndex);
                        }
                    }
                    else if (this.ItemsSource != null)
                    {
                        this.ItemsSource = ItemsInQATCollection;
                    }
                    element.RightTapped -= OnQATItem_RightTapped;
                }
            }
            // Reset and other actions skip both branches and only clear the flag and refresh the
            // menu check marks.
            isItemsChangedInternally = false;
            MenuFlyout_Opened();
        }

        /// <summary>
        /// Closing the customization menu also hides the overflow flyout. This matters when the
        /// menu was opened from the customize button after it was moved into the overflow flyout.
        /// </summary>
        private void MenuFlyout_Closed(object? sender, object e)
        {
            if (overflowPopup != null)
            {
                overflowPopup!.Hide();
            }
        }

        /// <summary>
        /// Builds a fresh one-item context menu whose command removes the tapped element through
        /// RemoveItemFromQAT. The element is passed as the command parameter. The menu is anchored
        /// inside the overflow flyout when that flyout is open, so items in overflow get their menu
        /// next to them.
        /// </summary>
        private void OnQATItem_RightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            e.Handled = true;
            MenuFlyout contextMenu = new MenuFlyout();
            var icon = new FontIcon
            {
                Glyph = "\uE74D", // E74D is the code point for the delete icon
                FontFamily = new FontFamily("Segoe Fluent Icons"),
                FontSize = (double)10,
                Visibility = Visibility.Visible,
            };

            var item = new MenuFlyoutItem()
            {
                Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("RemoveFromQuickAccessToolbar"),
                Icon = icon,
            };
            var menuCommand = new StandardUICommand(StandardUICommandKind.None);
            menuCommand.ExecuteRequested += RemoveItemFromQAT;
            item.Command = menuCommand;
            item.CommandParameter = sender;
            contextMenu.Items.Add(item);
            if (overflowPopup != null && overflowPopup.IsOpen)
            {
                contextMenu.ShowAt(overflowPopup!.Content, e.GetPosition(overflowPopup.Content));
            }
            else
            {
                contextMenu.ShowAt(this, e.GetPosition(this));
            }
        }

        #region QATPosition

        private static void OnQATPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as QuickAccessToolBar)!.QATPositionChanged();
        }

        /// <summary>
        /// Places RibbonView.QATPanel for the current Position and sets the tab content grid height
        /// for the layout mode and position. It then switches the ribbon's visual state. Hide only
        /// switches state; it leaves the panel where it is and sets no height.
        /// </summary>
        private void QATPositionChanged()
        {
            if (this.RibbonView == null)
            {
                return;
            }
            // These parts are searched by name inside the ribbon's visual tree, and contentGrid
            // and rootGrid are dereferenced without checks when the position is above or below.
            Grid? contentGrid = VisualTree.FindDescendantByName(this.RibbonView, "TabContentGrid") as Grid;
            Grid? rootGrid = VisualTree.FindDescendantByName(this.RibbonView, "RootGrid") as Grid;
            Grid? ribbonHeadr = VisualTree.FindDescendantByName(this.RibbonView, "PART_Title") as Grid;
            if (this.RibbonView.ActiveLayoutMode == LayoutMode.Simplified && Position == QATPosition.AboveRibbon)
            {
                contentGrid!.Height = 40;
            }
            if (this.RibbonView.ActiveLayoutMode == LayoutMode.Normal && Position == QATPosition.AboveRibbon)
            {
                contentGrid!.Height = 148;
            }
            if (this.RibbonView.ActiveLayoutMode == LayoutMode.Simplified && Position == QATPosition.BelowRibbon)
            {
                contentGrid!.Height = 80;
            }
            if (Position == QATPosition.Hide)
            {
                VisualStateManager.GoToState(this.RibbonView, "HiddenQAT", true);
            }
            // Above the ribbon, the panel sits in row 0, column 0 of the root grid, and the title
            // moves to column 1. Every toolbar item is forced to Small, including overflowed items
            // that were Normal, before a new split runs.
            if (Position == QATPosition.AboveRibbon)
            {
                qatPositionMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowBelowtheRibbon");
                contentGrid!.Children.Remove(this.RibbonView.QATPanel);
                this.RibbonView.QATPanel.Margin = new Thickness((double)0);
                if (!rootGrid!.Children.Contains(this.RibbonView.QATPanel))
                {
                    rootGrid!.Children.Add(this.RibbonView.QATPanel);
                }
                Grid.SetRow(this.RibbonView.QATPanel, 0);
                Grid.SetColumn(this.RibbonView.QATPanel, 0);
                Grid.SetColumn(ribbonHeadr, 1);
                foreach (object item in this.RibbonView.QuickAccessToolBar.Items)
                {
                    if (item as FrameworkElement is ContentControl control)
                    {
                        (control as IRibbonElement).AllowedSizeModes = RibbonElementSizeModes.Small;
                    }
                }
                foreach (object item in this.RibbonView.QuickAccessToolBar.overflowedItemsControl!.Items)
                {
                    if (item as FrameworkElement is ContentControl control &&
                        control is IRibbonItem)
                    {
                        if ((control as IRibbonElement)!.AllowedSizeModes.Equals(RibbonElementSizeModes.Normal))
                        {
                            (control as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
                        }
                    }
                }
                SplitqatItems(RibbonWidth);
                VisualStateManager.GoToState(this.RibbonView, "QATAboveRibbon", true);
            }
            else if (Position == QATPosition.BelowRibbon)
            {
                this.RibbonView.QATPanel.Margin = new Thickness((double)0, (double)0, -20, (double)0);
                qatPositionMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowAbovetheRibbon");
                commandLabelMenuItem!.Visibility = Visibility.Visible;
                var row = new RowDefinition
                {
                    Height = GridLength.Auto
                };
                contentGrid!.RowDefinitions.Insert(1, row);
                Grid.SetRow(this.RibbonView.QATPanel, 1);
                Grid.SetColumnSpan(ribbonHeadr, 2);
                if (rootGrid!.Children.Contains(this.RibbonView.QATPanel))
                {
                    rootGrid.Children.Remove(this.RibbonView.QATPanel);
                }
                if (!contentGrid!.Children.Contains(this.RibbonView.QATPanel))
                {
                    contentGrid.Children.Add(this.RibbonView.QATPanel);
                }
                VisualStateManager.GoToState(this.RibbonView, "QATBelowRibbon", true);
            }
        }

        /// <summary>
        /// Toggles between above and below. Moving below keeps labels when the label item already
        /// offers "Hide", which means labels are showing. Moving above always drops to Small and
        /// hides the label toggle. Setting Position triggers QATPositionChanged before the menu
        /// text is updated here.
        /// </summary>
        private void OnQATPositionMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (Position == QATPosition.AboveRibbon)
            {
                if (commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels"))
                {
                    sizeMode = RibbonElementSizeModes.Normal;
                }
                else
                {
                    sizeMode = RibbonElementSizeModes.Small;
                }
                if (sizeMode == RibbonElementSizeModes.Normal)
                {
                    ChangeSizeMode(true);
                }
                Position = QATPosition.BelowRibbon;
                commandLabelMenuItem!.Visibility = Visibility.Visible;
                qatPositionMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowAbovetheRibbon");
            }
            else
            {
                sizeMode = RibbonElementSizeModes.Small;
                Position = QATPosition.AboveRibbon;
                commandLabelMenuItem!.Visibility = Visibility.Collapsed;
                qatPositionMenuItem!.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowBelowtheRibbon");
                ChangeSizeMode(false);
            }
            SplitqatItems(RibbonWidth);
        }

        #endregion

        /// <summary>
        /// Inserts one menu entry per MenuItems element at indexes 0, 1 and so on, ahead of the
        /// template's own entries. Each entry is labelled from Content or, for a combo box, from
        /// Header, and a string cast is used for both. An element that is neither leaves add null
        /// and the Name assignment throws.
        /// </summary>
        private void AddMenuFlyoutsToQATMenu()
        {
            int index = 0;
            foreach (FrameworkElement element in MenuItems)
            {
                MenuFlyoutItem add = null!;
                ContentControl? item = element as ContentControl;
                if (item != null)
                {
                    add = new MenuFlyoutItem { Text = (string)item!.Content, };
                }
                else
                {
                    if (element as RibbonComboBox is RibbonComboBox comboBox)
                    {
                        add = new MenuFlyoutItem { Text = (string)comboBox.Header!, };
                    }
                }
                add!.Name = "QATMenuFlyoutItem" + index;
                menuItemsPopup!.Items.Insert(index, add);
                var menuCommand = new StandardUICommand(StandardUICommandKind.None);
                menuCommand.ExecuteRequested += AdditemToQATCommand;
                add.Command = menuCommand;

                // Non-combo-box menu sources are forced to Small, so that items added directly
                // from the menu appear icon-only.
                if (!(element is RibbonComboBox))
                {
                    (element as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
                }
                // The command gets both the source element and its menu entry, because
                // AdditemToQATCommand toggles the element and updates that entry's tooltip and
                // icon.
                add.CommandParameter = new object[] { element, add };
                index += 1;
            }
            // Separates the added entries from the last three entries. For example, two added
            // entries plus three template entries give a count of 5, so the separator goes in at
            // index 2.
            if (menuItemsPopup!.Items.Count > 3)
            {
                menuItemsPopup.Items.Insert((menuItemsPopup.Items.Count - 3), new MenuFlyoutSeparator());
            }
        }

        /// <summary>
        /// Adds a clone rather than the element itself, so that the original stays in the ribbon.
        /// The clone is Normal only when the toolbar is below the ribbon and labels are shown.
        /// Groups become a cloned RibbonButton named after the group, and backstage buttons become
        /// a cloned RibbonButton.
        /// </summary>
        internal void AddIRibbonItemToQAT(FrameworkElement element)
        {
            if (element is IRibbonItem)
            {
                var flyoutItemClone = (element as IRibbonItem)!.Clone();
                if (flyoutItemClone is IRibbonElement)
                {
                    (flyoutItemClone as IRibbonElement)!.AllowedSizeModes =
                        (Position == QATPosition.BelowRibbon &&
                        commandLabelMenuItem != null &&
                        commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") ? RibbonElementSizeModes.Normal : RibbonElementSizeModes.Small);
                }
                ItemsInQATCollection!.Add((flyoutItemClone as FrameworkElement)!);
            }
            else
            {

                if (element as RibbonGroup is RibbonGroup ribbonGroup)
                {
                    RibbonButton ribbonButton = (RibbonButton)ribbonGroup.Clone();
                    ribbonButton!.Name = ribbonGroup!.Name;
                    ItemsInQATCollection.Add(ribbonButton);
                }
                else if (element as BackstageViewButtonItem is BackstageViewButtonItem item)
                {
                    RibbonButton ribbonButton = item.Clone();
                    ribbonButton!.Name = item.Name;
                    (ribbonButton as IRibbonElement)!.AllowedSizeModes = (Position == QATPosition.BelowRibbon &&
                    commandLabelMenuItem != null &&
                    commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") ? RibbonElementSizeModes.Normal : RibbonElementSizeModes.Small);
                    ItemsInQATCollection.Add(ribbonButton);
                }
            }
            SplitqatItems(RibbonWidth);
        }

        /// <summary>
        /// Reports whether the master list already holds the item. A match is either an element
        /// whose Tag is the same object, or a same-type element whose combo box header, group name
        /// or content text is equal ignoring case. For example, content "Save" matches "save".
        /// </summary>
        internal bool ItemExistsInQAT(object sender)
        {
            bool exists = false;
            foreach (FrameworkElement element in this.ItemsInQATCollection)
            {
                if (sender == element.Tag)
                {
                    exists = true; break;
                }


                if (sender as RibbonComboBox is RibbonComboBox comboBox)
                {
                    if (element as RibbonComboBox is RibbonComboBox item && item != null && comboBox.Header != null && item.Header != null && comboBox.Header!.ToString()!.ToLower() == item.Header!.ToString()!.ToLower())
                    {
                        exists = true; break;
                    }
                }
                if (sender as RibbonGroup is RibbonGroup ribbonGroup)
                {
                    if (element as RibbonGroup is RibbonGroup item && item != null && ribbonGroup.Name != null && item.Name != null && ribbonGroup.Name!.ToString()!.ToLower() == item.Name!.ToString()!.ToLower())
                    {
                        exists = true; break;
                    }
                }
                if (sender as ContentControl is ContentControl contentControl)
                {
                    if (element as ContentControl is ContentControl item && item != null && contentControl.Content != null && item.Content != null && contentControl.Content!.ToString()!.ToLower() == item.Content!.ToString()!.ToLower())
                    {
                        exists = true; break;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Toggles a menu source in or out of the toolbar. When a matching live ribbon element is
        /// found, its clone is added; otherwise the menu source itself is added. An existing entry
        /// is removed by equal Content or combo box Header. The menu entry's tooltip and check icon
        /// are updated on the add path, and the tooltip on the remove path.
        /// </summary>
        private void AdditemToQATCommand(XamlUICommand sender, ExecuteRequestedEventArgs args)
        {
            bool exists;
            // Only an object array of element and menu entry, as built in AddMenuFlyoutsToQATMenu,
            // is accepted; any other parameter ends the command.
            var parameters = args != null && args.Parameter is object[] ? args.Parameter as object[] : null;
            if (parameters == null)
            {
                return;
            }
            var sendingSender = parameters![0] as FrameworkElement;
            if (sendingSender is IRibbonItem)
            {
                exists = ItemExistsInQAT(sendingSender!);
                IRibbonItem? element = FetchElementFromRibbon((sendingSender as IRibbonItem)!);
                if (element != null)
                {
                    if (!exists)
                    {
                        IRibbonItem ribbonClone = (IRibbonItem)element!.Clone();
                        // The same rule as in AddIRibbonItemToQAT decides the clone's size mode:
                        // Normal only below the ribbon with labels shown, and Small otherwise.
                        if (ribbonClone is ContentControl)
                        {
                            (ribbonClone as IRibbonElement)!.AllowedSizeModes = (Position == QATPosition.BelowRibbon &&
                        commandLabelMenuItem != null &&
                        commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") ? RibbonElementSizeModes.Normal : RibbonElementSizeModes.Small);
                        }
                        ItemsInQATCollection.Add((FrameworkElement)ribbonClone);
                        ToolTipService.SetToolTip(parameters[1] as MenuFlyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("RemoveFromQuickAccessToolbar"));
                        ToolTipService.SetPlacement(parameters[1] as MenuFlyoutItem, PlacementMode.Right);
                        (parameters![1] as MenuFlyoutItem)!.Icon = new SymbolIcon(Symbol.Accept);
                        SplitqatItems(RibbonWidth);
                    }
                    else
                    {
                        ToolTipService.SetToolTip(parameters![1] as MenuFlyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AddtoQuickAccessToolbar"));
                        ToolTipService.SetPlacement(parameters[1] as MenuFlyoutItem, PlacementMode.Right);
                        for (int index = 0; index < ItemsInQATCollection.Count; index++)
                        {
                            if (ItemsInQATCollection[index] as ContentControl is ContentControl contentControl)
                            {
                                if (contentControl.Content != null && sendingSender as ContentControl != null && sendingSender as ContentControl != null && contentControl.Content!.Equals((sendingSender as ContentControl)!.Content))
                                {
                                    ItemsInQATCollection.RemoveAt(index);
                                    break;
                                }
                            }
                            else
                            {
                                if (ItemsInQATCollection[index] as RibbonComboBox is RibbonComboBox comboBox && comboBox.Header != null)
                                {
                                    if (sendingSender as RibbonComboBox is RibbonComboBox item && item != null && item!.Header != null && comboBox.Header!.Equals(item.Header))
                                    {
                                        ItemsInQATCollection.RemoveAt(index);
                                        break;
                                    }
                                }
                            }
                        }
                        SplitqatItems(RibbonWidth);
                    }
                }
                else
                {
                    if (!exists)
                    {
                        (sendingSender as IRibbonElement)!.AllowedSizeModes = (Position == QATPosition.BelowRibbon &&
                        commandLabelMenuItem != null &&
                        commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") ? RibbonElementSizeModes.Normal : RibbonElementSizeModes.Small);
                        ItemsInQATCollection.Add(sendingSender!);
                        SplitqatItems(RibbonWidth);
                    }
                    else
                    {
                        for (int index = 0; index < ItemsInQATCollection.Count; index++)
                        {
                            if (ItemsInQATCollection[index] as ContentControl is ContentControl contentControl)
                            {
                                if (contentControl.Content == null || (sendingSender as ContentControl) == null || (sendingSender as ContentControl)!.Content == null || !contentControl.Content!.Equals((sendingSender as ContentControl)!.Content))
                                {
                                    continue;
                                }
                                ItemsInQATCollection.Remove(contentControl);
                                break;
                            }
                            else
                            {
                                if (ItemsInQATCollection[index] as RibbonComboBox is RibbonComboBox comboBox && comboBox.Header != null)
                                {
                                    if (sendingSender as RibbonComboBox is RibbonComboBox item && item != null && item!.Header != null && comboBox.Header!.Equals(item.Header))
                                    {
                                        ItemsInQATCollection.RemoveAt(index);
                                        break;
                                    }
                                }
                            }
                        }
                        SplitqatItems(RibbonWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the live ribbon element that matches a menu source by walking every tab, group and
        /// item. Content controls are matched by equal Content and combo boxes by equal Header.
        /// Children of a RibbonItemsHost are checked before the host itself is compared, and null
        /// is returned when nothing matches.
        /// </summary>
        private IRibbonItem? FetchElementFromRibbon(IRibbonItem ribbonItem)
        {
            foreach (RibbonTab tab in RibbonView!.Tabs)
            {
                foreach (RibbonGroup group in tab.Items)
                {
                    foreach (IRibbonItem item in group.Items)
                    {
                        RibbonItems.Add(item);
                    }
                }
            }
            if (ribbonItem as ContentControl is ContentControl contentControl && contentControl != null)
            {
                bool isFound = false;
                foreach (IRibbonItem Item in RibbonItems)
                {
                    if (Item as RibbonItemsHost is RibbonItemsHost ribbonItemsHost)
                    {
                        foreach (UIElement itemsHost in ribbonItemsHost!.Children)
                        {
                            if ((itemsHost as ContentControl) is ContentControl itemsHostLocal && itemsHostLocal != null)
                            {
                                if (contentControl.Content != null && itemsHostLocal.Content != null && itemsHostLocal.Content!.Equals(contentControl.Content))
                                {
                                    isFound = true;
                                    return (IRibbonItem)itemsHostLocal;
                                }
                            }
                        }
                    }
                    if (!isFound)
                    {
                        if (Item as ContentControl is ContentControl item && item != null &&
                            item.Content != null &&
                            contentControl.Content != null && item.Content!.Equals(contentControl.Content))
                        {
                            return (IRibbonItem)item;
                        }
                    }
                }
            }

            else if (ribbonItem as RibbonComboBox is RibbonComboBox comboBox && comboBox != null)
            {
                bool isFound = false;
                foreach (IRibbonItem Item in RibbonItems)
                {
                    if (Item as RibbonItemsHost is RibbonItemsHost RibbonIHost)
                    {
                        foreach (UIElement itemsHost in RibbonIHost!.Children)
                        {
                            if ((itemsHost as RibbonComboBox) is RibbonComboBox comboBoxLocal && comboBoxLocal != null)
                            {
                                if (comboBoxLocal!.Header != null && comboBox!.Header != null && comboBoxLocal.Header!.Equals(comboBox.Header))
                                {
                                    isFound = true;
                                    return comboBoxLocal;
                                }
                            }
                        }
                    }
                    if (!isFound)
                    {
                        if (Item as RibbonComboBox is RibbonComboBox item && item != null &&
                            item.Header != null &&
                            comboBox.Header != null && item.Header!.Equals(comboBox.Header))
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets each menu entry's check icon and tooltip from the master list. A match ends the
        /// inner loop with the check icon set, and each mismatch before it resets the icon, so the
        /// entry ends up checked only if some element's Content or Header equals its text.
        /// </summary>
        private void MenuFlyout_Opened()
        {
            foreach (MenuFlyoutItemBase element in menuItemsPopup!.Items)
            {
                if (element as MenuFlyoutItem is MenuFlyoutItem flyoutItem)
                {
                    foreach (FrameworkElement item in this.ItemsInQATCollection)
                    {
                        if (item as ContentControl is ContentControl control)
                        {
                            if (control.Content != null && control.Content!.Equals(flyoutItem.Text))
                            {
                                ToolTipService.SetToolTip(flyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("RemoveFromQuickAccessToolbar"));
                                ToolTipService.SetPlacement(flyoutItem, PlacementMode.Right);
                                flyoutItem.Icon = new SymbolIcon(Symbol.Accept);
                                break;
                            }
                            else
                            {
                                ToolTipService.SetToolTip(flyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AddtoQuickAccessToolbar"));
                                ToolTipService.SetPlacement(flyoutItem, PlacementMode.Right);
                                flyoutItem.Icon = null;
                            }
                        }
                        else
                        {
                            if (item as RibbonComboBox is RibbonComboBox comboBox)
                            {
                                if (comboBox.Header != null && comboBox.Header!.Equals(flyoutItem.Text))
                                {
                                    ToolTipService.SetToolTip(flyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("RemoveFromQuickAccessToolbar"));
                                    ToolTipService.SetPlacement(flyoutItem, PlacementMode.Right);
                                    flyoutItem.Icon = new SymbolIcon(Symbol.Accept);
                                    break;
                                }
                                else
                                {
                                    ToolTipService.SetToolTip(flyoutItem, RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AddtoQuickAccessToolbar"));
                                    ToolTipService.SetPlacement(flyoutItem, PlacementMode.Right);
                                    flyoutItem.Icon = null!;
                                }
                            }
                        }
                    }
                    // With an empty master list the inner loop never runs, so the icon is cleared
                    // explicitly.
                    if (ItemsInQATCollection.Count == 0)
                    {
                        flyoutItem.Icon = null!;//To reset icon when equals to zero
                    }
                }
                else
                {
                    if (element as MenuFlyoutSeparator is MenuFlyoutSeparator)
                    {
                        continue;
                    }
                }
                // These three template entries are cleared on each pass, so they carry no tooltip
                // even if the loop above gave them one.
                ToolTipService.SetToolTip(moreCommandsMenuItem, null);
                ToolTipService.SetToolTip(commandLabelMenuItem, null);
                ToolTipService.SetToolTip(qatPositionMenuItem, null);
            }
        }

        /// <summary>
        /// Fixed icon-only widths plus a 2-pixel margin. Buttons, toggles and groups give 37, split
        /// and drop-down buttons give 67, combo boxes give 102, and any other type gives 2.
        /// </summary>
        private double CalculateItemWidthAsSmall(FrameworkElement item)
        {
            double width = 0;
            if (item is RibbonButton || item is RibbonGroup || item is RibbonToggleButton)
            {
                width = 35;
            }
            else if (item is RibbonSplitButton || item is RibbonDropDownButton)
            {
                width = 65;
            }
            else if (item is RibbonComboBox)
            {
                width = 100;
            }
            return width + 2;
        }

        /// <summary>
        /// Measures the element unconstrained and adds 2. If a button's measured width is below its
        /// small width, its text is measured instead and added to the small width. For example,
        /// with a measured width of 20, a RibbonButton's small width of 37 and text 40 wide, the
        /// result is 37 + 40 + 2 = 79.
        /// </summary>
        private double CalculateItemWidthAsNormal(FrameworkElement item)
        {
            double width = 0;
            if (item as ContentControl is ContentControl contentControl)
            {
                contentControl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                width = contentControl.DesiredSize.Width;
            }
            else
            {
                if (item as RibbonComboBox is RibbonComboBox comboBox)
                {
                    comboBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    width = comboBox.DesiredSize.Width;
                }
            }
            Size textSize = new Size((float)0, (float)0);
            if (width < CalculateItemWidthAsSmall(item))
            {
                if (item is RibbonButton || item is RibbonToggleButton || item is RibbonSplitButton || item is RibbonDropDownButton)
                {
                    ContentControl? actualItem = item as ContentControl;
                    if (actualItem != default! && actualItem.Content != null)
                    {
                        textSize = MeasureStringSize((actualItem.Content).ToString()!, actualItem.FontSize, actualItem.FontFamily);
                        width = CalculateItemWidthAsSmall(item) + textSize.Width;
                    }
                }
            }
            return width + 2;
        }

        /// <summary>
        /// Measures text on a detached TextBlock with no wrapping and no size limit, so the result
        /// is the text's single-line natural size for that font.
        /// </summary>
        private Size MeasureStringSize(string text, double fontSize, FontFamily fontFamily)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.FontSize = fontSize;
            textBlock.FontFamily = fontFamily;
            textBlock.TextWrapping = TextWrapping.NoWrap;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size((float)textBlock.DesiredSize.Width, (float)textBlock.DesiredSize.Height);
        }

        /// <summary>
        /// The label item's current text decides the direction: "Show" text turns labels on, and
        /// any other text turns them off.
        /// </summary>
        private void OnCommandLabelMenuItemClick(object sender, RoutedEventArgs e)
        {
            ChangeCommandLabelVisibility(commandLabelMenuItem!.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowCommandLabels") ? true : false);
        }

        /// <summary>
        /// Switches every toolbar and overflow item to labelled or icon-only size, then resplits
        /// the items. The menu text is updated through RibbonView, so RibbonView must be set.
        /// </summary>
        internal void ChangeCommandLabelVisibility(bool isShowCommandLabel)
        {
            if (isShowCommandLabel)
            {
                sizeMode = RibbonElementSizeModes.Normal;
                ChangeSizeMode(true);
            }
            else
            {
                sizeMode = RibbonElementSizeModes.Small;
                ChangeSizeMode(false);
            }
            SplitqatItems(RibbonWidth);
            this.RibbonView!.QuickAccessToolBar.commandLabelMenuItem!.Text = sizeMode.Equals(RibbonElementSizeModes.Normal) ? RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") : RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ShowCommandLabels");
        }
        /// <summary>
        /// Main items become Small and overflowed items become Normal, so overflowed entries show
        /// their labels. Combo boxes and groups keep their current mode.
        /// </summary>
        internal void UpdateSizeModes()
        {
            foreach (FrameworkElement item in this.Items)
            {
                if (!(item is RibbonComboBox) && !(item is RibbonGroup))
                {
                    (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
                }
            }

            foreach (FrameworkElement item in overflowedItemsControl!.Items)
            {
                if (!(item is RibbonComboBox) && !(item is RibbonGroup))
                {
                    (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Normal;
                }
            }
        }

        /// <summary>
        /// Applies the label setting to content controls in both presenters. Turning labels on goes
        /// through ChangeSizeModeAsNormal, while turning them off forces Small.
        /// </summary>
        private void ChangeSizeMode(bool sizemode)
        {
            if (sizemode)
            {
                foreach (FrameworkElement item in this.Items)
                {
                    if ((item as ContentControl != null && item is IRibbonItem))
                    {
                        ChangeSizeModeAsNormal(item);
                    }
                }

                foreach (FrameworkElement item in overflowedItemsControl!.Items)
                {
                    if ((item as ContentControl != null && item is IRibbonItem))
                    {
                        ChangeSizeModeAsNormal(item);
                    }
                }
            }
            else
            {
                foreach (FrameworkElement item in this.Items)
                {
                    if (item as ContentControl != null && item is IRibbonItem)
                    {
                        (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
                    }
                }
                foreach (FrameworkElement item in overflowedItemsControl!.Items)
                {
                    if (item as ContentControl != null && item is IRibbonItem)
                    {
                        (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
                    }
                }
            }
        }
        /// <summary>
        /// A button whose Tag is a RibbonGroup stays icon-only even when labels are shown.
        /// </summary>
        private void ChangeSizeModeAsNormal(FrameworkElement item)
        {
            if (item as RibbonButton is RibbonButton ribbonButton && ribbonButton.Tag != null && ribbonButton.Tag!.GetType() == typeof(RibbonGroup))
            {
                (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Small;
            }
            else
            {
                (item as IRibbonElement)!.AllowedSizeModes = RibbonElementSizeModes.Normal;
            }
        }

        /// <summary>
        /// Copies a symbol, font or bitmap icon into a new 20 by 20 icon, because one icon element
        /// cannot sit in two places in the visual tree. Any other icon type yields null.
        /// </summary>
        internal IconElement GetIcon(FrameworkElement ribbonItem)
        {
            IconElement? icon = null;
            SymbolIcon? symbolIcon = (ribbonItem as IRibbonItem)!.Icon as SymbolIcon;
            if (symbolIcon != null)
            {
                icon = new SymbolIcon(symbolIcon.Symbol)
                {
                    Height = 20,
                    Width = 20
                };
            }
            else
            {
                FontIcon? fonticon = (ribbonItem as IRibbonItem)!.Icon as FontIcon;
                if (fonticon != null)
                {
                    icon = new FontIcon
                    {
                        FontFamily = fonticon.FontFamily,
                        Glyph = fonticon.Glyph!,
                        Height = 20,
                        Width = 20
                    };
                }
                else
                {
                    BitmapIcon? bitmapIcon = (ribbonItem as IRibbonItem)!.Icon as BitmapIcon;
                    if (bitmapIcon != null)
                    {
                        icon = new BitmapIcon
                        {
                            UriSource = bitmapIcon.UriSource,
                            Height = 20,
                            Width = 20
                        };
                    }
                }
            }
            return icon!;
        }

        /// <summary>
        /// Replaces the group at index in the master list with a RibbonButton that shows the icon
        /// of the group's first item, found by reflection on an Icon property. Clicking the button
        /// opens the group in a flyout. The two collection events from RemoveAt and Insert
        /// propagate the swap to Items.
        /// </summary>
        internal void CompressRibbonGroup(RibbonGroup ribbonGroup1, int index)
        {
            var ribbonButton = new RibbonButton();
            if (ribbonGroup1.Items.Count > 0)
            {
                var item = ribbonGroup1.Items[0];
                if (item!.GetType().GetProperty("Icon") != null)
                {
                    ribbonButton.Icon = GetIcon((item as FrameworkElement)!);
                }
            }
            if (ItemsInQATCollection.Count > 0)
            {
                ItemsInQATCollection.RemoveAt(index);
                // The collection handler removes the group from Items by element, so Items is
                // touched here only if the group is still there. The new button is inserted right
                // after at the same index.
                if (this.Items.Contains(ribbonGroup1))
                {
                    this.Items.Remove(ribbonGroup1);
                }
                ItemsInQATCollection.Insert(index, ribbonButton!);
            }
            var menuCommand = new StandardUICommand(StandardUICommandKind.None);
            menuCommand.ExecuteRequested += AddRibbonGroupAsRibbonButton_ExecuteRequested;
            ribbonButton.Command = menuCommand;
            ribbonButton.CommandParameter = (ribbonGroup1,ribbonButton);
        }

        /// <summary>
        /// The parameter is the value tuple set in CompressRibbonGroup, and a tuple of any other
        /// length or content is ignored.
        /// </summary>
        private void AddRibbonGroupAsRibbonButton_ExecuteRequested(XamlUICommand sender, ExecuteRequestedEventArgs args)
        {
            if (args.Parameter is ITuple tuple && tuple.Length == 2)
            {
                if (tuple[0] is RibbonGroup ribbonGroup)
                {
                    if (tuple[1] is RibbonButton ribbonButton)
                    {
                        // The shared flyout panel is refilled with the clicked group when it does
                        // not already show that group.
                        if (flyoutContent.Children.Count == 0 || flyoutContent.Children[0] != ribbonGroup)
                        {
                            flyoutContent.Children.Clear();
                            // Switches the group to its in-toolbar visual state before it is
                            // hosted in the flyout.
                            VisualStateManager.GoToState(ribbonGroup, "RibbonGroupInQAT", true);
                            flyoutContent.Children.Add(ribbonGroup);
                            flyoutForRibbonGroup.Content = flyoutContent;
                        }
                        flyoutForRibbonGroup.ShowAt(ribbonButton);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the master list in order and adds up item widths. In Small mode it also compresses
        /// any group it meets. Once the running width plus 35 reaches RibbonWidth, the item is
        /// moved into overflow. For example, with RibbonWidth 200 and buttons of 37 each, the fifth
        /// gives 185 + 35 = 220, so items from the fifth on overflow.
        /// </summary>
        private double RearrangingqatItems()
        {
            var width = (double)0;
            var space = 35;
            overFlowItems.Clear();
            for (var i = 0; i < ItemsInQATCollection!.Count; i++)
            {
                var element = ItemsInQATCollection![i];
                var w = (double)0;
                if (sizeMode.Equals(RibbonElementSizeModes.Small))
                {
                    w = CalculateItemWidthAsSmall(element);
                    if (element as RibbonGroup is RibbonGroup ribbonGroup)
                    {
                        CompressRibbonGroup(ribbonGroup, i);
                    }
                }
                else
                {
                    w = CalculateItemWidthAsNormal(element);
                }
                width += w;

                if ((width + space) >= RibbonWidth)
                {
                    if (!overFlowItems.Contains(element))
                    {
                        qatItems.Remove(element);
                        overFlowItems.Add(element);
                    }
                }
            }
                
            // The total includes the widths of overflowed items, and SplitqatItems compares it
            // against the ribbon width to choose which button to show.
            return width;
        }

        /// <summary>
        /// Records the width and, when the template parts exist and the width is non-zero, chooses
        /// between the customize button and the overflow button. If the total plus 35 reaches the
        /// width, the customize button moves into the overflow flyout's grid. The presenters are
        /// then rebuilt from Items and split again.
        /// </summary>
        internal void SplitqatItems(double width)
        {
            var space = 35;
            RibbonWidth = width;
            if (RibbonWidth != (double)0 && rootGrid != null && qatIcon != null && overflowIcon != null)
            {
                // The first RearrangingqatItems call only measures; it is skipped while RibbonView
                // is null, and the split that is kept comes from the second call below.
                if (this.RibbonView != null && (RearrangingqatItems() + space) >= RibbonWidth)
                {
                    if (rootGrid.Children.Contains(qatIcon))
                    {
                        rootGrid.Children.Remove(qatIcon);
                    }

                    if (!rootGrid.Children.Contains(overflowIcon))
                    {
                        rootGrid.Children.Add(overflowIcon);
                        (overflowPopup!.Content as Grid)!.Children.Add(qatIcon);
                    }
                }
                else
                {
                    if (rootGrid.Children.Contains(overflowIcon))
                    {
                        rootGrid.Children.Remove(overflowIcon);
                    }
                    if (!rootGrid.Children.Contains(qatIcon))
                    {
                        if ((overflowPopup!.Content as Grid)!.Children.Contains(qatIcon))
                        {
                            (overflowPopup!.Content as Grid)!.Children.Remove(qatIcon);
                        }
                        rootGrid.Children.Add(qatIcon);
                    }
                }
                qatItems!.Clear();
                overFlowItems.Clear();
                foreach (FrameworkElement item in this.Items)
                {
                    qatItems.Add(item);
                }
                RearrangingqatItems();
            }
        }
        /// <summary>
        /// Opens the flyout attached to the overflow button in the template.
        /// </summary>
        private void OnoverflowIconClick(object sender, RoutedEventArgs e)
        {
            FlyoutBase.ShowAttachedFlyout(overflowIcon);
        }

        /// <summary>
        /// Removes the element passed by the right-tap menu from the master list, whose handler
        /// also removes it from Items. The direct Items removal then covers an element that the
        /// handler left in place. Afterwards the items are resplit.
        /// </summary>
        private void RemoveItemFromQAT(XamlUICommand sender, ExecuteRequestedEventArgs args)
        {
            if (args.Parameter != null)
            {
                if (args.Parameter is ContentControl contentControl)
                {
                    ItemsInQATCollection.Remove(contentControl);
                    this.Items.Remove(contentControl);
                }
            }
            if (args.Parameter != null)
            {
                if (args.Parameter is RibbonComboBox comboBox)
                {
                    ItemsInQATCollection.Remove(comboBox);
                    this.Items.Remove(comboBox);
                }
            }
            SplitqatItems(RibbonWidth);
        }


        #region Disposable

        /// <summary>
        /// Disposes the Frameworkelements and events handlers
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the handlers added in the constructor, on load and to template parts and
        /// master-list elements, then disposes the more-commands dialog content. The handler
        /// references are nulled so that this pass runs once per part.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Loaded -= QuickAccessToolBar_Loaded;
                if (commandLabelMenuItem != null)
                {
                    commandLabelMenuItem.Click -= OnCommandLabelMenuItemClick;
                    commandLabelMenuItem = null;
                }
                if(qatPositionMenuItem != null)
                {
                    qatPositionMenuItem.Click -= OnQATPositionMenuItemClick;
                    qatPositionMenuItem = null;
                }
                if (overflowIcon != null)
                {
                    overflowIcon.Click -= OnoverflowIconClick;
                    overflowIcon = null;
                }
                foreach (FrameworkElement item in ItemsInQATCollection)
                {
                    item.RightTapped -= OnQATItem_RightTapped;
                }
                if (Items != null)
                {
                    Items.VectorChanged -= OnItemsCollectionChanged;
                }
                if (moreCommandDialogContent != null)
                {
                    moreCommandDialogContent.Dispose();
                    moreCommandDialogContent = null;
                }
                UnregisterPropertyChangedCallback(ItemsSourceProperty, itemsSourceProperty);
            }
        }

        #endregion
    }
}
