/*
 * Internal list of ribbon part kinds, including tabs, groups, three button sizes and galleries.
 */
namespace Syncfusion.UI.Xaml.Ribbon
{
    internal enum RibbonItemType
    {
        BackstageMenu,
        TabItem,
        RightPane,
        RibbonGroup,
        SmallButton,
        NormalButton,
        LargeButton,
        Gallery,
        BackstageItem,
        MenuItem
    }
}
