namespace Syncfusion.UI.Xaml.Ribbon
{
    using Microsoft.UI.Xaml;

    /// <summary>
    /// Provides data for routed events raised by ribbon elements.
    /// </summary>
    public class RibbonRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gets or sets the source of the event.
        /// </summary>
        public object Source{ get; set; }
    }
}
