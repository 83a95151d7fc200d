using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.AppInfo;

/// <summary>
/// What kind of build this is. A version whose revision is 0 is a beta (as App.VersionDescription shows it); a beta
/// runs until <see cref="BetaLifetimeDays"/> days after it was built.
/// </summary>
public static class BcsBuildInfo
{
    public const int BetaLifetimeDays = 90;

    private static Assembly Assembly => typeof(BcsBuildInfo).Assembly;

    public static bool IsBeta => (Assembly.GetName().Version?.Revision ?? 0) == 0;

    public static bool HasExpiry => IsBeta;

    /// <summary>
    /// The day after which a beta no longer starts: its build date (stamped into the assembly when it is built) plus the
    /// beta lifetime. A build without that date has expired.
    /// </summary>
    public static DateTime ExpiryDate =>
        DateTime.TryParseExact(Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "BuildDate")?.Value,
            "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var built)
            ? built.AddDays(BetaLifetimeDays)
            : DateTime.MinValue;

    public static string BetaBannerText =>
        string.Format(SafeResourceLoader.Instance.GetString("MainWindow_Text_BetaBanner"), ExpiryDate.ToShortDateString());
}
