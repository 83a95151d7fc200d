/*
 * Defines the optional process-id option, whose -1 default targets every matching process.
 */
using CommandLine;

namespace KillVeldaNia
{
    public class StartupOptions
    {
        [Option('p', "--p", Required = false, HelpText = "The id of the process to kill.", Default = Program.KillAllProcesses)]
        public long ProcessId { get; set; }
    }
}
