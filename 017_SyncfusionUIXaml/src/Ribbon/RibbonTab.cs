using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Syncfusion.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Core;
using System;
using System.Collections.Generic;

namespace Syncfusion.UI.Xaml.Ribbon
{
	/// <summary>
    /// This class is used to initialize the <see cref="RibbonTab"/> of the <see cref="RibbonControl"/>.
    /// </summary>
    public class RibbonTab : ItemsControl, IDisposable
    {
        /// <summary>
        ///  Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(RibbonTab), new PropertyMetadata(null));

        /// <summary>
        ///  Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(RibbonTab), new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of <see cref="RibbonTab"/> class.
        /// </summary>
        public RibbonTab()
        {
            // The header visuals and the visual states Normal, PointerOver, Pressed and
            // SelectionPressed come from the default style for this type.
            this.DefaultStyleKey = typeof(RibbonTab);
        }

        /// <summary>
        /// Gets or sets the Header Content for this <see cref="RibbonTab"/>.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template for the header content for this <see cref="RibbonTab"/>.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Per-tab stacks of groups for the normal and simplified layouts; they may be null, so
        /// ClearStacks uses null-conditional calls.
        /// </summary>
        internal Stack<RibbonGroup> NormalStack { get; set; }
        internal Stack<RibbonGroup> SimplifiedStack { get; set; }

        /// <summary>
        ///  When overridden in a derived class, returns class-specific  implementations of the infrastructure to be used for UI Automation.
        /// </summary>
        /// <returns>None</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonTabAutomationPeer(this);
        }

        /// <summary>
        /// Called before the PointerEntered event occurs.
        /// </summary>
        /// <param name="e">None</param>
        /// <returns>None</returns>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            this.UpdateVisualState("PointerOver");
            base.OnPointerEntered(e);
        }

        /// <summary>
        /// Called before the PointerExited event occurs.
        /// </summary>
        /// <param name="e">None</param>
        /// <returns>None</returns>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            this.UpdateVisualState("Normal");
            base.OnPointerExited(e);
        }

        /// <summary>
        /// Called before the pointerpressed event occurs.
        /// </summary>
        /// <param name="e">None</param>
        /// <returns>None</returns>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            // Assumes the tab lives inside an SfRibbon; pressing a tab outside one throws a
            // NullReferenceException on the next line.
            var parentRibbon = VisualTree.FindAscendant(this, typeof(SfRibbon)) as SfRibbon;
            if (parentRibbon.SelectedTab != this)
            {
                var tabHeaders = parentRibbon.ribbonTabHeadersView;
                // The header view's selection is set before the single-tap handler runs, because
                // that handler reacts to the new selection.
                tabHeaders.SelectedItem = this;
                this.UpdateVisualState("Pressed");
                parentRibbon.RibbonTabHeadersViewSingleTap(tabHeaders);

            }
            else
            {
                // Pressing the tab that is already selected only changes its look and does not
                // select it again.
                this.UpdateVisualState("SelectionPressed");
            }
            base.OnPointerPressed(e);
        }

        /// <summary>
        /// Called before the PointerReleased event occurs.
        /// </summary>
        /// <param name="e">None</param>
        /// <returns>None</returns>
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            // The pointer is still over the tab when it is released, so the state goes back to
            // PointerOver instead of Normal.
            this.UpdateVisualState("PointerOver");
            base.OnPointerReleased(e);
        }
        internal void UpdateVisualState(string stateName)
        {
            // The state changes use transitions, unlike the menu item, which switches its states
            // without them.
            VisualStateManager.GoToState(this, stateName, true);
        }

        /// <summary>
        /// Releases the resources used by this class.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the header values are released; the group stacks are emptied separately
                // through ClearStacks.
                this.Header = null;
                this.HeaderTemplate = null;
            }
        }

        internal void ClearStacks()
        {
            this.NormalStack?.Clear();
            this.SimplifiedStack?.Clear();
        }
    }
}
