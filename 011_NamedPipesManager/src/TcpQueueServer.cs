/*
 * Reads the command line, prints this machine's reachable addresses, and starts hosting only when
 * server mode is requested with a non-blank name. A port above 1024 is then taken from the options
 * or prompted for. The optional timer web page starts before the TCP queue host; a web page
 * failure is only reported, while a TCP host failure ends the process with exit code 1.
 */
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.InterProcessCommunicationLibrary;
using CommandLine;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using NamedPipesManager;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// TCP host for named pipe message queues
/// </summary>
public class Program
{
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("TcpQueueServer.DebugLogger");

    /// <summary>
    /// Starts the TCP queue host and, when a web port is given, the live timer web page
    /// </summary>
    public static async Task Main(string[] args)
    {
        // GetCommandLineArgs also includes the program path, unlike args.
        DebugLogger.Debug($"Starting ..." + string.Join(" ", Environment.GetCommandLineArgs()));

        // These defaults survive when parsing fails, since WithParsed is then skipped, so nothing
        // is hosted.
        bool isServer = false;
        int portNumber = 0;
        int webPortNumber = 0;

        ShowIpAddresses();

        // Parse command line arguments
        Parser.Default.ParseArguments<StartupOptions>(args)
            .WithParsed(opt =>
            {
                portNumber = opt.Port;
                webPortNumber = opt.WebPort;

                // A blank name returns before LaunchServer is read, so isServer stays false even
                // though the ports were already copied.
                if (string.IsNullOrWhiteSpace(opt.PipeName))
                {
                    return;
                }

                if (opt.LaunchServer)
                {
                    isServer = true;
                }
            });

        // Outside server mode Main ends here, after only listing addresses.
        if (isServer)
        {
            // Prompt for a port until a valid one above 1024 is given
            while (portNumber <= 1024)
            {
                Console.Write("Please enter a port number greater than 1024: ");
                string? portInput = Console.ReadLine();
                // ReadLine gives null once input has ended, for example with redirected or closed
                // input, so the loop would otherwise spin forever.
                if (portInput == null)
                {
                    Console.WriteLine("No valid port (-p) was given and no console is attached; exiting.");
                    DebugLogger.Debug("No valid port (-p) was given and no console is attached; exiting.");
                    Environment.Exit(1);
                }
                // For example, -p 80 leads to a prompt; "abc" or "1024" is rejected, and "8080"
                // ends the loop.
                if (int.TryParse(portInput, out int parsedPort) && parsedPort > 1024)
                {
                    portNumber = parsedPort;
                }
                else
                {
                    Console.WriteLine("Invalid input. Please enter a valid port number.");
                }
            }

            // An omitted web port stays 0, so the page is skipped without any message.
            if (webPortNumber > 1024)
            {
                try
                {
                    TimerWebServer timerWebServer = new TimerWebServer(webPortNumber);
                    await timerWebServer.StartAsync();
                    Console.WriteLine($"Live timer web page started on port {webPortNumber}.");
                    DebugLogger.Debug($"Live timer web page started on port {webPortNumber}.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Live timer web page could not start on port {webPortNumber}: {ex.Message}");
                    DebugLogger.Debug($"Live timer web page could not start on port {webPortNumber}: {ex}");
                }
            }

            try
            {
                // Uses the port checked above, which is always greater than 1024 here.
                TcpQueueServer server = new TcpQueueServer(portNumber);
                await server.StartAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"TCP host could not start on port {portNumber}: {ex.Message}");
                DebugLogger.Debug($"TCP host could not start on port {portNumber}: {ex}");
                Environment.Exit(1);
            }
        }
    }

    private static void ShowIpAddresses()
    {
        Console.WriteLine("Reachable IP addresses:");
        foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
            {
                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork || ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        var address = ip.Address;
                        // Link-local addresses are recognised by their text prefix;
                        // IPAddress.ToString writes IPv6 hex digits in lowercase, so "fe80"
                        // matches.
                        if (!System.Net.IPAddress.IsLoopback(address) && !address.ToString().StartsWith("169.254") && !address.ToString().StartsWith("fe80"))
                        {
                            Console.WriteLine($"- {address}");
                        }
                    }
                }
            }
        }
    }
}

namespace NamedPipesManager
{
    /// <summary>
    /// Command line options bound by CommandLineParser; because -n is required, leaving it out
    /// makes parsing fail.
    /// </summary>
    internal class StartupOptions
    {
        [Option('s', "server", Required = false)]
        public bool LaunchServer { get; set; } = false;

        [Option('n', "name", Required = true)]
        public string PipeName { get; set; }

        /// <summary>
        /// Stays 0 when -p is omitted, which makes server mode prompt for a port.
        /// </summary>
        [Option('p', "port", Required = false)]
        public int Port { get; set; }

        [Option('w', "webport", Required = false)]
        public int WebPort { get; set; }
    }
}
