using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the container of the RibbonGalleryItem’s of the RibbonGallery and its displays the items 
    /// of the RibbonGallery’s in the UI screen.
    /// </summary>
    /// <remarks>
    /// RibbonGalleryItemsView extends <see cref="ItemsControl"/> and uses <see cref="RibbonGalleryItem"/> as the container of its items.
    /// </remarks>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RibbonGalleryItemsView : ItemsControl, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RibbonGalleryItemsView),
            new PropertyMetadata(null, OnSelectedItemChanged));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItemsView"/> class.
        /// </summary>
        public RibbonGalleryItemsView()
        {
            DefaultStyleKey = typeof(RibbonGalleryItemsView);
            this.Loaded += OnRibbonGalleryItemsViewLoaded;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Gets the gallery.
        /// </summary>
        /// <value>
        /// The gallery.
        /// </value>
        internal RibbonGallery Gallery { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the container for item override.
        /// </summary>
        /// <returns>RibbonGalleryItem</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RibbonGalleryItem();
        }

        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if the item has been set in RibbonGalleryItem</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already RibbonGalleryItem are used directly as their own containers,
            // and all other items get a new RibbonGalleryItem.
            return item is RibbonGalleryItem;
        }

        /// <summary>
        /// Called when SelectedItemChanged.
        /// </summary>
        /// <param name="d">Dependency Object</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsView = d as RibbonGalleryItemsView;

            // SelectedItem can hold a data item, whose generated container is found through
            // ContainerFromItem, or a RibbonGalleryItem that is its own container; both cases are
            // handled for the old and new values.
            var oldItem = itemsView.ContainerFromItem(e.OldValue) as RibbonGalleryItem;

            if (oldItem == null)
            {
                oldItem = e.OldValue as RibbonGalleryItem;
            }

            if (oldItem != null)
            {
                // The old selection is cleared before the new one is set, so only one container is
                // marked selected when the value changes.
                oldItem.IsSelected = false;
                oldItem.UpdateVisualState("UnSelected");
            }

            // If the new item's container has not been created yet, it is not marked; the Loaded
            // handler asks the gallery to apply the selection again.
            var newItem = itemsView.ContainerFromItem(e.NewValue) as RibbonGalleryItem;

            if (newItem == null)
            {
                newItem = e.NewValue as RibbonGalleryItem;
            }

            if (newItem != null)
            {
                newItem.IsSelected = true;
                newItem.UpdateVisualState("Selected");
            }
        }

        /// <summary>
        /// Update the internal property RibbonGallery.
        /// </summary>
        /// <param name="ribbonGallery">RibbonGallery</param>
        internal void UpdateRibbonGallery(RibbonGallery ribbonGallery)
        {
            this.Gallery = ribbonGallery;
        }

        /// <summary>
        /// Called when RibbonGalleryItemsView gets loaded.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void OnRibbonGalleryItemsViewLoaded(object sender, RoutedEventArgs e)
        {
            // Item size is set on the panel only when the items panel is an ItemsWrapGrid; other
            // panels keep their own sizing.
            var itemsWrapGrid = this.ItemsPanelRoot as ItemsWrapGrid;

            if (itemsWrapGrid != null)
            {
                // Gallery must already be set through UpdateRibbonGallery before Loaded fires, or
                // this line fails.
                this.Gallery.UpdateItemSize(itemsWrapGrid);
            }

            // The gallery's selection is applied again after loading, because containers created
            // after SelectedItem changed were never marked selected.
            this.Gallery.UpdateSelectedItem();
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposes the element.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the element.
        /// </summary>
        /// <param name="isDisposing">Indicates whether called from <see cref="Dispose()"/></param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this.Loaded -= OnRibbonGalleryItemsViewLoaded;
                // SelectedItem is cleared before Gallery, so the change handler can still unmark
                // the old container while the view is being disposed.
                this.SelectedItem = null;
                this.Gallery = null;
            }
        }

        #endregion
    }
}
