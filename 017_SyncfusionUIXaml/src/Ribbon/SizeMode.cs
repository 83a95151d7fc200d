/*
 * One applied element size, not a combinable flags set like RibbonElementSizeModes.
 */
using Syncfusion.UI.Xaml.Ribbon;

namespace Syncfusion.UI.Xaml.Ribbon
{
    public enum SizeMode
    {
        Small,

        Normal,

        Large
    }
}
