using Syncfusion.UI.Xaml.Core;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the available localization constants and allows accessing the resource value directly in the StaticResource markup extension.
    /// </summary>
    public sealed class RibbonLocalizationResourceAccessor : LocalizationResourceAccessor
    {
        /// <summary>
        /// Used to get localized string from SfRibbonResourcesProvider class at runtime.
        /// </summary>
        public static readonly RibbonLocalizationResourceAccessor Instance = new RibbonLocalizationResourceAccessor();

        /// <summary>
        /// Private so the shared Instance is the only accessor; the resource subtree is chosen once
        /// when it is built.
        /// </summary>
        private RibbonLocalizationResourceAccessor()
        {
            GetSourceSubTree("Syncfusion.Ribbon.WinUI");
        }
    }
}
