namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// The <see cref="IRibbonElement"/> interface provides support for the tab group's walking scope 
    /// and walking order functionality in the RibbonTab.
    /// </summary>
    public interface IRibbonElement : IRibbonItem
    {
        /// <summary>
        /// Gets or sets the allowed sizemodes of the ribbon element.
        /// </summary>
        RibbonElementSizeModes AllowedSizeModes { get; set; }

        /// <summary>
        /// Gets or sets the currently applied element sizemode.
        /// </summary>
        SizeMode ActiveSizeMode { get; set; }
    }
}
