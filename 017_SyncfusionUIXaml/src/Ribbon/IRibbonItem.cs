using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// The <see cref="IRibbonItem"/> interface provides support for the tab group's walking scope 
    /// and walking order functionality in the RibbonTab.
    /// </summary>
    public interface IRibbonItem
    {
        /// <summary>
        /// Gets or sets the icon element for the ribbon item.
        /// </summary>
        IconElement Icon { get; set; }

        /// <summary>
        /// Gets or sets the content display option for the ribbon item.
        /// </summary>
        DisplayOptions DisplayOptions { get; set; }

        /// <summary>
        /// Gets or sets the screentip to be shown whenever the item is hovered.
        /// </summary>
        ScreenTip ScreenTip { get; set; }

        /// <summary>
        /// Creates a copy of the current ribbon item.
        /// </summary>
        FrameworkElement Clone();
    }
}
