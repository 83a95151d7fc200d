using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;
using Windows.System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents an item of <see cref="RibbonGallery"/> control.
    /// </summary>
    /// <remarks>
    /// RibbonGalleryItem can contain data items (since it inherits <see cref="ButtonBase"/>), which appears inside RibbonGallery.
    /// </remarks>
    public class RibbonGalleryItem : ButtonBase, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register("GroupName", typeof(string), typeof(RibbonGalleryItem),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RibbonGalleryItem),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="SelectsOnInvoked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectsOnInvokedProperty =
            DependencyProperty.Register("SelectsOnInvoked", typeof(bool), typeof(RibbonGalleryItem),
            new PropertyMetadata(true, OnSelectsOnInvokedChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Ribbon gallery is used for getting the gallery from the parent element.
        /// </summary>
        private RibbonGallery ribbonGallery;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItem"/> class.
        /// </summary>
        public RibbonGalleryItem()
        {
            DefaultStyleKey = typeof(RibbonGalleryItem);
            this.ProcessKeyboardAccelerators += RibbonGalleryItemProcessKeyboardAccelerators;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        /// <value>
        /// The group name.
        /// </value>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this item is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this item is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            internal set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item has to be selected, when it is invoked in the ribbon gallery.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [selects on invoked]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectsOnInvoked
        {
            get { return (bool)GetValue(SelectsOnInvokedProperty); }
            set { SetValue(SelectsOnInvokedProperty, value); }
        }

        #endregion

        #region PrivatePropertyRegion

        /// <summary>
        /// Gets the <see cref="RibbonGallery"/> associated with the RibbonGalleryItem.
        /// </summary>
        private RibbonGallery Gallery
        {
            get { return GetRibbonGallery(); }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Process the pointer entered event.
        /// </summary>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.Input.PointerRoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            // A selected item keeps its "Selected" state; hover, leave and press change the visual
            // state only for items that are not selected.
            if (!IsSelected)
            {
                UpdateVisualState("PointerOver");
            }

            // Gallery is found by walking up the visual tree, so the item must be inside a
            // RibbonGalleryItemsView that has a Gallery set, or this call fails.
            this.Gallery.ActiveEvent(new RibbonRoutedEventArgs { Source = this });
            base.OnPointerEntered(e);
        }

        /// <summary>
        /// Process the pointer exited event.
        /// </summary>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.Input.PointerRoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            if (!IsSelected)
            {
                UpdateVisualState("Normal");
            }

            this.Gallery.DeactiveEvent(new RibbonRoutedEventArgs { Source = this });
            base.OnPointerExited(e);
        }

        /// <summary>
        /// Process the pointer pressed event.
        /// </summary>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.Input.PointerRoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            if (!IsSelected)
            {
                UpdateVisualState("Pressed");
            }

            base.OnPointerPressed(e);
        }

        /// <summary>
        /// Returns class-specific <see cref="T:Microsoft.UI.Xaml.Automation.Peers.AutomationPeer"/> subclass to associate with this <see cref="T:RibbonGalleryItem"/>.
        /// </summary>
        /// <returns>
        /// The class-specific subclass of <see cref="T:Microsoft.UI.Xaml.Automation.Peers.AutomationPeer"/>.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonGalleryItemAutomationPeer(this);
        }

        /// <summary>
        /// Process the tapped event.
        /// </summary>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.Input.TappedRoutedEventArgs"/> instance containing the event data.</param>
        protected override void OnTapped(TappedRoutedEventArgs e)
        {
            base.OnTapped(e);

            if (this.SelectsOnInvoked)
            {
                // With ItemsSource bound, selection is stored as the data item (the Content of
                // this generated container); otherwise it is the item itself, which matches how
                // RibbonGalleryItemsView maps SelectedItem back to a container.
                var selectedItem = this.Gallery.ItemsSource == null ? this : (object)this.Content;
                this.Gallery.UpdateSelectedItem(selectedItem);
            }

            // This is called on every tap, even when SelectsOnInvoked is false and the selection
            // did not change.
            this.Gallery.UpdateSelectedItemToView();
        }

        /// <summary>
        /// Called when SelectsOnInvokedChanged
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSelectsOnInvokedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as RibbonGalleryItem;

            // Changing SelectsOnInvoked on the selected item clears the gallery's selection. The
            // cast assumes d is always a RibbonGalleryItem.
            if (item.IsSelected)
            {
                item.Gallery.UpdateSelectedItem(null);
            }
        }

        /// <summary>
        /// Called when RibbonGalleryItem gets Keyboard accelerator Invoked.
        /// </summary>
        /// <param name="sender">UIElement</param>
        /// <param name="args">ProcessKeyboardAcceleratorEventArgs</param>
        private void RibbonGalleryItemProcessKeyboardAccelerators(UIElement sender, ProcessKeyboardAcceleratorEventArgs args)
        {
            // Enter and Space select the item the same way a tap does. Unlike a tap, they scroll
            // the selection into view only when SelectsOnInvoked is true.
            if (args.Key == VirtualKey.Enter || args.Key == VirtualKey.Space)
            {
                if (this.SelectsOnInvoked)
                {
                    var selectedItem = this.Gallery.ItemsSource == null ? this : (object)this.Content;
                    this.Gallery.UpdateSelectedItem(selectedItem);
                    this.Gallery.UpdateSelectedItemToView();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Change the VisualState of the RibbonGalleryItem.
        /// </summary>
        /// <param name="stateName">Name of the State</param>
        internal void UpdateVisualState(string stateName)
        {
            VisualStateManager.GoToState(this, stateName, true);
        }

        /// <summary>
        /// Get the <see cref="RibbonGallery"/> which the current element is associated with.
        /// </summary>
        private RibbonGallery GetRibbonGallery()
        {
            // The gallery is looked up once and cached; Dispose clears it so a disposed item keeps
            // no reference to the gallery.
            if (this.ribbonGallery == null)
            {
                // The item has to be inside a RibbonGalleryItemsView when this first runs, or
                // FindAscendant gives nothing to read Gallery from.
                this.ribbonGallery = VisualTree.FindAscendant<RibbonGalleryItemsView>(this).Gallery;
            }

            return this.ribbonGallery;
        }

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
        /// <param name="isDisposing">Indicates whether called from <see cref="Dispose()"/> method.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this.ProcessKeyboardAccelerators -= RibbonGalleryItemProcessKeyboardAccelerators;
                this.ribbonGallery = null;
            }
        }

        #endregion
    }
}
