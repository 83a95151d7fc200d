using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Syncfusion.UI.Xaml.Core;
using System;
using Windows.System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents a tab item in the BackstageView.
    /// </summary>
    public class BackstageViewTabItem : ListViewItem, IBackstageViewItem, IDisposable
    {
        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(BackstageViewTabItem), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the HeaderTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(BackstageViewTabItem), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Icon dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(IconElement), typeof(BackstageViewTabItem),
                new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="BackstageViewTabItem"/> class.
        /// </summary>
        public BackstageViewTabItem()
        {
            // Selects the default template from the style keyed by this type.
            this.DefaultStyleKey = typeof(BackstageViewTabItem);
        }

        /// <summary>
        /// Gets or sets the header content.
        /// </summary>
        public object Header
        {
            get { return (object)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header template.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public IconElement Icon
        {
            get { return (IconElement)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Handles the tapped event.
        /// </summary>
        /// <param name="e">The tapped routed event args.</param>
        protected override void OnTapped(TappedRoutedEventArgs e)
        {
            // Selection is updated before the base handler runs.
            UpdateSelection();
            base.OnTapped(e);
        }

        /// <summary>
        /// Creates an automation peer for the BackstageViewTabItem.
        /// </summary>
        /// <returns>The automation peer.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new Syncfusion.UI.Xaml.Automation.Peers.BackstageViewTabItemAutomationPeer(this);
        }

        /// <summary>
        /// Handles the got focus event.
        /// </summary>
        /// <param name="e">The routed event args.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Focus alone selects the item, so arrow-key navigation changes the page; the base
            // handler is not called.
            UpdateSelection();
        }

        /// <summary>
        /// Processes the keyboard <paramref name="args"/> accelerators.
        /// </summary>
        /// <param name="args">The process keyboard accelerator event args.</param>
        protected override void OnProcessKeyboardAccelerators(ProcessKeyboardAcceleratorEventArgs args)
        {
            // Enter selects the item only when it has keyboard focus.
            if (args != null && args.Key == VirtualKey.Enter)
            {
                if (this.FocusState == FocusState.Keyboard)
                    UpdateSelection();
            }
            base.OnProcessKeyboardAccelerators(args);
        }

        /// <summary>
        /// Finds the closest BackstageView above this item and makes this item its selected item;
        /// nothing happens when none is found.
        /// </summary>
        internal void UpdateSelection()
        {
            // Uses the visual tree, so this works only after the item is shown inside the view.
            var control = VisualTree.FindAscendant(this, typeof(BackstageView));
            if (control != null)
                (control as BackstageView).UpdateSelectedItem(this);
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="BackstageViewTabItem"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged and optionally the managed resources used by the current instance of the <see cref="BackstageViewTabItem"/> class.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears header, template and icon so they are released.
                this.Header = null; 
                this.HeaderTemplate = null;
                this.Icon = null;
            }
        }
    }
}
