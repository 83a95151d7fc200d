/*
 * Gathers the ribbon's shared string names and integer heights in one internal static class, so
 * code in the assembly can refer to a state or mode name, or a height, through a single identifier
 * instead of repeating the literal.
 */
namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Provides constants for defining various states of ribbon control.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Constants for visual states.
        /// </summary>
        internal const string SELECTED = "Selected";

        /// <summary>
        /// Spelled with a capital S, so any name looked up through this constant must use the same
        /// casing.
        /// </summary>
        internal const string UNSELECTED = "UnSelected";

        internal const string WITHOUTICON = "WithoutIcon";

        internal const string WITHICON = "WithIcon";

        internal const string NORMAL = "Normal";

        internal const string PRESSED = "Pressed";
        
        internal const string SELECTIONPRESSED = "SelectionPressed";

        internal const string POINTEROVER = "PointerOver";

        internal const string SMALLMODE = "SmallMode";

        internal const string NORMALMODE = "NormalMode";

        internal const string LARGEMODE = "LargeMode";

        internal const string SIMPLIFIEDMODE = "SimplifiedMode";

        internal const string MINIMIZEDMODE = "MinimizedMode";

        internal const string FLYOUTOPEN = "FlyoutOpen";

        internal const string FLYOUTCLOSE = "FlyoutClose";

        internal const string POPUPOPEN = "PopupOpen";

        internal const string POPUPCLOSE = "PopupClose";

        internal const string POPUPNORMALMODE = "PopupNormalMode";

        internal const string POPUPSIMPLIFIEDMODE = "PopupSimplifiedMode";

        internal const string DROPDOWNBUTTONMODE = "DropdownButtonMode";

        internal const string SPLITBUTTONMODE = "SplitButtonMode";
        
        internal const string RIBBONITEMHOSTMODE = "RibbonItemHostMode";

        internal const string BUTTONMODE = "ButtonMode";

        internal const string NORMALCONTEXTUALTAB = "NormalContextualTab";

        internal const string LEFTCONTEXTUALTAB = "LeftContextualTab";

        internal const string RIGHTCONTEXTUALTAB = "RightContextualTab";

        internal const string MIDDLECONTEXTUALTAB = "MiddleContextualTab";

        /// <summary>
        /// Base height for normal mode; the heights below are separate literals and are not
        /// computed from it.
        /// </summary>
        internal const int NORMALMODEHEIGHT = 108;

        internal const int SIMPLIFIEDMODEHEIGHT = 40;

        /// <summary>
        /// 148 is 108 plus 40, the same 40 that SIMPLIFIEDMODEHEIGHTWITHQAT adds over
        /// SIMPLIFIEDMODEHEIGHT (40 + 40 = 80).
        /// </summary>
        internal const int NORMALMODEHEIGHTWITHQAT = 148;

        /// <summary>
        /// 180 is 32 more than NORMALMODEHEIGHTWITHQAT (148 + 32), so changing one height leaves
        /// the others untouched.
        /// </summary>
        internal const int NORMALMODEHEIGHTWITHQATINBELOWRIBBON = 180;
     
        internal const int SIMPLIFIEDMODEHEIGHTWITHQAT = 80;
    }
}
