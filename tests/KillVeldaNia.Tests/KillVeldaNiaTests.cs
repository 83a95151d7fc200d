using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class KillVeldaNiaTests
{
    private static Process StartVeldaNia(string dir)
    {
        // A copy of sleep named VeldaNia stands for a running main program.
        var exe = Path.Combine(dir, "VeldaNia");
        if (!File.Exists(exe))
            File.Copy("/bin/sleep", exe);
        File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        return Process.Start(exe, "60");
    }

    private static int RunKillVeldaNia(params string[] args)
    {
        var killer = Path.Combine(Path.GetDirectoryName(typeof(KillVeldaNiaTests).Assembly.Location), "KillVeldaNia.dll");
        var start = new ProcessStartInfo("dotnet") { ArgumentList = { killer } };
        args.ToList().ForEach(start.ArgumentList.Add);
        using var run = Process.Start(start);
        Assert.True(run.WaitForExit(30000));
        return run.ExitCode;
    }

    [Fact]
    public void StopsOnlyTheGivenProcess_ThenAllOfThem()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var first = StartVeldaNia(dir);
        var second = StartVeldaNia(dir);
        try
        {
            RunKillVeldaNia("-p", first.Id.ToString());
            Assert.True(first.WaitForExit(5000));
            Assert.False(second.HasExited);

            RunKillVeldaNia();
            Assert.True(second.WaitForExit(5000));
        }
        finally
        {
            foreach (var p in new[] { first, second }.Where(p => !p.HasExited))
                p.Kill();
        }
    }

    [Fact]
    public void BadOption_StopsNoneAndFails()
    {
        var running = StartVeldaNia(Directory.CreateTempSubdirectory().FullName);
        try
        {
            Assert.NotEqual(0, RunKillVeldaNia("-p", "abc"));
            Assert.False(running.HasExited);
        }
        finally
        {
            if (!running.HasExited)
                running.Kill();
        }
    }
}
