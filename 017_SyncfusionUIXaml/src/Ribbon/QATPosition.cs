namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Specifies the possible locations for the quick access Toolbar.
    /// </summary>
    public enum QATPosition
    {
        /// <summary>
        /// Indicates the location of the Quick access Toolbar to the top of the ribbon control.
        /// </summary>
        AboveRibbon,

        /// <summary>
        /// Indicates the location of the Quick access Toolbar to the bottom of the ribbon control.
        /// </summary>
        BelowRibbon,

        /// <summary>
        /// Hides the Quick access Toolbar.
        /// </summary>
        Hide,
    }
}
