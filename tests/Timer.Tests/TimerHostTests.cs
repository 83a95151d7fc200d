using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using BellaLin.InterProcessCommunicationLibrary;
using BridgeTimerControls;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;
using Xunit;

namespace Timer.Tests;

[Collection(nameof(TimerRoot))]
public class TimerHostTests
{
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Starts the built host program as a child process and waits until its TCP server listens.</summary>
    private static async Task<Process> StartHostAsync(int port, int webPort)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
        foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "NamedPipesManager.dll"), "-s", "-n", "timer", "-p", $"{port}", "-w", $"{webPort}" })
            info.ArgumentList.Add(arg);
        var process = Process.Start(info)!;
        var started = new TaskCompletionSource();
        process.OutputDataReceived += (_, e) => { if (e.Data?.StartsWith("TCP server started") == true) started.TrySetResult(); };
        process.BeginOutputReadLine();
        await started.Task.WaitAsync(TimeSpan.FromSeconds(30));
        return process;
    }

    [Fact]
    public async Task HostProgram_AnswersClientAndWebPage_AndShutdownEndsIt()
    {
        int port = FreePort(), webPort = FreePort();
        using var host = await StartHostAsync(port, webPort);
        try
        {
            using var consumer = new ConsumerClient("127.0.0.1", port, "test");
            Assert.True(await consumer.ConnectAsync());
            Assert.Equal(InterProcessCommands.Pong, (await consumer.PingAsync()).Command);
            using var http = new HttpClient();
            Assert.Contains("var PAGE_VERSION = 9;", await http.GetStringAsync($"http://127.0.0.1:{webPort}/"));

            var reply = await consumer.SendAsync(new InterprocessDTO { Command = InterProcessCommands.Shutdown });
            Assert.Equal(InterProcessCommands.Accepted, reply.Command);
            Assert.True(host.WaitForExit(10000));
            Assert.Equal(0, host.ExitCode);
        }
        finally
        {
            if (!host.HasExited) host.Kill();
        }
    }

    [Fact]
    public async Task StopTimerHostCommand_ShutsTheHostDown()
    {
        int port = FreePort();
        using var host = await StartHostAsync(port, 0);
        try
        {
            var (timer, _) = TimerCountdownTests.Build(new BridgeTimerSettings { TimeHostName = "127.0.0.1", TimeHostPortNumber = port });

            await timer.StopTimerHostCommand.ExecuteAsync();

            Assert.True(host.WaitForExit(10000));
            Assert.False(BridgeTimerViewmodel.IsPortListening(port));
        }
        finally
        {
            if (!host.HasExited) host.Kill();
        }
    }

    [Fact]
    public async Task HostTimer_GivesTheWebPageItsColoursTextsSoundAndFiles()
    {
        int port = FreePort(), webPort = FreePort();
        using var host = await StartHostAsync(port, webPort);
        try
        {
            // the timer's folder: no change-time logo (the base logo stands in) and no change sound
            var folder = TimerRoot.LocalAppDataPath = Directory.CreateTempSubdirectory().FullName;
            foreach (var file in new[] { TimerRoot.RoundStartedLogoFile, TimerRoot.WarningLogoFile, TimerRoot.BaseLogoFile, TimerRoot.RoundStartedSoundFile, TimerRoot.WarningSoundFile, "picked.wav" })
                File.WriteAllText(Path.Combine(folder, file), file);
            var (timer, _) = TimerCountdownTests.Build(new BridgeTimerSettings
            {
                TimeHostName = "127.0.0.1", TimeHostPortNumber = port, SelectedRemoteControlMode = BridgeTimerSettings.RemoteControlMode.Host, CustomTextAfterLastRound = "Thanks"
            });
            timer.SetPollingClient();
            await timer.ConfirmHostRunningAsync();
            await timer.ToggleSoundCommand.ExecuteAsync();

            using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{webPort}") };
            var theme = default(System.Text.Json.JsonElement);
            for (int attempt = 0; attempt < 20 && !(theme.ValueKind == System.Text.Json.JsonValueKind.Object && theme.GetProperty("muted").GetBoolean()); attempt++, await Task.Delay(100))
                theme = System.Text.Json.JsonDocument.Parse(await http.GetStringAsync("/api/state")).RootElement.GetProperty("theme");
            Assert.Equal(("#006400", "#EB9605", "Thanks", true),
                (theme.GetProperty("playBg").GetString(), theme.GetProperty("warnBg").GetString(), theme.GetProperty("endText").GetString(), theme.GetProperty("muted").GetBoolean()));

            // a picked change sound is sent again with the other files
            TimerRoot.PickFile = _ => Task.FromResult<string?>(Path.Combine(folder, "picked.wav"));
            await timer.SelectSoundCommand.ExecuteAsync(TimerRoot.RoundEndedSoundFile);
            var assets = default(System.Text.Json.JsonElement);
            for (int attempt = 0; attempt < 20 && !(assets.ValueKind == System.Text.Json.JsonValueKind.Object && assets.TryGetProperty("sounds", out var sounds) && sounds.TryGetProperty("change", out _)); attempt++, await Task.Delay(100))
                assets = System.Text.Json.JsonDocument.Parse(await http.GetStringAsync("/api/assets")).RootElement;
            string Asset(string group, string key) => assets.GetProperty(group).GetProperty(key).GetProperty("mime").GetString() + " "
                + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(assets.GetProperty(group).GetProperty(key).GetProperty("data").GetString()!));
            Assert.Equal(("image/png roundstarted.png", "image/png warning.png", "image/png Bridgemate_logo_black.png", "audio/wav roundstarted.wav", "audio/wav warning.wav", "audio/wav picked.wav"),
                (Asset("logos", "play"), Asset("logos", "warn"), Asset("logos", "change"), Asset("sounds", "start"), Asset("sounds", "warning"), Asset("sounds", "change")));
        }
        finally
        {
            host.Kill();
        }
    }

    [Fact]
    public async Task ProducedPayloads_ReachEachConsumer()
    {
        int port = FreePort();
        using var cts = new CancellationTokenSource();
        _ = new TcpQueueServer(port).StartAsync(cts.Token);
        using var producer = new ProducerClient("127.0.0.1", port, "producer");
        using var first = new ConsumerClient("127.0.0.1", port, "first");
        using var second = new ConsumerClient("127.0.0.1", port, "second");
        Assert.True(await producer.ConnectAsync());
        Assert.True(await first.ConnectAsync());
        Assert.True(await second.ConnectAsync());

        foreach (var payload in new[] { "HandleNewSettings;3;0;20;5;2;Cup", "SetExternalPlayTime;1200;1;False;1", "PauseTimer;1100;1;True;2" })
            Assert.Equal(InterProcessCommands.Accepted, (await producer.ProduceAsync(payload)).Command);

        // PeekLast hands each consumer the settings once, then the last timer payload; Poll only the timer payload.
        foreach (var consumer in new[] { first, second })
        {
            var settings = await consumer.PollAsync(pollLast: true);
            Assert.Equal(InterProcessCommands.Data, settings.Command);
            Assert.StartsWith("HandleNewSettings;3;0;20;5;2;Cup;", settings.Payload);
            Assert.StartsWith("PauseTimer;1100;1;True;2;", (await consumer.PollAsync(pollLast: true)).Payload);
            Assert.StartsWith("PauseTimer;1100;1;True;2;", (await consumer.PollAsync()).Payload);
        }

        var pong = await producer.PingAsync();
        Assert.Equal((InterProcessCommands.Pong, "2"), (pong.Command, pong.Payload));
        Assert.Equal(InterProcessCommands.Inactive, (await producer.PollAsync()).Command);
        Assert.Equal(InterProcessCommands.Inactive, (await first.ProduceAsync("StopTimer;0;1;False;3")).Command);
        cts.Cancel();
    }

    [Fact]
    public async Task DeadServer_IsNotConnected_UntilItStarts_AndUnknownCommandIsAnswered()
    {
        int port = FreePort();
        using var client = new ConsumerClient("127.0.0.1", port, "early");
        Assert.False(await client.ConnectAsync());
        Assert.Equal(InterProcessCommands.NotConnected, (await client.PollAsync()).Command);

        using var cts = new CancellationTokenSource();
        _ = new TcpQueueServer(port).StartAsync(cts.Token);
        // The next call connects by itself.
        Assert.Equal(InterProcessCommands.Pong, (await client.PingAsync()).Command);
        var reply = await client.SendAsync(new InterprocessDTO { Command = InterProcessCommands.ClientCount });
        Assert.Equal(InterProcessCommands.Unknown, reply.Command);
        cts.Cancel();
    }

    [Fact]
    public async Task WebPage_ShowsWhatTheProducerSent()
    {
        int port = FreePort(), webPort = FreePort();
        string font = Path.Combine(AppContext.BaseDirectory, "DS-DIGIT.TTF");
        File.WriteAllBytes(font, new byte[] { 0, 1, 0, 0 });
        using var host = await StartHostAsync(port, webPort);
        try
        {
            using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{webPort}") };
            Assert.Equal("{}", await http.GetStringAsync("/api/assets"));
            using var producer = new ProducerClient("127.0.0.1", port, "producer");
            foreach (var payload in new[] { "HandleNewSettings;4;1;10;5;2;Cup;Final", "SetExternalPlayTime;3000;2;False;7", "WebTheme;{\"title\":\"Club\"}", "WebAssets;{\"logos\":null}" })
                Assert.Equal(InterProcessCommands.Accepted, (await producer.ProduceAsync(payload)).Command);

            var state = System.Text.Json.JsonDocument.Parse(await http.GetStringAsync("/api/state")).RootElement;
            Assert.Equal("SetExternalPlayTime", state.GetProperty("command").GetString());
            Assert.Equal((3000, 2, 7), (state.GetProperty("seconds").GetInt32(), state.GetProperty("round").GetInt32(), state.GetProperty("storedTicks").GetInt32()));
            Assert.True(state.GetProperty("elapsedMs").GetDouble() >= 0);
            var settings = state.GetProperty("settings");
            Assert.Equal((4, 10, "Cup;Final"), (settings.GetProperty("rounds").GetInt32(), settings.GetProperty("minutes").GetInt32(), settings.GetProperty("title").GetString()));
            Assert.Equal("Club", state.GetProperty("theme").GetProperty("title").GetString());
            Assert.Equal(1, state.GetProperty("assetsVersion").GetInt64());
            Assert.Equal("{\"logos\":null}", await http.GetStringAsync("/api/assets"));
            Assert.Equal(new byte[] { 0, 1, 0, 0 }, await http.GetByteArrayAsync("/led.ttf"));
        }
        finally
        {
            host.Kill();
            File.Delete(font);
        }
    }
}
