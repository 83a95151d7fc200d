using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.Framework.Net5.Web
{
    /// <summary>The Wi-Fi of this PC, as the Windows netsh tool reports it; where that tool is missing, no networks and no connection.</summary>
    public static class WifiManager
    {
        [Flags]
        public enum WifiConnectionState { None = 0, SSID = 1 }

        /// <summary>The Wi-Fi profiles stored on this PC: network name and stored password.</summary>
        public static async Task<IEnumerable<(string, string)>> GetKnownWifiNetworks()
        {
            var networks = new List<(string, string)>();
            foreach (var name in Values(await Task.Run(() => Netsh("wlan show profiles")), "All User Profile"))
            {
                networks.Add((name, Values(Netsh($"wlan show profile name=\"{name}\" key=clear"), "Key Content").FirstOrDefault() ?? string.Empty));
            }
            return networks;
        }

        public static WifiConnectionState GetWifiState()
            => Values(Netsh("wlan show interfaces"), "SSID").Any(ssid => ssid.Length > 0) ? WifiConnectionState.SSID : WifiConnectionState.None;

        private static IEnumerable<string> Values(string output, string label)
            => output.Split('\n').Select(line => line.Split(':', 2)).Where(parts => parts.Length == 2 && parts[0].Trim() == label).Select(parts => parts[1].Trim());

        private static string Netsh(string arguments)
        {
            try
            {
                using var process = Process.Start(new ProcessStartInfo("netsh", arguments) { RedirectStandardOutput = true, UseShellExecute = false });
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
