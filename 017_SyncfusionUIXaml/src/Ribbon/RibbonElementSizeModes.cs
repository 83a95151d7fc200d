using Syncfusion.UI.Xaml.Ribbon;
using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the <c>RibbonElementSizeModes</c> of <see cref="RibbonElement"/> at overflow.
    /// </summary>
    [Flags]
    public enum RibbonElementSizeModes
    {
        /// <summary>
        /// Represents the small size mode.
        /// </summary>
        Small = 0x1,

        /// <summary>
        /// Represents the normal size mode.
        /// </summary>
        Normal = 0x2,

        /// <summary>
        /// Represents the large size mode.
        /// </summary>
        Large = 0x4
    }
}
