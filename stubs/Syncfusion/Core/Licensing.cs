// Stands in for the Syncfusion licensing library (Syncfusion.Licensing), which needs a paid licence and is not served.
// The licence check stays in force: a registered key is kept, but no key is ever reported as valid here.
namespace Syncfusion.Licensing
{
    public enum Platform
    {
        WinUI,
    }

    public static class SyncfusionLicenseProvider
    {
        internal static string? RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
