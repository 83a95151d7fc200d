// Stands in for the licence check of the Syncfusion WinUI controls (Syncfusion.Core.WinUI.LicenseHelper), part of a
// library that needs a paid licence and is not served. The check stays in force: no licence is ever found valid here,
// whatever key was registered.
using Microsoft.UI.Xaml;
using Syncfusion.Licensing;

namespace Syncfusion.Core.WinUI
{
    public static class LicenseHelper
    {
        /// <summary>Checks the licence of a control shown in the given root; it never reports one as valid.</summary>
        public static bool ValidateLicense(XamlRoot? xamlRoot, bool ignoreLicense = false, Platform platform = Platform.WinUI)
        {
            return false;
        }
    }
}
