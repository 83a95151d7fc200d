using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.Framework.WinUI.Localization
{
    /// <summary>
    /// Markup extension resolving a resource key at load time.
    /// </summary>
    [MarkupExtensionReturnType(ReturnType = typeof(string))]
    public sealed class Str : MarkupExtension
    {
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// The string is resolved when the XAML loads, so it does not follow a later language
        /// change.
        /// </summary>
        protected override object ProvideValue()
        {
            return SafeResourceLoader.Instance.GetString(Key);
        }
    }
}
