// Stands in for the localized-text access of the Syncfusion WinUI controls (Syncfusion.UI.Xaml.Core
// LocalizationResourceAccessor), part of a library that needs a paid licence and is not served. The library's string
// resources are not in the repo either, so the resource key itself is the text.
namespace Syncfusion.UI.Xaml.Core
{
    public abstract class LocalizationResourceAccessor
    {
        /// <summary>Names the control library whose resources hold the texts; there are none here to choose from.</summary>
        protected void GetSourceSubTree(string subTree)
        {
        }

        public string GetLocalizedStringResource(string key) => key;
    }
}
