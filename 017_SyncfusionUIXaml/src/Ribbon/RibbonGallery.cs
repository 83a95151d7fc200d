/*
 * Implements a ribbon gallery that shows its items inline in a scrollable wrap grid and, when
 * expanded, in a resizable popup where entries of the Items list are grouped by GroupName. Items
 * come from the Items list when it is non-empty and from ItemsSource otherwise. UpdateItemsSource
 * hands that source to one of the two item views and clears the other, depending on IsExpanded.
 * The ribbon drives ActiveSizeMode and ActiveLayoutMode, which pick visual states, height and
 * items per row, with AllowedSizeModes limiting the mode. Scroll buttons step one row at a time,
 * and on load and popup close the selection is scrolled back into view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Syncfusion.UI.Xaml.Core;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// A class representing a Ribbon gallery that contains <see cref="RibbonGalleryGroup"/> and <see cref="RibbonGalleryItem"/>
    /// elements.
    /// </summary>
    public class RibbonGallery : Control, IRibbonElement, IRibbonItem, IDisposable
    {
        /// <summary>
        /// Popup template part; its Child Grid is the element that gets themed on Loading, resized
        /// by the thumb, and has its height reset on collapse.
        /// </summary>
        internal Popup galleryPopup;
        /// <summary>
        /// Items view inside the popup; it receives grouped or raw items only while IsExpanded is
        /// true and is the search root for arrow-key focus moves.
        /// </summary>
        internal RibbonGalleryItemsView galleryPopupItemsView;
        /// <summary>
        /// Toggles IsExpanded on click; kept internal so other ribbon code can reach it.
        /// </summary>
        internal Button expandButton;
        /// <summary>
        /// Scroll buttons move the inline view by one ItemHeight; their enabled state is set only
        /// by EnableScrollButtonInteraction.
        /// </summary>
        private RepeatButton scrollButtonUp;
        private RepeatButton scrollButtonDown;
        /// <summary>
        /// Scroll viewer around the inline items view; its offsets drive button state,
        /// lastVisibleItemOffset and scrolling to the selection.
        /// </summary>
        private ScrollViewer galleryViewScrollViewer;
        /// <summary>
        /// Thumb whose drag deltas resize the popup's Grid.
        /// </summary>
        private Thumb popupResizeThumb;
        /// <summary>
        /// Inline items view used while collapsed; when its ItemsPanelRoot is an ItemsWrapGrid,
        /// that grid gets item size and items per row from UpdateItemSize.
        /// </summary>
        private RibbonGalleryItemsView galleryItemsView;
        /// <summary>
        /// Explicit heights set by OnActiveLayoutModePropertyChanged.
        /// </summary>
        private const int LARGEMODEHEIGHT = 104;
        private const int SMALLMODEHEIGHT = 36;
        /// <summary>
        /// Vertical offset recorded whenever the inline view is scrollable and the buttons are
        /// refreshed; UpdateSelectedItemToView restores it when nothing is selected and then resets
        /// it, so 0 means nothing is remembered.
        /// </summary>
        private double lastVisibleItemOffset;
        /// <summary>
        /// Token returned when the ActiveLayoutMode callback is registered on the ancestor ribbon;
        /// Dispose passes it back to unregister.
        /// </summary>
        private long activeLayoutModeToken;
        /// <summary>
        /// Backing value of IRibbonElement.ActiveSizeMode; UpdateItemSize and
        /// UpdateSelectedItemToView read it directly to decide whether a row holds one item (Small)
        /// or MaxColumnCount items.
        /// </summary>
        private SizeMode activeSizeMode;

        SizeMode IRibbonElement.ActiveSizeMode
        {
            get { return activeSizeMode; }
            set
            {
                // Re-entrant: ValidateActiveSizeMode, reached through OnSizeModeChanged, may
                // assign this property again; the inequality check ends the chain once an allowed
                // mode is set, and the outer call then reapplies the state for that mode.
                if (activeSizeMode != value)
                {
                    activeSizeMode = value;
                    OnActiveSizeModePropertyChanged();
                }
            }
        }


        #region Public Properties


        /// <summary>
        /// A property that stores the source of items to the Ribbon Gallery displayed.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(RibbonGallery),
            new PropertyMetadata(default, OnItemsSourceChanged));

        /// <summary>
        /// A property that holds the style to be applied to each item in the ribbon gallery.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register(nameof(ItemContainerStyle), typeof(Style), typeof(RibbonGallery), new PropertyMetadata(default));

        /// <summary>
        /// A property that holds the template to be applied to each item in the ribbon gallery. 
        /// This property does not support selecting item templates by condition.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(RibbonGallery), new PropertyMetadata(default));

        /// <summary>
        /// A property that stores the Ribbon Gallery items.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register(nameof(Items), typeof(List<RibbonGalleryItem>), typeof(RibbonGallery),
            new PropertyMetadata(default));

        /// <summary>
        /// A property that stores the width of the Items in the Ribbon Gallery.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(nameof(ItemWidth), typeof(double), typeof(RibbonGallery),
            new PropertyMetadata(88d, OnItemSizePropertyChanged));

        /// <summary>
        /// A property that stores the height of the Items in the Ribbon Gallery.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(double), typeof(RibbonGallery),
            new PropertyMetadata(28d, OnItemSizePropertyChanged));

        /// <summary>
        /// A property that stores the currently selected Ribbon Gallery item.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(RibbonGallery),
            new PropertyMetadata(default, OnSelectedItemChanged));

        /// <summary>
        /// A property that stores the value whether the Ribbon Gallery is expanded or not. (i.e.)
        /// this is <c>true</c> when the Ribbon Gallery is opened in popup and <c>false</c> when the popup is closed.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(RibbonGallery),
            new PropertyMetadata(false, OnIsExpandedChanged));

        /// <summary>
        /// A property that stores the maximum  number of item columns displayed in the Ribbon Gallery.
        /// </summary>
        public static readonly DependencyProperty MaxColumnCountProperty =
            DependencyProperty.Register(nameof(MaxColumnCount), typeof(int), typeof(RibbonGallery),
            new PropertyMetadata(5, OnItemSizePropertyChanged));

        /// <summary>
        /// Gets or sets a value that specifies how the Ribbon gallery items are displayed in the popup.
        /// </summary>
        public static readonly DependencyProperty DisplayOptionsProperty =
            DependencyProperty.Register(nameof(DisplayOptions), typeof(DisplayOptions), typeof(RibbonGallery),
            new PropertyMetadata(DisplayOptions.Simplified));

        /// <summary>
        /// A property that stores the allowed ribbon size mode.
        /// </summary>
        public static readonly DependencyProperty AllowedSizeModesProperty =
            DependencyProperty.Register(nameof(AllowedSizeModes), typeof(RibbonElementSizeModes), typeof(RibbonGallery),
            new PropertyMetadata(RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large, OnAllowedSizeModesChanged));

        /// <summary>
        /// A property that stores the Ribbon Gallery icon.
        /// </summary>
        public IconElement Icon { get; set; }

        /// <summary>
        /// A property that stores the <see cref="SfRibbon"/> instance with which this ribbon gallery is associated.
        /// </summary>
        private SfRibbon Ribbon { get; set; }

		/// <summary>
		/// A property that stores the <see cref="Microsoft.UI.Xaml.Controls.ToolTip"/> object for the Ribbon Gallery.
		/// </summary>
		public static readonly DependencyProperty ScreenTipProperty =
			DependencyProperty.Register(nameof(ScreenTip), typeof(ScreenTip), typeof(RibbonGallery),
			new PropertyMetadata(default, OnScreenTipChanged));

		/// <summary>
		/// Gets or sets a value that specifies a <see cref="Microsoft.UI.Xaml.Controls.ToolTip"/> object for the Ribbon Gallery.
		/// </summary>
		public ScreenTip ScreenTip
		{
			get { return (ScreenTip)GetValue(ScreenTipProperty); }
			set { SetValue(ScreenTipProperty, value); }
		}

		/// <summary>
		/// A property that stores the Ribbon Gallery items.
		/// </summary>
		public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        /// <summary>
        /// A property that holds the style to be applied to each item in the ribbon gallery.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// A property that holds the template to be applied to each item in the ribbon gallery.
        /// <para>This property does not support selecting item templates by condition</para>
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// A property that stores the Ribbon Gallery items.
        /// </summary>
        public IList<RibbonGalleryItem> Items
        {
            get { return (IList<RibbonGalleryItem>)GetValue(ItemsProperty); }
            internal set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// A property that stores the width of the Items in the Ribbon Gallery.
        /// </summary>
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// A property that stores the height of the Items in the Ribbon Gallery.
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// A property that stores the currently selected Ribbon Gallery item.
        /// </summary>
        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// A property that stores the value whether the Ribbon Gallery is expanded or not. (i.e.)
        /// this is <c>true</c> when the Ribbon Gallery is opened in popup and <c>false</c> when the popup is closed.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            internal set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum  number of item columns displayed in the Ribbon Gallery.
        /// </summary>
        public int MaxColumnCount
        {
            get { return (int)GetValue(MaxColumnCountProperty); }
            set { SetValue(MaxColumnCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies how the Ribbon gallery items are displayed in the popup.
        /// </summary>
        public DisplayOptions DisplayOptions
        {
            get { return (DisplayOptions)GetValue(DisplayOptionsProperty); }
            set { SetValue(DisplayOptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the allowed ribbon size mode.
        /// </summary>
        public RibbonElementSizeModes AllowedSizeModes
        {
            get { return (RibbonElementSizeModes)GetValue(AllowedSizeModesProperty); }
            set { SetValue(AllowedSizeModesProperty, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// An event that triggers when the selection is changed in the gallery for ribbon gallery.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// An event that triggers when the pointer was moved over the gallery's items.
        /// </summary>
        public event EventHandler<RibbonRoutedEventArgs> ItemPointerEnter;

        /// <summary>
        /// An event that triggers when the pointer was exits the gallery's item.
        /// </summary>
        public event EventHandler<RibbonRoutedEventArgs> ItemPointerExit;

        /// <summary>
        /// Creates an instance of <see cref="RibbonGallery"/>.
        /// </summary>
        public RibbonGallery()
            : base()
        {
            // Each instance gets its own list, so the Items.Any() checks in UpdateItemsSource and
            // UpdateSelectedItemToView have a collection to test from the start.
            Items = new List<RibbonGalleryItem>();
            DefaultStyleKey = typeof(RibbonGallery);
        }

        /// <summary>
        /// Raises ItemPointerEnter with the gallery as sender and the given args passed through
        /// unchanged.
        /// </summary>
        internal void ActiveEvent(RibbonRoutedEventArgs eventArgs)
        {
            ItemPointerEnter?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Raises ItemPointerExit the same way ActiveEvent raises ItemPointerEnter.
        /// </summary>
        internal void DeactiveEvent(RibbonRoutedEventArgs eventArgs)
        {
            ItemPointerExit?.Invoke(this, eventArgs);
        }

        #endregion

        #region Control Events

        /// <summary>
        /// OnSizeModeChanged does nothing before IsLoaded is true, so the size-mode visual state
        /// and column count are first applied here; the selection is then scrolled into view.
        /// </summary>
        private void RibbonGalleryLoaded(object sender, RoutedEventArgs e)
        {
            OnSizeModeChanged();
            UpdateSelectedItemToView();
        }

        /// <summary>
        /// Sets the scroll buttons' initial enabled state once the viewer has a measured
        /// ScrollableHeight.
        /// </summary>
        private void ScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            EnableScrollButtonInteraction();
        }

        void ScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // Every view change, including intermediate animation frames, re-evaluates the buttons
            // and refreshes lastVisibleItemOffset.
            EnableScrollButtonInteraction();

            // Only after scrolling settles, and only for ItemsSource-bound galleries, is the
            // selected container looked up again.
            if (!e.IsIntermediate && ItemsSource is not null)
            {
                UpdateSelectedItem();
            }
        }

        private void ScrollUpClick(object sender, RoutedEventArgs e)
        {
            // Steps from the rounded offset by one row, e.g. offset 27.8 with ItemHeight 28 gives
            // 28 - 28 = 0; ChangeView keeps zoom at 1.
            var verticalOffset = Math.Round(galleryViewScrollViewer.VerticalOffset) - ItemHeight;
            galleryViewScrollViewer.ChangeView(0d, verticalOffset, 1f);
        }

        private void ScrollDownClick(object sender, RoutedEventArgs e)
        {
            // Same step downward, e.g. offset 56 with ItemHeight 28 gives 84.
            var verticalOffset = Math.Round(galleryViewScrollViewer.VerticalOffset) + ItemHeight;
            galleryViewScrollViewer.ChangeView(0d, verticalOffset, 1f);
        }

        private void RibbonGalleryExpandButtonClick(object sender, RoutedEventArgs e)
        {
            // Toggling runs OnIsExpandedChanged, which moves the items between views and switches
            // the PopupOpen or PopupClose state.
            IsExpanded = !IsExpanded;
        }

        private void RibbonGalleryPopupLoading(FrameworkElement sender, object args)
        {
            // Gives the popup's root Grid the gallery's actual theme before it is shown, so popup
            // content matches the gallery.
            var gridLayout = galleryPopup.Child as Grid;
            if (gridLayout is not null)
            {
                gridLayout.RequestedTheme = ActualTheme;
            }
        }

        private void RibbonGalleryPopupClosed(object sender, object e)
        {
            // UpdateSelectedItemToView sets IsExpanded to false, so a popup that closes without
            // the expand button still returns its items to the inline view and rescrolls to the
            // selection.
            UpdateSelectedItemToView();
        }

        private void ResizeThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            var gridLayout = galleryPopup.Child as Grid;
            if (gridLayout is not null)
            {
                // Width follows the drag but never drops below the gallery's own width.
                gridLayout.Width = Math.Max(gridLayout.ActualWidth + e.HorizontalChange, ActualWidth);
                // Height never drops below one item row plus the thumb, e.g. a 200-high grid
                // dragged by -250 gets clamped to 28 + thumb height with the default ItemHeight.
                gridLayout.Height = Math.Max(gridLayout.ActualHeight + e.VerticalChange, ItemHeight + popupResizeThumb.Height);
            }
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Setting SelectedItem runs OnSelectedItemChanged, which updates the inline view and
        /// raises SelectionChanged.
        /// </summary>
        internal void UpdateSelectedItem(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        #endregion

        #region Control Overrides
        protected override void OnApplyTemplate()
        {
            // The same accelerator handler is attached to the control here and to the popup Grid
            // below, so arrow keys are handled in both places.
            Loaded += RibbonGalleryLoaded;
            ProcessKeyboardAccelerators += RibbonGalleryProcessKeyboardAccelerators;

            galleryViewScrollViewer = GetTemplateChild("GalleryViewScrollViewer") as ScrollViewer;
            scrollButtonUp = GetTemplateChild("ScrollButtonUp") as RepeatButton;
            scrollButtonDown = GetTemplateChild("ScrollButtonDown") as RepeatButton;
            expandButton = GetTemplateChild("ExpandButton") as Button;
            galleryPopupItemsView = GetTemplateChild("GalleryPopupItemsView") as RibbonGalleryItemsView;
            galleryItemsView = GetTemplateChild("GalleryItemsView") as RibbonGalleryItemsView;
            popupResizeThumb = GetTemplateChild("PopupResizeThumb") as Thumb;
            galleryPopup = GetTemplateChild("GalleryPopup") as Popup;

            // The ancestor lookup runs only while no ribbon is known; a found ribbon is kept for
            // later template applications and for Dispose.
            if (Ribbon is null)
            {
                Ribbon = this.FindAscendant<SfRibbon>();
            }

            if (Ribbon is not null)
            {
                // The returned token is stored so Dispose can unregister this callback.
                activeLayoutModeToken = Ribbon.RegisterPropertyChangedCallback(SfRibbon.ActiveLayoutModeProperty, OnActiveLayoutModePropertyChanged);
            }

            if (galleryViewScrollViewer is not null)
            {
                galleryViewScrollViewer.Loaded += ScrollViewerLoaded;
                galleryViewScrollViewer.ViewChanged += ScrollViewerViewChanged;
            }

            if (galleryPopup is not null)
            {
                ((galleryPopup.Child as Grid)).Translation += new Vector3(0, 0, 16);
                (galleryPopup.Child as Grid).ProcessKeyboardAccelerators += RibbonGalleryProcessKeyboardAccelerators;
                // Loading applies the theme before the popup shows; Closed restores the collapsed
                // view and the scroll position.
                galleryPopup.Loading += RibbonGalleryPopupLoading;
                galleryPopup.Closed += RibbonGalleryPopupClosed;
            }

            if (scrollButtonDown is not null)
            {
                scrollButtonDown.Click += ScrollDownClick;
            }

            if (scrollButtonUp is not null)
            {
                scrollButtonUp.Click += ScrollUpClick;
            }

            if (expandButton is not null)
            {
                expandButton.Click += RibbonGalleryExpandButtonClick;
            }

            if (galleryItemsView is not null)
            {
                // Both item views receive a reference to this gallery.
                galleryItemsView.UpdateRibbonGallery(this);
            }

            if (galleryPopupItemsView is not null)
            {
                galleryPopupItemsView.UpdateRibbonGallery(this);
            }

            if (popupResizeThumb is not null)
            {
                popupResizeThumb.DragDelta += ResizeThumbDragDelta;
            }

            // Placed after both item views are resolved, because UpdateItemsSource does nothing
            // until both exist; items set before the template was applied reach a view here.
            UpdateItemsSource();

            base.OnApplyTemplate();
        }

        private void RibbonGalleryProcessKeyboardAccelerators(UIElement sender, ProcessKeyboardAcceleratorEventArgs args)
		{
			// While collapsed, accelerator processing is left untouched; while expanded, every
			// accelerator is marked handled, so none fire while the popup is open.
			if (IsExpanded)
            {
				args.Handled = true;

				// A plain object placeholder means keys other than the four arrows leave nothing
				// that is a RibbonGalleryItem, so focus stays where it is.
				var nextElement = new object();
                // Limiting the search root to the popup items view keeps arrow navigation inside
                // the popup.
                var findNextElementOptions = new FindNextElementOptions()
                {
                    SearchRoot = galleryPopupItemsView,
                };

				switch (args.Key)
				{
					case Windows.System.VirtualKey.Left:
						nextElement = FocusManager.FindNextElement(FocusNavigationDirection.Left, findNextElementOptions);
						break;
					case Windows.System.VirtualKey.Right:
						nextElement = FocusManager.FindNextElement(FocusNavigationDirection.Right, findNextElementOptions);
						break;
					case Windows.System.VirtualKey.Up:
						nextElement = FocusManager.FindNextElement(FocusNavigationDirection.Up, findNextElementOptions);
						break;
					case Windows.System.VirtualKey.Down:
						nextElement = FocusManager.FindNextElement(FocusNavigationDirection.Down, findNextElementOptions);
						break;
				}

				// Focus moves only when the next element is a gallery item; group headers or other
				// elements found in that direction are ignored.
				if (nextElement is RibbonGalleryItem galleryItem  )
				{
                    galleryItem.Focus(FocusState.Keyboard);
                }

				return;
			}
		}
		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonGalleryAutomationPeer(this);
        }
        #endregion

        #region Dependency Handlers

        /// <summary>
        /// Registered on the ancestor SfRibbon in OnApplyTemplate, so sender is that ribbon.
        /// </summary>
        void OnActiveLayoutModePropertyChanged(
            DependencyObject sender, DependencyProperty dp)
        {
            // The normal layout gives the gallery a height of 104; every other layout mode gives
            // 36.
            LayoutMode layoutMode = (sender as SfRibbon).ActiveLayoutMode;
            Height = (layoutMode == LayoutMode.Normal) ? LARGEMODEHEIGHT : SMALLMODEHEIGHT;
        }

        /// <summary>
        /// Shared by ItemWidth, ItemHeight and MaxColumnCount; it acts only once the inline view's
        /// panel exists as an ItemsWrapGrid, otherwise the values are applied later by
        /// OnSizeModeChanged.
        /// </summary>
        private static void OnItemSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonGallery ribbonGallery = d as RibbonGallery;
            if ((ribbonGallery.galleryItemsView?.ItemsPanelRoot as ItemsWrapGrid) is ItemsWrapGrid itemsWrapGrid)
            {
                ribbonGallery.UpdateItemSize(itemsWrapGrid);
            }
        }

        /// <summary>
        /// Reassigns sources to the item views for the current IsExpanded state.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RibbonGallery)d).UpdateItemsSource();
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonGallery ribbonGallery = d as RibbonGallery;
            if (ribbonGallery.galleryItemsView is not null)
            {
                // The inline view receives the item itself here, while UpdateSelectedItem later
                // assigns the container from ContainerFromItem.
                ribbonGallery.galleryItemsView.SelectedItem = e.NewValue;
            }
            // Removed and added lists each hold exactly one entry, which may be null, e.g. first
            // selection gives removed [null], added [item].
            var selectionChangedEventArgs = new SelectionChangedEventArgs(new List<object>() { e.OldValue }, new List<object>() { e.NewValue });
            ribbonGallery.SelectionChanged?.Invoke(ribbonGallery, selectionChangedEventArgs);
        }

        /// <summary>
        /// Forwards to the instance method, which swaps the item sources and the popup visual
        /// state.
        /// </summary>
        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RibbonGallery)d).OnIsExpandedChanged();
        }

        private void OnActiveSizeModePropertyChanged()
        {

            OnSizeModeChanged();
        }

        /// <summary>
        /// Narrowing the allowed modes immediately moves ActiveSizeMode to an allowed one.
        /// </summary>
        private static void OnAllowedSizeModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RibbonGallery)d).ValidateActiveSizeMode();
        }

		/// <summary>
		/// Forwards to OnScreenTipCalled to attach the new tip.
		/// </summary>
		private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RibbonGallery)d).OnScreenTipCalled();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Each disallowed mode falls back in a fixed order: Normal tries Large then Small, Large
		/// tries Normal then Small, Small tries Large then Normal. Example: active Normal with
		/// AllowedSizeModes = Small | Large becomes Large. If no flag is allowed, the mode is left
		/// unchanged.
		/// </summary>
		private void ValidateActiveSizeMode()
        {
            IRibbonElement ribbonElement = this;

            if (ribbonElement.ActiveSizeMode == SizeMode.Normal)
            {
                var sizeValidated = AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal);

                if (!sizeValidated)
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                        ribbonElement.ActiveSizeMode = SizeMode.Large;
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                        ribbonElement.ActiveSizeMode = SizeMode.Small;
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Large)
            {
                var sizeValidated = AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large);

                if (!sizeValidated)
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                        ribbonElement.ActiveSizeMode = SizeMode.Normal;
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                        ribbonElement.ActiveSizeMode = SizeMode.Small;
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Small)
            {
                var sizeValidated = AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small);

                if (!sizeValidated)
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                        ribbonElement.ActiveSizeMode = SizeMode.Large;
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                        ribbonElement.ActiveSizeMode = SizeMode.Normal;
                }
            }
        }

        private void OnIsExpandedChanged()
        {
            // Sources are swapped before the visual state changes, so the popup view already holds
            // its items when PopupOpen is applied.
            UpdateItemsSource();
            if (IsExpanded)
            {
                UpdateVisualState("PopupOpen");
                 // Turns the current rendered width into an explicit Width.
                 Width = ActualWidth;
            }
            else
            {
                // Only the popup Grid's height returns to auto (NaN); a width set by the thumb
                // stays.
                UpdateVisualState("PopupClose");
                (galleryPopup.Child as Grid).Height = double.NaN;
            }
        }

        void UpdateItemsSource()
        {
            // Does nothing until both item views exist, so calls made before OnApplyTemplate are
            // no-ops.
            if (galleryItemsView is not null && galleryPopupItemsView is not null)
            {
                if (!IsExpanded)
                {
                    // While collapsed, the popup view is emptied and the inline view shows Items
                    // when non-empty, otherwise ItemsSource.
                    galleryPopupItemsView.ItemsSource = null;
                    galleryItemsView.ItemsSource = Items.Any() ?
                        (Items) :
                        (ItemsSource);
                }
                else
                {
                    // While expanded, the inline view is emptied and only the popup view holds
                    // items.
                    galleryItemsView.ItemsSource = null;
                    if (Items.Any())
                    {
                        // Items are grouped by GroupName into a grouped collection view, e.g.
                        // items with GroupNames A, B, A give two groups, A with two items and B
                        // with one; an ItemsSource is shown ungrouped.
                        var source = new CollectionViewSource()
                        {
                            Source = Items.GroupBy(galleryItem => galleryItem.GroupName),
                            IsSourceGrouped = true,
                        };
                        galleryPopupItemsView.ItemsSource = source.View;
                    }
                    else
                    {
                        galleryPopupItemsView.ItemsSource = ItemsSource;
                    }
                }
            }
        }

        /// <summary>
        /// Applies ItemWidth and ItemHeight to the wrap grid and, only while collapsed, sets items
        /// per row: 1 in Small mode, otherwise MaxColumnCount (5 by default).
        /// </summary>
        internal void UpdateItemSize(ItemsWrapGrid itemsWrapGrid)
        {
            itemsWrapGrid.ItemWidth = ItemWidth;
            itemsWrapGrid.ItemHeight = ItemHeight;
            if (!IsExpanded)
            {
                var isSmallSizeMode = activeSizeMode == SizeMode.Small;
                itemsWrapGrid.MaximumRowsOrColumns = isSmallSizeMode ? 1 : MaxColumnCount;
            }

            // Layout is forced first so ScrollableHeight reflects the new item size before the
            // buttons are re-evaluated.
            galleryViewScrollViewer.UpdateLayout();
            EnableScrollButtonInteraction();
        }

        /// <summary>
        /// Selects the realized container of SelectedItem in whichever view is active;
        /// ContainerFromItem yields null for an item that has no container.
        /// </summary>
        internal void UpdateSelectedItem()
        {
            if (!IsExpanded)
                galleryItemsView.SelectedItem = galleryItemsView.ContainerFromItem(SelectedItem);
            else
                galleryPopupItemsView.SelectedItem = galleryPopupItemsView.ContainerFromItem(SelectedItem);
        }

        internal void UpdateSelectedItemToView()
        {
            // Collapsing here runs OnIsExpandedChanged on a real change, putting items back in the
            // inline view before layout and offsets are computed.
            IsExpanded = false;

            galleryViewScrollViewer.UpdateLayout();
            // With no selection, the last remembered scroll offset is restored once and then
            // forgotten.
            if (SelectedItem is null && lastVisibleItemOffset != 0d)
            {
                galleryViewScrollViewer.ChangeView(0d, lastVisibleItemOffset, 1f);
                lastVisibleItemOffset = 0d;
            }
            else
            {
                var ribbonGalleryItemIndex = 0;
                if (SelectedItem is not null)
                {
                    // Rows hold one item in Small mode and MaxColumnCount items otherwise; integer
                    // division turns the item index into a row index.
                    var noOfRows = activeSizeMode == SizeMode.Small ? 1 : MaxColumnCount;
                    // Items entries are looked up in Items; an ItemsSource item is looked up among
                    // the inline view's Items.
                    if (Items.Any() && Items.Contains(SelectedItem))
                        ribbonGalleryItemIndex = Items.IndexOf((RibbonGalleryItem)SelectedItem) / noOfRows;
                    else
                        ribbonGalleryItemIndex = galleryItemsView.Items.IndexOf(SelectedItem) / noOfRows;
                }

                // Example: MaxColumnCount 5, selected index 12 gives row 2, so offset 2 * 28 = 56
                // with the default ItemHeight.
                var verticalOffset = ribbonGalleryItemIndex * ItemHeight;
                galleryViewScrollViewer.ChangeView(null, verticalOffset, 1f);
                // At offset 0 the buttons are refreshed directly instead of waiting for a view
                // change.
                if (verticalOffset == 0)
                    EnableScrollButtonInteraction();
            }

            // For ItemsSource-bound galleries the selected container is also synchronized in the
            // view.
            if (ItemsSource is not null)
            {
                UpdateSelectedItem();
            }
        }

        private void EnableScrollButtonInteraction()
        {
            // Runs only while collapsed and only when the scroll viewer and both buttons exist.
            if (!IsExpanded && galleryViewScrollViewer is not null && scrollButtonUp is not null && scrollButtonDown is not null)
            {
                if (galleryViewScrollViewer.ScrollableHeight > 0d)
                {
                    // Offsets are rounded so fractional values count as the edge, e.g.
                    // ScrollableHeight 56 with offset 55.6 rounds to 56 and disables the down
                    // button.
                    scrollButtonUp.IsEnabled = Math.Round(galleryViewScrollViewer.VerticalOffset) > 0;
                    scrollButtonDown.IsEnabled = Math.Round(galleryViewScrollViewer.ScrollableHeight) != Math.Round(galleryViewScrollViewer.VerticalOffset);
                    // Any scrollable refresh records the offset that UpdateSelectedItemToView may
                    // restore later.
                    lastVisibleItemOffset = galleryViewScrollViewer.VerticalOffset;
                }
                else
                {
                    // With no scrollable height (e.g. all items fit in one visible block) both
                    // buttons are disabled.
                    scrollButtonUp.IsEnabled = false;
                    scrollButtonDown.IsEnabled = false;
                }
            }
        }

        private void OnSizeModeChanged()
        {
            // Before load the call is ignored; RibbonGalleryLoaded reruns it.
            if (IsLoaded)
            {
                ValidateActiveSizeMode();
                // Small and Normal share the SmallMode visual state; only Large uses LargeMode.
                switch (activeSizeMode)
                {
                    case SizeMode.Small:
                    case SizeMode.Normal:
                        VisualStateManager.GoToState(this, "SmallMode", false);
                        break;

                    case SizeMode.Large:
                        VisualStateManager.GoToState(this, "LargeMode", false);
                        break;

                    default:
                        break;
                }

                // Reapplies item size so the items-per-row count follows the new mode.
                if ((galleryItemsView?.ItemsPanelRoot as ItemsWrapGrid) is ItemsWrapGrid itemsWrapGrid)
                {
                    UpdateItemSize(itemsWrapGrid);
                }
            }
        }

        private void UpdateVisualState(string stateName, bool useTransitions = true)
        {
            // Transitions are used unless the caller passes false.
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }

		private void OnScreenTipCalled()
		{
			// A null ScreenTip leaves any previously set tooltip in place.
			if (ScreenTip is not null)
			{
				ToolTipService.SetToolTip(this, ScreenTip);
			}
		}
		public void Dispose()
        {
            // Releases managed state through Dispose(true), then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Managed cleanup runs only when called with true; false does nothing.
            if (isDisposing)
            {
                Loaded -= RibbonGalleryLoaded;
                ProcessKeyboardAccelerators -= RibbonGalleryProcessKeyboardAccelerators;

                // Clearing the pointer events drops their subscribers; SelectionChanged keeps its
                // subscribers.
                if (ItemPointerEnter is not null)
                    ItemPointerEnter = default;

                if (ItemPointerExit is not null)
                    ItemPointerExit = default;

                // Each item is disposed before the list is cleared and released.
                foreach (var item in Items)
                {
                    item.Dispose();
                }

                Items?.Clear();
                Items = default;

                if (ItemsSource is not null)
                    ItemsSource = default;

                // Resetting a non-null SelectedItem runs OnSelectedItemChanged and raises
                // SelectionChanged.
                SelectedItem = default;

                ItemTemplate = default;

                // Uses the token saved in OnApplyTemplate.
                if (Ribbon is not null)
                    Ribbon.UnregisterPropertyChangedCallback(SfRibbon.ActiveLayoutModeProperty, activeLayoutModeToken);

                if (galleryItemsView is not null)
                {
                    // Both item views are emptied and released, and each template part below has
                    // its handlers detached before its field is nulled.
                    galleryItemsView.ItemsSource = null;
                    galleryItemsView.Items.Clear();
                    galleryItemsView = null;
                }

                if (galleryPopupItemsView is not null)
                {
                    galleryPopupItemsView.ItemsSource = null;
                    galleryPopupItemsView.Items.Clear();
                    galleryPopupItemsView = null;
                }

                if (scrollButtonUp is not null)
                {
                    scrollButtonUp.Click -= ScrollUpClick;
                    scrollButtonUp = null;
                }

                if (scrollButtonDown is not null)
                {
                    scrollButtonDown.Click -= ScrollDownClick;
                    scrollButtonDown = null;
                }

                if (expandButton is not null)
                {
                    expandButton.Click -= RibbonGalleryExpandButtonClick;
                    expandButton = null;
                }

                if (galleryViewScrollViewer is not null)
                {
                    galleryViewScrollViewer.Loaded -= ScrollViewerLoaded;
                    galleryViewScrollViewer.ViewChanged -= ScrollViewerViewChanged;
                    galleryViewScrollViewer = null;
                }

                if (popupResizeThumb is not null)
                {
                    popupResizeThumb.DragDelta -= ResizeThumbDragDelta;
                    popupResizeThumb = null;
                }

                if (galleryPopup is not null)
                {
                    galleryPopup.Loading -= RibbonGalleryPopupLoading;
                    galleryPopup.Closed -= RibbonGalleryPopupClosed;
                    (galleryPopup.Child as Grid).ProcessKeyboardAccelerators -= RibbonGalleryProcessKeyboardAccelerators;
                    galleryPopup = null;
                }
                if (SelectedItem is not null)
                    SelectedItem = default;
            }
        }

		#endregion

        FrameworkElement IRibbonItem.Clone()
        {
            return null;
        }
    }
}
