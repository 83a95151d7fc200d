using System.Diagnostics;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI;

/// <summary>
/// Inbound allow rules of the Windows Firewall for a TCP port, through netsh. Adding a rule runs elevated
/// (the user is asked); a machine without netsh has no rule, and adding one fails without effect.
/// </summary>
public static class FirewallHelper
{
    /// <summary>True when a rule of this name exists.</summary>
    public static async Task<bool> RuleExistsAsync(int port, string ruleName)
    {
        var (started, exitCode, output) = await RunNetshAsync($"advfirewall firewall show rule name=\"{ruleName}\"", elevated: false);
        return started && exitCode == 0 && output.Contains(port.ToString());
    }

    /// <summary>Adds an inbound TCP allow rule of this name for the port, unless one exists.</summary>
    public static async Task<bool> EnsureRuleAsync(int port, string ruleName)
    {
        if (await RuleExistsAsync(port, ruleName))
            return true;
        var (started, exitCode, _) = await RunNetshAsync(
            $"advfirewall firewall add rule name=\"{ruleName}\" dir=in action=allow protocol=TCP localport={port}", elevated: true);
        return started && exitCode == 0;
    }

    private static async Task<(bool started, int exitCode, string output)> RunNetshAsync(string arguments, bool elevated)
    {
        var startInfo = new ProcessStartInfo("netsh", arguments)
        {
            CreateNoWindow = true,
            UseShellExecute = elevated,
            RedirectStandardOutput = !elevated,
            Verb = elevated ? "runas" : string.Empty,
        };
        try
        {
            using var process = Process.Start(startInfo);
            if (process == null)
                return (false, -1, string.Empty);
            var output = elevated ? string.Empty : await process.StandardOutput.ReadToEndAsync();
            await process.WaitForExitAsync();
            return (true, process.ExitCode, output);
        }
        catch (System.Exception)
        {
            // No netsh here, or the user declined the elevation.
            return (false, -1, string.Empty);
        }
    }
}
