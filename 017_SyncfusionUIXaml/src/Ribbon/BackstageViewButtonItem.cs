using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents a button item in the BackstageView.
    /// </summary>
    public class BackstageViewButtonItem : Button, IBackstageViewItem, IDisposable
    {
        /// <summary>
        /// Identifies the Header dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(BackstageViewButtonItem), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Icon dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(IconElement), typeof(BackstageViewButtonItem),
                new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="BackstageViewButtonItem"/> class.
        /// </summary>
        public BackstageViewButtonItem()
        {
            this.DefaultStyleKey = typeof(BackstageViewButtonItem);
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
        /// Gets or sets the icon element.
        /// </summary>
        public IconElement Icon
        {
            get { return (IconElement)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Creates an automation peer for the BackstageViewButtonItem.
        /// </summary>
        /// <returns>The automation peer.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Uses a dedicated peer type from the automation peers namespace.
            return new Syncfusion.UI.Xaml.Automation.Peers.BackstageViewButtonItemAutomationPeer(this);
        }

        /// <summary>
        /// Gets the icon for the backstage view button.
        /// </summary>
        /// <param name="backstageViewButtonItem">The BackstageViewButtonItem instance.</param>
        /// <returns>The IconElement representing the icon.</returns>
        internal IconElement GetIcon(BackstageViewButtonItem backstageViewButtonItem)
        {
            // Returns a new icon of the same kind sized 20 by 20, because an element can have only
            // one parent and the original is already in this item's tree; any other icon type
            // gives null.
            IconElement icon = null;
            if (backstageViewButtonItem.Icon is SymbolIcon symbolIcon)
            {
                icon = new SymbolIcon(symbolIcon.Symbol) { Height = 20, Width = 20 };
            }
            else if (backstageViewButtonItem.Icon is FontIcon fontIcon)
            {
                // Copies only the font family and glyph; other FontIcon settings are not carried
                // over.
                icon = new FontIcon() { FontFamily = fontIcon.FontFamily, Glyph = fontIcon.Glyph, Height = 20, Width = 20 };
            }
            else if (backstageViewButtonItem.Icon is BitmapIcon bitmapIcon)
            {
                // Copies only the image source.
                icon = new BitmapIcon() { UriSource = bitmapIcon.UriSource, Height = 20, Width = 20 };
            }
            return icon;
        }

        /// <summary>
        /// Clones the BackstageViewButtonItem and returns a corresponding RibbonButton instance.
        /// </summary>
        /// <returns>The cloned instance as a RibbonButton.</returns>
        internal RibbonButton Clone()
        {
            // Makes a ribbon button that mirrors this item, keeping a reference back to it in Tag.
            return new RibbonButton()
            {
                Name = Name,
                Content = Header,
                Command = Command,
                Icon = GetIcon(this),
                CommandParameter = CommandParameter,
                Tag = this,
                AllowedSizeModes = RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large
            };
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="BackstageViewButtonItem"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged and optionally the managed resources used by the current instance of the <see cref="BackstageViewButtonItem"/> class.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears the header and icon so their content is released.
                this.Header = null;
                this.Icon = null;
            }
        }
    }
}
