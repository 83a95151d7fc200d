using Syncfusion.UI.Xaml.Ribbon;
using System;



namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Defines the ribbon layout.
    /// </summary>
    public enum LayoutMode
    {
        /// <summary>
        /// Indicates normal layout.
        /// </summary>
        Normal,

        /// <summary>
        /// Indicates simplified layout.
        /// </summary>
        Simplified
    }

    /// <summary>
    /// Defines the available layout modes options.
    /// </summary>
    [System.Flags]
    public enum LayoutModeOptions
    {
        /// <summary>
        /// Indicates normal layout.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Indicates simplified layout.
        /// </summary>
        Simplified = 2
    }
}
