using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents a separator item in the BackstageView.
    /// </summary>
    public class BackstageViewItemSeparator : Control, IBackstageViewItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BackstageViewItemSeparator"/> class.
        /// </summary>
        public BackstageViewItemSeparator()
        {
            // Header and Icon are plain properties, not dependency properties, so binding to them
            // has no effect; they exist only to meet the item interface.
            this.DefaultStyleKey = typeof(BackstageViewItemSeparator);
        }

        /// <summary>
        /// Gets or sets the header content.
        /// </summary>
        public object Header { get; set; }
        /// <summary>
        /// Gets or sets the icon element.
        /// </summary>
        public IconElement Icon { get; set; }
    }
}
