using System.Diagnostics;
using Xunit;

public class KillDataConnectorServiceTests
{
    [Fact]
    public void StopsProcessesNamedLikeTheService()
    {
        // A copy of sleep with the service's name stands for a running data connector.
        string exe = Path.Combine(Directory.CreateTempSubdirectory().FullName, "BellaLin.Bridgemate.DataConnectorService");
        File.Copy("/bin/sleep", exe);
        using Process running = Process.Start(exe, "60");
        try
        {
            string killer = Path.Combine(Path.GetDirectoryName(typeof(KillDataConnectorServiceTests).Assembly.Location)!, "KillDataConnectorService.dll");
            using Process run = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { killer } })!;
            Assert.True(run.WaitForExit(30000));
            Assert.True(running.WaitForExit(5000));
        }
        finally
        {
            if (!running.HasExited)
            {
                running.Kill();
            }
        }
    }
}
