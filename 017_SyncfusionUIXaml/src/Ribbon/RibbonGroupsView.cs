/*
 * Hosts a tab's ribbon groups as an ItemsControl and drives the RibbonGroupsPanel found in its
 * template, along with horizontal scroll buttons and a simplified-mode overflow menu. Before
 * measuring, it copies the available size, the selected tab and the priority flag onto the panel,
 * so the panel's collapse and expand logic uses current values. When the items change, it decides
 * whether priority grouping applies and gives every group a Preference. On load it fills the
 * overflow flyout from groups that overflow at tab level. Size and scroll events keep the scroll
 * buttons' visibility in step with the scroll offset.
 */
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml;
using Syncfusion.UI.Xaml.Core;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Control = Microsoft.UI.Xaml.Controls.Control;

namespace Syncfusion.UI.Xaml.Ribbon
{

    /// <summary>
    /// Template parts are looked up by name and may be absent, so their uses are null-checked. The
    /// click handlers are the exception, and they are attached only when the scroll viewer exists.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RibbonGroupsView : ItemsControl,System.IDisposable
    {
        private RepeatButton groupScrollButtonLeft;

        private RepeatButton groupScrollButtonRight;

        private ScrollViewer groupViewScrollViewer;

        private ItemsPresenter groupItemsPresenter;

        /// <summary>
        /// Its flyout content is the ItemsControl that lists overflow groups in simplified mode.
        /// </summary>
        internal Button overflowButton;

        /// <summary>
        /// Found lazily in the visual tree and cached. Until it is found, measuring skips the
        /// panel.
        /// </summary>
        private RibbonGroupsPanel panel;


        private bool isPriorityGrouping;

        /// <summary>
        /// Set on each items change so that the next UpdatePanelProperties refreshes the panel's
        /// Tab.
        /// </summary>
        private bool isItemsChanged;

        /// <summary>
        /// Backs the overflow menu's ItemsSource and is rebuilt in place by
        /// PopulateRibbonMenuGroupView.
        /// </summary>
        internal IList<object> RibbonMenuGroupItems;

        /// <summary>
        /// Supplies SelectedTab to the panel. While it is null, the panel's Tab is not updated.
        /// </summary>
        internal SfRibbon Ribbon;

        public RibbonGroupsView()
        {
            // Lets the default style for this type supply the template whose named parts
            // OnApplyTemplate reads.
            this.DefaultStyleKey = typeof(RibbonGroupsView);
            this.RibbonMenuGroupItems = new List<object>();
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.groupScrollButtonLeft = GetTemplateChild("GroupScrollButtonLeft") as RepeatButton;
            this.groupScrollButtonRight = GetTemplateChild("GroupScrollButtonRight") as RepeatButton;
            this.groupViewScrollViewer = GetTemplateChild("GroupViewScrollViewer") as ScrollViewer;
            this.groupItemsPresenter = GetTemplateChild("GroupItemsPresenter") as ItemsPresenter;
            this.overflowButton = GetTemplateChild("OverflowButton") as Button;
            if (this.overflowButton != null)
            {
                var flyout = this.overflowButton.Flyout as Flyout;
                // Marks the flyout content as a menu for UI automation. This assumes the button's
                // flyout is a Flyout whose content is an ItemsControl.
                AutomationProperties.SetLocalizedControlType(flyout.Content as ItemsControl, "menu");
                flyout.Opened += OverflowDropDownOpened;
                flyout.Closed += OverflowDropDownClosed;
            }

            if (this.groupItemsPresenter != null)
            {
                this.groupItemsPresenter.SizeChanged += this.ItemsPresenterSizeChanged;
            }

            if (this.groupViewScrollViewer != null)
            {
                this.groupViewScrollViewer.Loaded += this.ScrollViewerLoaded;
                this.groupViewScrollViewer.ViewChanged += this.ScrollViewerViewChanged;

                // The scroll buttons are wired only when the scroll viewer exists, because both
                // click handlers call ChangeView on it.
                if (this.groupScrollButtonLeft != null)
                {
                    this.groupScrollButtonLeft.Click += this.ScrollLeftClick;
                }

                if (this.groupScrollButtonRight != null)
                {
                    this.groupScrollButtonRight.Click += this.ScrollRightClick;
                }
            }

            // Loaded fills the overflow menu, and SizeChanged refreshes scroll-button visibility.
            // Both are removed in Dispose.
            this.Loaded += this.RibbonGroupsViewLoaded;
            this.SizeChanged += this.RibbonGroupsViewSizeChanged;
        }

        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            if (this.panel == null)
            {
                this.panel = VisualTree.FindDescendant<RibbonGroupsPanel>(this);
            }

            if (this.panel != null)
            {
                this.UpdatePanelProperties();
                // Must be set before the panel measures, because the panel compares its desired
                // width with this size to decide on collapsing or expanding.
                this.panel.AvailableSize = availableSize;                
            }

            base.MeasureOverride(availableSize);
            // The panel is measured again with the same size after the base pass. The view then
            // claims the whole available size regardless of content.
            this.panel?.Measure(availableSize);
            return availableSize;
        }

        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
            // The flag is recomputed from scratch, so removing the last group with a set Priority
            // switches the panel back to width-based collapsing.
            isPriorityGrouping = false;
            isItemsChanged = true;
            if (this.AnyPriorityGroup())
            {
                isPriorityGrouping = true;
                this.AssignPreference();
            }          
            // The new flag reaches the panel at once. The Tab follows once both the panel and
            // Ribbon are available.
            this.UpdatePanelProperties();
        }
        void OverflowDropDownClosed(object sender, object e)
        {
            VisualStateManager.GoToState(this, "FlyoutClose", false);
        }

        void OverflowDropDownOpened(object sender, object e)
        {
            VisualStateManager.GoToState(this, "FlyoutOpen", false);
        }

        private void RibbonGroupsViewLoaded(object sender, RoutedEventArgs e)
        {
            this.PopulateRibbonMenuGroupView();
        }
        private void ItemsPresenterSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ChangeScrollButtonVisibility();
        }

        private void RibbonGroupsViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ChangeScrollButtonVisibility();
        }

        /// <summary>
        /// Changes the scroll-button visibility depending on the scrolling status.
        /// </summary>
        private void ChangeScrollButtonVisibility()
        {
            if (this.groupViewScrollViewer != null && this.groupScrollButtonRight != null && this.groupScrollButtonLeft != null)
            {
                if (this.groupViewScrollViewer.ScrollableWidth > 0)
                {
                    // Offsets are rounded to absorb fractional scrolling. Example: ScrollableWidth
                    // 120 with offset 119.6 rounds to 120, which hides the right button. An offset
                    // of 0.4 rounds to 0, which hides the left one.
                    this.groupScrollButtonLeft.Visibility = System.Math.Round(this.groupViewScrollViewer.HorizontalOffset) > 0 ? Visibility.Visible : Visibility.Collapsed;
                    this.groupScrollButtonRight.Visibility = this.groupViewScrollViewer.ScrollableWidth == System.Math.Round(this.groupViewScrollViewer.HorizontalOffset) ? Visibility.Collapsed : Visibility.Visible;
                }
                else
                {
                    // With nothing to scroll, both buttons are hidden.
                    this.groupScrollButtonRight.Visibility = Visibility.Collapsed;
                    this.groupScrollButtonLeft.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void ScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            this.ChangeScrollButtonVisibility();
        }

        private void ScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            this.ChangeScrollButtonVisibility();
        }

        /// <summary>
        /// Sets the horizontal offset of the viewport when the right-scroll button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Routed event arguments.</param>
        private void ScrollRightClick(object sender, RoutedEventArgs e)
        {
            // Moves one viewport width to the right, with vertical offset 0 and zoom factor 1.
            this.groupViewScrollViewer.ChangeView(this.groupViewScrollViewer.HorizontalOffset + this.groupViewScrollViewer.ViewportWidth, 0, 1);
        }

        /// <summary>
        /// Sets the horizontal offset of the viewport when the left-scroll button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Routed event arguments.</param>
        private void ScrollLeftClick(object sender, RoutedEventArgs e)
        {
            this.groupViewScrollViewer.ChangeView(this.groupViewScrollViewer.HorizontalOffset - this.groupViewScrollViewer.ViewportWidth, 0, 1);
        }

        internal void PopulateRibbonMenuGroupView()
        {
            // The mode comes from the nearest SfRibbon ancestor. Without one, or without the
            // overflow button, nothing changes.
            var owner = VisualTree.FindAscendant(this, typeof(SfRibbon)) as SfRibbon;

            if (owner != null && this.overflowButton != null)
            {
                if (owner.ActiveLayoutMode == LayoutMode.Normal)
                {
                    VisualStateManager.GoToState(this, "NormalMode", true);
                }
                else
                {
                    var ribbonMenu = (this.overflowButton.Flyout as Flyout)?.Content as ItemsControl;

                    // The menu's automation name is the selected tab's header text, or empty when
                    // there is none.
                    AutomationProperties.SetName(ribbonMenu as ItemsControl, $"{owner.SelectedTab?.Header}");
                    // ItemsSource is detached before the list is cleared and refilled. The same
                    // list is then assigned again so the menu picks up the new contents.
                    ribbonMenu.ItemsSource = null;
                    this.RibbonMenuGroupItems.Clear();
                    // Every item is expected to be a RibbonGroup. Only groups whose overflow mode
                    // is TabLevel are offered, and a group that adds no items to its overflow
                    // group is left out.
                    foreach (RibbonGroup group in this.Items)
                    {
                        if (group.OverflowItemDisplayMode == OverFlowItemDisplayMode.TabLevel)
                        {
                            var overflowGroup = new RibbonOverflowMenuGroup();
                            if (group.Header != null)
                            {
                                overflowGroup.Title = group.Header.ToString();
                            }

                            group.PopulateOverflowMenuItems(overflowGroup, this.overflowButton);
                            if (overflowGroup.Items.Count > 0)
                            {
                                this.RibbonMenuGroupItems.Add(overflowGroup);
                            }
                        }
                    }

                    ribbonMenu.ItemsSource = this.RibbonMenuGroupItems;
                    VisualStateManager.GoToState(this, "SimplifiedMode", true);
                }
            }
        }

        internal void UpdateItemsLayoutMode(LayoutMode layoutMode)
        {
            // Forwards the layout mode to every group so each can switch its own items.
            foreach (RibbonGroup item in this.Items)
            {
                item.UpdateLayoutMode(layoutMode);
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // Each part is unhooked and its field set to null, so a second call skips it. The
            // overflow button also loses its flyout.
            if (disposing)
            {
                if (this.groupScrollButtonLeft != null)
                {
                    this.groupScrollButtonLeft.Click -= this.ScrollLeftClick;
                    this.groupScrollButtonLeft = null;
                }

                if (this.groupScrollButtonRight != null)
                {
                    this.groupScrollButtonRight.Click -= this.ScrollRightClick;
                    this.groupScrollButtonRight = null;
                }

                if (this.groupViewScrollViewer != null)
                {
                    this.groupViewScrollViewer.Loaded -= this.ScrollViewerLoaded;
                    this.groupViewScrollViewer.ViewChanged -= this.ScrollViewerViewChanged;
                    this.groupViewScrollViewer = null;
                }

                if (this.groupItemsPresenter != null)
                {
                    this.groupItemsPresenter.SizeChanged -= this.ItemsPresenterSizeChanged;
                    this.groupItemsPresenter = null;
                }

                if (this.overflowButton != null)
                {
                    (this.overflowButton.Flyout as Flyout).Opened -= this.OverflowDropDownOpened;
                    (this.overflowButton.Flyout as Flyout).Closed -= this.OverflowDropDownClosed;
                    this.overflowButton.Flyout = null;
                    this.overflowButton = null;
                }

                this.ItemsSource = null;
                this.RibbonMenuGroupItems?.Clear();
                this.RibbonMenuGroupItems = null;
                this.Loaded -= this.RibbonGroupsViewLoaded;
                this.SizeChanged -= this.RibbonGroupsViewSizeChanged;
            }
        }

        internal void ResetGroupsState()
        {
            // Asks each group to reset the state of its items.
            foreach (RibbonGroup group in this.Items)
            {
                group.ResetItemsState();
            }
        }

        /// <summary>
        /// Called from both OnItemsChanged and MeasureOverride. Example: if items change while
        /// Ribbon is null, isItemsChanged stays true, and the Tab is assigned on the first later
        /// call where Ribbon is set. IsPriorityGrouping is copied on every call.
        /// </summary>
        private void UpdatePanelProperties()
        {
            if (this.panel == null)
            {
                this.panel = VisualTree.FindDescendant<RibbonGroupsPanel>(this);
            }

            if (this.panel != null)
            {
                if (isItemsChanged && this.Ribbon != null)
                {
                    this.panel.Tab = this.Ribbon.SelectedTab;
                    isItemsChanged = false;
                }
                this.panel.IsPriorityGrouping = this.isPriorityGrouping;
            }
        }
    
        private bool AnyPriorityGroup()
        {
            var anyPriority = false;
            foreach (RibbonGroup group in this.Items)
            {
                // Only a value set locally on the group counts. A group left at the property
                // default does not turn priority grouping on.
                if (group.ReadLocalValue(RibbonGroup.PriorityProperty) != DependencyProperty.UnsetValue)
                {
                    anyPriority = true;
                    break;
                }
            }

            return anyPriority;
        }

        private void AssignPreference()
        {
            // Items is non-empty here, because this runs only after AnyPriorityGroup found a
            // group, so Max never sees an empty sequence. The maximum covers every group's
            // Priority, unset ones included.
            var maximumPriority = this.Items.Select(item => (item as RibbonGroup).Priority).Max();
            foreach (RibbonGroup item in this.Items)
            {
                item.Preference = item.Priority;
                if (item.ReadLocalValue(RibbonGroup.PriorityProperty) == DependencyProperty.UnsetValue)
                {
                    // Unset groups get numbers above the maximum in item order, so they sort after
                    // every prioritized group in the panel's expand order. Example: with set
                    // priorities 2 and 5 and two unset groups whose default is lower, the maximum
                    // is 5, and the unset groups get 6 and 7.
                    item.Preference = ++maximumPriority;
                }
            }
        }
    }
}
