/*
 * Closes running processes named VeldaNia after a two-second pause, either every one found or only
 * the one whose id comes from the parsed options, and ignores kill failures.
 */
using System.Diagnostics;
using CommandLine;
using NLog;
using LogManager = NLog.LogManager;

namespace KillVeldaNia
{
    internal class Program
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public const string MainProcessName = "VeldaNia";
        public const int KillAllProcesses = -1;

        static void Main(string[] args)
        {
            System.Threading.Thread.Sleep(2000);
            // Keeps -1 unless parsing succeeds and assigns the option, so omitting -p targets
            // every matching process.
            long idOfProcessToKill = KillAllProcesses;
            // If parsing fails (or help is asked for), no instance is closed and the exit code is 1.
            var parsed = Parser.Default.ParseArguments<StartupOptions>(args).WithParsed<StartupOptions>(options =>
            {
                idOfProcessToKill = options.ProcessId;
            });
            if (parsed.Tag == ParserResultType.NotParsed)
            {
                Environment.ExitCode = 1;
                return;
            }
            foreach (var veldaniaProcess in Process.GetProcessesByName(MainProcessName))
            {
                // With id 42, only the process whose Id is 42 passes; with -1, every process
                // passes.
                if(idOfProcessToKill != KillAllProcesses && veldaniaProcess.Id != idOfProcessToKill)
                    continue;
                // An exception from one kill is swallowed, so the loop continues with the next
                // process.
                try
                {
                    Logger.Info($"Killing process {veldaniaProcess.ProcessName} with ID {veldaniaProcess.Id}");
                    veldaniaProcess.Kill();
                }
                catch { }
            }
        }
    }
}
