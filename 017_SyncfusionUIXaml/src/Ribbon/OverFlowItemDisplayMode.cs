namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the <see cref="RibbonItem"/> display mode at overflow.
    /// </summary>
    public enum OverFlowItemDisplayMode
    {
        /// <summary>
        /// Specifies to the <see cref="RibbonItem"/>s arrange inside the <see cref="RibbonTab.OverflowPanel"/> with group level.
        /// </summary>
        GroupLevel = 0,

        /// <summary>
        /// Specifies to the <see cref="RibbonGroup"/>s arrange inside the <see cref="RibbonTab.OverflowPanel"/> with tab level.
        /// </summary>
        TabLevel = 1
    }

}
