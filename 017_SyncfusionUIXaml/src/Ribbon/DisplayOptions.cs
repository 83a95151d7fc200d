using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Specifies the display options.
    /// </summary>
    [Flags]
    public enum DisplayOptions
    {
        /// <summary>
        /// Specifies the ribbon display as normal.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Specifies the ribbon display as simplified.
        /// </summary>
        Simplified = 1,

        /// <summary>
        /// Specifies the ribbon display as overflow.
        /// </summary>
        Overflow = 2,
    }
}
