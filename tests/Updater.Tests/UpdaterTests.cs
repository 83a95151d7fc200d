using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Models;
using BackgroundUpdater.Services;
using Xunit;

namespace Updater.Tests
{
	/// <summary>Static file server on 127.0.0.1 (free port) with Range support; records Range headers.</summary>
	sealed class StaticServer : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		public readonly string Root = Directory.CreateTempSubdirectory("upd").FullName;
		public string Staging => Root + ".staging";
		public readonly List<string> Ranges = new List<string>();
		public string BaseUrl { get; }

		public StaticServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
			probe.Stop();
			_listener.Prefixes.Add(BaseUrl);
			_listener.Start();
			_ = Task.Run(Serve);
		}

		async Task Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = await _listener.GetContextAsync(); } catch { return; }
				using var resp = ctx.Response;
				string path = Path.Combine(Root, ctx.Request.Url.AbsolutePath.TrimStart('/'));
				if (!File.Exists(path)) { resp.StatusCode = 404; continue; }
				byte[] data = File.ReadAllBytes(path);
				string range = ctx.Request.Headers["Range"];
				int from = 0;
				if (range != null)
				{
					lock (Ranges) Ranges.Add(range);
					from = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
					if (from >= data.Length) { resp.StatusCode = 416; continue; }
					resp.StatusCode = 206;
					resp.AddHeader("Content-Range", $"bytes {from}-{data.Length - 1}/{data.Length}");
				}
				resp.ContentLength64 = data.Length - from;
				resp.OutputStream.Write(data, from, data.Length - from);
			}
		}

		public byte[] AddInstaller(string name, int size = 300_000)
		{
			byte[] data = RandomNumberGenerator.GetBytes(size);
			File.WriteAllBytes(Path.Combine(Root, name), data);
			return data;
		}

		public void AddManifest(string latest, string file = null, string hash = null, string minimum = null, long size = 0) =>
			File.WriteAllText(Path.Combine(Root, "App.json"), JsonSerializer.Serialize(new UpdateManifest
			{
				AppIdentifier = "App", LatestVersion = latest, MinimumRequiredVersion = minimum,
				DownloadUrl = BaseUrl + file, Sha256Hash = hash, FileSizeBytes = size
			}));

		public UpdateChecker Checker(string current = "1.0.0.0") => new UpdateChecker(Config(current));

		public UpdateConfiguration Config(string current = "1.0.0.0") => new UpdateConfiguration
		{
			ServerBaseUrl = BaseUrl, AppIdentifier = "App", CurrentVersion = Version.Parse(current), StagingFolder = Staging
		};

		public void Dispose()
		{
			_listener.Close();
			Directory.Delete(Root, true);
			if (Directory.Exists(Staging)) Directory.Delete(Staging, true);
		}
	}

	public class UpdaterTests
	{
		static string Hex(byte[] data) => Convert.ToHexString(SHA256.HashData(data));

		[Fact]
		public async Task CheckForUpdate_ComparesManifestVersions_AndReportsMissingManifest()
		{
			using var server = new StaticServer();
			server.AddManifest("2.0.0.0", "App_2.0.0.0.exe", minimum: "1.5.0.0");

			UpdateResult result = await server.Checker().CheckForUpdateAsync();
			Assert.Equal(UpdateStatus.Available, result.Status);
			Assert.Equal(new Version(2, 0, 0, 0), result.LatestVersion);
			Assert.True(result.IsRequired);

			Assert.Equal(UpdateStatus.NoUpdateAvailable, (await server.Checker("2.0.0.0").CheckForUpdateAsync()).Status);

			File.Delete(Path.Combine(server.Root, "App.json"));
			Assert.Equal(UpdateStatus.NoManifest, (await server.Checker().CheckForUpdateAsync()).Status);
		}

		[Fact]
		public async Task CheckAndDownload_VerifiesHash_AndReportsProgress()
		{
			using var server = new StaticServer();
			byte[] data = server.AddInstaller("App_2.0.0.0.exe");
			server.AddManifest("2.0.0.0", "App_2.0.0.0.exe", Hex(data).ToLowerInvariant(), size: data.Length);
			UpdateChecker checker = server.Checker();
			bool reachedFull = false;
			UpdateResult completed = null;
			checker.ProgressChanged += (_, p) => { if (p.PercentComplete == 100) reachedFull = true; };
			checker.UpdateCheckCompleted += (_, r) => completed = r;

			UpdateResult result = await checker.CheckAndDownloadAsync();

			Assert.Equal(UpdateStatus.Downloaded, result.Status);
			Assert.Same(result, completed);
			Assert.Equal(Path.Combine(server.Staging, "App_2.0.0.0.exe"), result.DownloadedFilePath);
			Assert.Equal(data, File.ReadAllBytes(result.DownloadedFilePath));
			Assert.True(SpinWait.SpinUntil(() => reachedFull, 5000));
		}

		[Fact]
		public async Task CheckAndDownload_WrongHash_FailsAndDeletesFile()
		{
			using var server = new StaticServer();
			byte[] data = server.AddInstaller("App_2.0.0.0.exe");
			server.AddManifest("2.0.0.0", "App_2.0.0.0.exe", Hex(new byte[1]), size: data.Length);

			UpdateResult result = await server.Checker().CheckAndDownloadAsync();

			Assert.Equal(UpdateStatus.Failed, result.Status);
			Assert.False(File.Exists(Path.Combine(server.Staging, "App_2.0.0.0.exe")));
		}

		[Fact]
		public async Task CheckAndDownload_ResumesPartialFileWithRange()
		{
			using var server = new StaticServer();
			byte[] data = server.AddInstaller("App_2.0.0.0.exe");
			server.AddManifest("2.0.0.0", "App_2.0.0.0.exe", Hex(data), size: data.Length);
			Directory.CreateDirectory(server.Staging);
			File.WriteAllBytes(Path.Combine(server.Staging, "App_2.0.0.0.exe.partial"), data.Take(1000).ToArray());

			UpdateResult result = await server.Checker().CheckAndDownloadAsync();

			Assert.Equal(UpdateStatus.Downloaded, result.Status);
			Assert.Equal(new[] { "bytes=1000-" }, server.Ranges);
			Assert.Equal(data, File.ReadAllBytes(result.DownloadedFilePath));
			Assert.False(File.Exists(result.DownloadedFilePath + ".partial"));
		}

		[Fact]
		public async Task CheckAndDownload_WholeFileLeftAsPartial_DownloadsOnNextAttempt()
		{
			using var server = new StaticServer();
			byte[] data = server.AddInstaller("App_2.0.0.0.exe");
			server.AddManifest("2.0.0.0", "App_2.0.0.0.exe", Hex(data), size: data.Length);
			Directory.CreateDirectory(server.Staging);
			File.WriteAllBytes(Path.Combine(server.Staging, "App_2.0.0.0.exe.partial"), data);

			Assert.NotEqual(UpdateStatus.Downloaded, (await server.Checker().CheckAndDownloadAsync()).Status);
			UpdateResult result = await server.Checker().CheckAndDownloadAsync();

			Assert.Equal(UpdateStatus.Downloaded, result.Status);
			Assert.Equal(data, File.ReadAllBytes(result.DownloadedFilePath));
		}

		[Fact]
		public async Task PendingOrNew_UsesStagingFolder_AndCleansStaleFiles()
		{
			using var server = new StaticServer(); // no manifest: a server check would give NoManifest
			Directory.CreateDirectory(server.Staging);
			string stale = Path.Combine(server.Staging, "App_0.9.0.0.exe");
			File.WriteAllText(stale, "old");
			File.WriteAllText(Path.Combine(server.Staging, "App_2.0.0.0.exe.partial"), "part");
			UpdateChecker checker = server.Checker();

			UpdateResult result = await checker.CheckForPendingOrNewUpdateAsync();
			Assert.Equal(UpdateStatus.DownloadInterrupted, result.Status);
			Assert.Equal(new Version(2, 0, 0, 0), result.LatestVersion);
			Assert.False(File.Exists(stale));

			string installer = Path.Combine(server.Staging, "App_2.0.0.0.exe");
			File.WriteAllText(installer, "new");
			result = await checker.CheckForPendingOrNewUpdateAsync();
			Assert.Equal(UpdateStatus.Downloaded, result.Status);
			Assert.Equal(installer, result.DownloadedFilePath);

			server.Checker("3.0.0.0").CleanupStaleStagedFiles();
			Assert.False(Directory.Exists(server.Staging));
		}

		[Fact]
		public void ApplyZipUpdate_ExtractsZipNotInstaller_AndWritesCopyScript()
		{
			using var server = new StaticServer();
			Directory.CreateDirectory(server.Staging);
			File.WriteAllText(Path.Combine(server.Staging, "App_2.0.0.0.exe"), "installer");
			string zip = Path.Combine(server.Staging, "App_2.0.0.0.zip");
			using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
			using (var writer = new StreamWriter(archive.CreateEntry("App.exe").Open()))
				writer.Write("new app");
			string target = Path.Combine(server.Root, "installed");

			server.Checker().ApplyZipUpdate(target, "App.exe"); // starting cmd.exe fails off Windows

			Assert.Equal("new app", File.ReadAllText(Path.Combine(server.Staging, "Unzip", "App.exe")));
			string script = Directory.GetFiles(Path.GetTempPath(), "BackgroundUpdater_Apply_*.cmd")
				.Single(f => File.ReadAllText(f).Contains(target));
			string text = File.ReadAllText(script);
			File.Delete(script);
			Assert.Contains($"xcopy /s /y /q \"{Path.Combine(server.Staging, "Unzip")}\\*\" \"{target}\\\"", text);
		}

		[Fact]
		public async Task PublishedManifest_IsServedAndDownloaded()
		{
			using var server = new StaticServer();
			string installer = Path.Combine(server.Root, "App_2.0.0.0.exe");
			byte[] data = server.AddInstaller("App_2.0.0.0.exe");

			string manifest = ManifestPublisher.Publish(installer, new Version(2, 0, 0, 0), server.Config("2.0.0.0"), isRequired: true);

			Assert.Equal(Path.Combine(server.Root, "App.json"), manifest);
			UpdateResult result = await server.Checker("1.9.0.0").CheckAndDownloadAsync();
			Assert.Equal(UpdateStatus.Downloaded, result.Status);
			Assert.True(result.IsRequired);
			Assert.Equal(data, File.ReadAllBytes(result.DownloadedFilePath));
		}
	}
}
