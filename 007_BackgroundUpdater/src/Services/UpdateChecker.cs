using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Logging;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
	/// <summary>
	/// Main entry point for checking and downloading application updates.
	/// </summary>
	public class UpdateChecker : IUpdateChecker
	{
		private readonly UpdateConfiguration _config;
		private readonly IUpdateLogger _logger;
		private readonly HttpClient _httpClient;
		private readonly ManifestFetcher _manifestFetcher;
		private readonly IUpdateDownloader _downloader;
		private readonly bool _isFileBased;
		/// <summary>
		/// Allows only one check or download at a time per instance. CheckForUpdateAsync and
		/// CheckAndDownloadAsync each hold it for their whole run.
		/// </summary>
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Occurs when the download progress changes.
		/// </summary>
		public event EventHandler<DownloadProgress> ProgressChanged;

		/// <summary>
		/// Occurs when an update check has completed.
		/// </summary>
		public event EventHandler<UpdateResult> UpdateCheckCompleted;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateChecker"/> class.
		/// </summary>
		/// <param name="config">The update configuration.</param>
		/// <param name="logger">Optional logger for update operations.</param>
		public UpdateChecker(UpdateConfiguration config, IUpdateLogger logger = null)
		{
			// Validation runs before any HttpClient is built, so a rejected configuration leaves
			// nothing behind to dispose.
			_config = config ?? throw new ArgumentNullException(nameof(config));

			if ( string.IsNullOrEmpty(config.ServerBaseUrl) )
			{
				throw new ArgumentException("ServerBaseUrl must be specified.", nameof(config));
			}

			if ( string.IsNullOrEmpty(config.AppIdentifier) )
			{
				throw new ArgumentException("AppIdentifier must be specified.", nameof(config));
			}

			if ( config.CurrentVersion == null )
			{
				throw new ArgumentException("CurrentVersion must be specified.", nameof(config));
			}

			_logger = logger ?? new NullLogger();
			// The transport is chosen once, from ServerBaseUrl. A file path means file copying for
			// both the manifest and the installer, with no HttpClient at all.
			_isFileBased = PathHelper.IsFileBasedPath(config.ServerBaseUrl);

			if ( _isFileBased )
			{
				// For file-based paths, we don't need HTTP
				_httpClient = null;
				_manifestFetcher = new ManifestFetcher(null, _logger);
				_downloader = new FileShareCopier(_logger);
			}
			else
			{
				HttpClientHandler handler = new HttpClientHandler();
				// Without a configured proxy, the handler keeps its default proxy behaviour.
				if ( config.Proxy != null )
				{
					handler.Proxy = config.Proxy;
				}

				// One client is shared by the manifest fetcher and the downloader, so this Timeout
				// applies to requests from both.
				_httpClient = new HttpClient(handler)
				{
					Timeout = config.Timeout
				};
				_manifestFetcher = new ManifestFetcher(_httpClient, _logger);
				_downloader = new FileDownloader(_httpClient, _logger);
			}
		}

		/// <summary>
		/// Gets the full path to the staging folder.
		/// Uses a version-tailored folder under ~/Downloads by default.
		/// </summary>
		public string StagingFolder => _config.StagingFolder;

		/// <summary>
		/// Checks for available updates without downloading.
		/// </summary>
		/// <param name="cancellationToken">A token to cancel the operation.</param>
		/// <returns>The update check result.</returns>
		public async Task<UpdateResult> CheckForUpdateAsync(CancellationToken cancellationToken = default)
		{
			// The wait sits outside the try block so that a cancelled wait never reaches the
			// finally and releases a slot it never took. Unlike CheckAndDownloadAsync, this method
			// does not raise UpdateCheckCompleted.
			await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);

			try
			{
				(UpdateManifest manifest, UpdateResult earlyResult) = await FetchManifestAsync(cancellationToken).ConfigureAwait(false);
				if ( earlyResult != null )
				{
					return earlyResult;
				}

				return EvaluateManifest(manifest);
			}
			catch ( Exception ex )
			{
				// Fetch failures already come back as early results. This catch covers exceptions
				// thrown while the manifest is being evaluated.
				_logger.LogError("Failed to check for updates.", ex);
				return new UpdateResult
				{
					Status = UpdateStatus.Error,
					ErrorMessage = ex.Message
				};
			}
			finally
			{
				_semaphore.Release();
			}
		}

		/// <summary>
		/// Checks for updates and downloads if an update is available.
		/// Raises <see cref="UpdateCheckCompleted"/> once with the final result (including Downloaded when applicable).
		/// </summary>
		/// <param name="cancellationToken">A token to cancel the operation.</param>
		/// <returns>The final update result (e.g. Downloaded with path when the file is ready to use).</returns>
		public async Task<UpdateResult> CheckAndDownloadAsync(CancellationToken cancellationToken = default)
		{
			// The wait is outside the try block for the same reason as in CheckForUpdateAsync.
			// Every path below raises UpdateCheckCompleted exactly once, while the semaphore is
			// still held.
			await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);

			try
			{
				(UpdateManifest manifest, UpdateResult earlyResult) = await FetchManifestAsync(cancellationToken).ConfigureAwait(false);
				if ( earlyResult != null )
				{
					OnUpdateCheckCompleted(earlyResult);
					return earlyResult;
				}

				UpdateResult checkResult = EvaluateManifest(manifest);

				if ( checkResult.Status == UpdateStatus.UpdateAvailable )
				{
					UpdateResult downloadResult = await DownloadUpdateAsync(manifest, checkResult, cancellationToken).ConfigureAwait(false);
					// The download outcome, Downloaded or Error, replaces the check result, so
					// both the event and the return value report the final state.
					checkResult = downloadResult;
				}
				// Raise the event once for the final result.
				OnUpdateCheckCompleted(checkResult);

				return checkResult;
			}
			catch ( Exception ex )
			{
				_logger.LogError("Failed to check and download update.", ex);
				UpdateResult errorResult = new UpdateResult
				{
					Status = UpdateStatus.Error,
					ErrorMessage = ex.Message
				};
				OnUpdateCheckCompleted(errorResult);
				return errorResult;
			}
			finally
			{
				_semaphore.Release();
			}
		}

		/// <summary>
		/// Fetches the manifest and returns an early result if the fetch fails.
		/// </summary>
		/// <param name="cancellationToken">A token to cancel the operation.</param>
		/// <returns>A tuple containing the manifest or null and an early result if fetch failed.</returns>
		private async Task<(UpdateManifest Manifest, UpdateResult EarlyResult)> FetchManifestAsync(CancellationToken cancellationToken)
		{
			// The ManifestNotFoundException catch must stay ahead of the general one. Any other
			// exception, cancellation included, becomes an Error result with a fixed message; the
			// detail goes only to the log.
			try
			{
				UpdateManifest manifest = await _manifestFetcher.FetchAsync(
					_config.ServerBaseUrl,
					_config.ManifestFileName,
					cancellationToken).ConfigureAwait(false);
				return (manifest, null);
			}
			catch ( ManifestNotFoundException ex )
			{
				_logger.LogWarning(ex.Message);
				return (null, new UpdateResult
				{
					Status = UpdateStatus.ManifestNotFound,
					ErrorMessage = ex.Message
				});
			}
			catch ( Exception ex )
			{
				_logger.LogError("Failed to fetch update manifest.", ex);
				return (null, new UpdateResult
				{
					Status = UpdateStatus.Error,
					ErrorMessage = "Failed to fetch manifest."
				});
			}
		}

		/// <summary>
		/// Checks if the current connection is metered.
		/// </summary>
		/// <returns>True if the connection is metered, false otherwise.</returns>
		private bool CheckIsMeteredConnection()
		{
			// With no provider, the connection is treated as unmetered. A provider that throws is
			// logged and is also reported as unmetered.
			if ( _config.ConnectionCostProvider == null )
			{
				return false;
			}

			try
			{
				bool isMetered = _config.ConnectionCostProvider.IsMeteredConnection();
				if ( isMetered )
				{
					_logger.LogInfo("Current connection is metered.");
				}
				return isMetered;
			}
			catch ( Exception ex )
			{
				_logger.LogError("Failed to check connection cost.", ex);
				return false;
			}
		}

		/// <summary>
		/// Evaluates the manifest and determines if an update is available.
		/// </summary>
		/// <param name="manifest">The update manifest.</param>
		/// <returns>The update result, or an error result if version parsing fails.</returns>
		private UpdateResult EvaluateManifest(UpdateManifest manifest)
		{
			// A null or unparsable LatestVersion gives an Error result rather than an exception.
			if ( !Version.TryParse(manifest.LatestVersion, out Version latestVersion) )
			{
				return new UpdateResult
				{
					Status = UpdateStatus.Error,
					ErrorMessage = $"Invalid version format in manifest: {manifest.LatestVersion}"
				};
			}

			// Build the release notes URL from the version number if configured
			if ( !string.IsNullOrEmpty(_config.ReleaseNotesBaseUrl) &&
				!string.IsNullOrEmpty(_config.ReleaseNotesFileNameRoot) )
			{
				// When both settings are present, the built URL overwrites any ReleaseNotesUrl the
				// manifest carried.
				manifest.ReleaseNotesUrl = BuildReleaseNotesUrl(latestVersion);
			}

			bool isRequired = manifest.IsRequired;

			// Check if the current version is below the minimum required version
			if ( !isRequired &&
				!string.IsNullOrEmpty(manifest.MinimumRequiredVersion) &&
				Version.TryParse(manifest.MinimumRequiredVersion, out Version minimumRequiredVersion) )
			{
				isRequired = _config.CurrentVersion < minimumRequiredVersion;
			}

			// This is measured before the up-to-date branch so that both results carry it.
			bool isMetered = CheckIsMeteredConnection();

			if ( latestVersion <= _config.CurrentVersion )
			{
				_logger.LogInfo("No update available. Current version is up to date.");
				return new UpdateResult
				{
					Status = UpdateStatus.NoUpdateAvailable,
					LatestVersion = latestVersion,
					IsMeteredConnection = isMetered,
					SupportedUntilUtc = manifest.SupportedUntilUtc
				};
			}

			_logger.LogInfo($"Update available: {latestVersion} (current: {_config.CurrentVersion}, required: {isRequired})");

			return new UpdateResult
			{
				Status = UpdateStatus.UpdateAvailable,
				LatestVersion = latestVersion,
				ReleaseNotes = manifest.ReleaseNotes,
				ReleaseNotesUrl = manifest.ReleaseNotesUrl,
				IsRequired = isRequired,
				IsMeteredConnection = isMetered,
				SupportedUntilUtc = manifest.SupportedUntilUtc
			};
		}

		/// <summary>
		/// Builds the release notes URL from the version number using the configured
		/// base URL and filename root.
		/// </summary>
		/// <param name="version">The version to build the URL for.</param>
		/// <returns>The full release notes URL.</returns>
		private string BuildReleaseNotesUrl(Version version)
		{
			// Version format: Major.Minor.Build.Revision
			
			int major = version.Major;
			// Missing parts of a parsed Version are -1. They are written as 0 so the name always
			// has four numbers; for example "2.1" gives "{root}_2.1.0.0.html".
			int minor = version.Minor < 0 ? 0 : version.Minor;
			int build = version.Build < 0 ? 0 : version.Build;
			int revision = version.Revision < 0 ? 0 : version.Revision;

			// Remove trailing slash from base URL if present
			string baseUrl = _config.ReleaseNotesBaseUrl.TrimEnd('/', '\\');

			// Format: {root}_{major}.{minor}.{build}.{revision}.html
			return $"{baseUrl}/{_config.ReleaseNotesFileNameRoot}_{major}.{minor}.{build}.{revision}.html";
		}

		/// <summary>
		/// Downloads the update to the staging folder.
		/// </summary>
		/// <param name="manifest">The update manifest.</param>
		/// <param name="checkResult">The base update result from the check.</param>
		/// <param name="cancellationToken">A token to cancel the operation.</param>
		/// <returns>The update result with downloaded file path.</returns>
		private async Task<UpdateResult> DownloadUpdateAsync(
			UpdateManifest manifest,
			UpdateResult checkResult,
			CancellationToken cancellationToken)
		{
			try
			{
				// Ensure staging folder exists
				string stagingFolder = _config.StagingFolder;
				if (!Directory.Exists(stagingFolder))
				{
					Directory.CreateDirectory(stagingFolder);
				}

				// Take the filename for the download from the download URL
				string fileName;
				// A file path gives its name directly. A URL gives its name from Uri.LocalPath, so
				// any query string or fragment is dropped. The name must carry a four-part version
				// for the staging-folder scans to recognise it later.
				if ( PathHelper.IsFileBasedPath(manifest.DownloadUrl) )
				{
					fileName = Path.GetFileName(manifest.DownloadUrl);
				}
				else
				{
					fileName = Path.GetFileName(new Uri(manifest.DownloadUrl).LocalPath);
				}
				string destinationPath = Path.Combine(stagingFolder, fileName);

				// Create progress handler
				IProgress<DownloadProgress> progress = new Progress<DownloadProgress>(p => OnProgressChanged(p));

				// Download the file
				await _downloader.DownloadAsync(
					manifest.DownloadUrl,
					destinationPath,
					manifest.FileSizeBytes,
					progress,
					cancellationToken).ConfigureAwait(false);

				// Verify hash if provided
				if ( !string.IsNullOrEmpty(manifest.Sha256Hash) )
				{
					_logger.LogInfo("Verifying file hash...");
					// A mismatching file is deleted so that later staging scans do not report it
					// as a pending installer. An empty hash skips verification altogether.
					if ( !HashVerifier.Verify(destinationPath, manifest.Sha256Hash) )
					{
						_logger.LogError("Hash verification failed. Deleting downloaded file.");
						File.Delete(destinationPath);
						return new UpdateResult
						{
							Status = UpdateStatus.Error,
							LatestVersion = checkResult.LatestVersion,
							ReleaseNotes = checkResult.ReleaseNotes,
							ReleaseNotesUrl = checkResult.ReleaseNotesUrl,
							IsRequired = checkResult.IsRequired,
							SupportedUntilUtc = checkResult.SupportedUntilUtc,
							ErrorMessage = "Downloaded file failed hash verification."
						};
					}
					_logger.LogInfo("Hash verification passed.");
				}

				return new UpdateResult
				{
					Status = UpdateStatus.Downloaded,
					LatestVersion = checkResult.LatestVersion,
					DownloadedFilePath = destinationPath,
					ReleaseNotes = checkResult.ReleaseNotes,
					ReleaseNotesUrl = checkResult.ReleaseNotesUrl,
					IsRequired = checkResult.IsRequired,
					SupportedUntilUtc = checkResult.SupportedUntilUtc
				};
			}
			catch ( Exception ex )
			{
				_logger.LogError("Failed to download update.", ex);
				// Failures keep the version, notes and required flag from the check, so the caller
				// can still describe the update.
				return new UpdateResult
				{
					Status = UpdateStatus.Error,
					LatestVersion = checkResult.LatestVersion,
					ReleaseNotes = checkResult.ReleaseNotes,
					ReleaseNotesUrl = checkResult.ReleaseNotesUrl,
					IsRequired = checkResult.IsRequired,
					SupportedUntilUtc = checkResult.SupportedUntilUtc,
					ErrorMessage = ex.Message
				};
			}
		}

		/// <summary>
		/// Finds the first staging file that contains a version greater than the specified version.
		/// </summary>
		/// <param name="currentVersion">The current version to compare against.</param>
		/// <param name="zipOnly">True to consider only zip files.</param>
		/// <returns>The version and file path if found, otherwise null.</returns>
		/// <exception cref="ArgumentNullException">Thrown if currentVersion is null.</exception>
		public (Version newVersion, string filePath)? CheckForNewerDownloadedVersion(Version currentVersion, bool zipOnly = false)
		{
			if ( currentVersion == null )
			{
				throw new ArgumentNullException(nameof(currentVersion));
			}

			string stagingFolder = _config.StagingFolder;
			if (!Directory.Exists(stagingFolder))
			{
				_logger.LogInfo($"Staging folder does not exist: {stagingFolder}");
				return null;
			}

			// With zipOnly, the .exe scan is skipped; otherwise .exe files are listed ahead of
			// .zip files. Only the top level of the staging folder is searched.
			string[] exeFiles = zipOnly ? new string[0] : Directory.GetFiles(stagingFolder, "*.exe");
			string[] zipFiles = Directory.GetFiles(stagingFolder, "*.zip");
			string[] allFiles = new string[exeFiles.Length + zipFiles.Length];
			exeFiles.CopyTo(allFiles, 0);
			zipFiles.CopyTo(allFiles, exeFiles.Length);

			if ( allFiles.Length == 0 )
			{
				_logger.LogInfo("No downloaded update found in staging folder.");
				return null;
			}

			// Regex to extract version from filename pattern: name_major.minor.build.revision.exe or name_major.minor.build.revision.zip
			Regex versionPattern = new Regex(@"(\d+)\.(\d+)\.(\d+)\.(\d+)");

			foreach ( string fullPath in allFiles )
			{
				string fileName = Path.GetFileNameWithoutExtension(fullPath);
				Match match = versionPattern.Match(fileName);
				
				if ( match.Success )
				{
					Version foundVersion = new Version(
						int.Parse(match.Groups[1].Value),
						int.Parse(match.Groups[2].Value),
						int.Parse(match.Groups[3].Value),
						int.Parse(match.Groups[4].Value));
					
					if ( foundVersion > currentVersion )
					{
						_logger.LogInfo($"Found newer downloaded version {foundVersion} at {fullPath}");
						return (foundVersion, fullPath);
					}
					else
					{
						_logger.LogInfo($"Downloaded version {foundVersion} is not newer than current {currentVersion}.");
					}
				}
				else
				{
					_logger.LogWarning($"Could not extract version from filename: {fileName}");
				}
			}

			return null;
		}

		/// <summary>
		/// Combined check for pending updates and new updates.
		/// First checks if an installer is already downloaded in the staging folder.
		/// If not found, checks for partial downloads. If no partial download is found, checks the server.
		/// </summary>
		/// <param name="cancellationToken">A token to cancel the operation.</param>
		/// <returns>
		/// An UpdateResult indicating one of three scenarios:
		/// 1. Downloaded - an installer file is already present in the staging folder
		/// 2. DownloadInProgress - a partial download was found (file incomplete)
		/// 3. Standard check result (NoUpdateAvailable, UpdateAvailable, etc.)
		/// </returns>
		public async Task<UpdateResult> CheckForPendingOrNewUpdateAsync(CancellationToken cancellationToken = default)
		{
			// Clean up any stale staging files before checking
			CleanupStaleStagedFiles();
			
			// First, check if a newer installer is already downloaded in the staging folder
			(Version newVersion, string filePath)? downloaded = CheckForNewerDownloadedVersion(_config.CurrentVersion);
			// The cleanup above runs first so obsolete files are gone before this scan. A complete
			// file wins over a partial one, and both win over the server check. Results built from
			// staged files carry no release notes or required flag, because no manifest is read.
			if ( downloaded.HasValue )
			{
				_logger.LogInfo($"Pending installer found: version {downloaded.Value.newVersion} at {downloaded.Value.filePath}");
				return new UpdateResult
				{
					Status = UpdateStatus.Downloaded,
					LatestVersion = downloaded.Value.newVersion,
					DownloadedFilePath = downloaded.Value.filePath,
					IsMeteredConnection = CheckIsMeteredConnection()
				};
			}

			// No installer downloaded, check for partial downloads (.partial files)
			(Version partialVersion, string partialPath, long partialSize)? partialDownload = CheckForPartialDownload(_config.CurrentVersion);
			if ( partialDownload.HasValue )
			{
				_logger.LogInfo($"Partial download found: version {partialDownload.Value.partialVersion} at {partialDownload.Value.partialPath} ({partialDownload.Value.partialSize} bytes)");
				return new UpdateResult
				{
					Status = UpdateStatus.DownloadInProgress,
					LatestVersion = partialDownload.Value.partialVersion,
					IsMeteredConnection = CheckIsMeteredConnection()
				};
			}

			// No pending download found, check server for new updates
			UpdateResult serverResult = await CheckForUpdateAsync(cancellationToken).ConfigureAwait(false);
			return serverResult;
		}

		/// <summary>
		/// Checks for a partial download in the staging folder.
		/// Returns the version and file size if a partial file is found.
		/// </summary>
		/// <param name="currentVersion">The current version to compare against.</param>
		/// <returns>The partial download version, file path, and size if found, otherwise null.</returns>
		private (Version partialVersion, string partialPath, long partialSize)? CheckForPartialDownload(Version currentVersion)
		{
			string stagingFolder = _config.StagingFolder;
			if ( !Directory.Exists(stagingFolder) )
			{
				return null;
			}

			string[] partialFiles = Directory.GetFiles(stagingFolder, "*.partial");
			if ( partialFiles.Length == 0 )
			{
				return null;
			}

			// Regex to extract version from filename pattern: name_major.minor.build.revision.exe.partial
			Regex versionPattern = new Regex(@"(\d+)\.(\d+)\.(\d+)\.(\d+)");
			
			foreach ( string partialPath in partialFiles )
			{
				string fileName = Path.GetFileNameWithoutExtension(partialPath);
				// Remove the ".exe" part if present (for "xxx_1.2.3.4.exe.partial" format)
				if ( fileName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) )
				{
					fileName = Path.GetFileNameWithoutExtension(fileName);
				}
				
				Match match = versionPattern.Match(fileName);
				
				if ( match.Success )
				{
					Version foundVersion = new Version(
						int.Parse(match.Groups[1].Value),
						int.Parse(match.Groups[2].Value),
						int.Parse(match.Groups[3].Value),
						int.Parse(match.Groups[4].Value));
					
					if ( foundVersion > currentVersion )
					{
						// The size is only reported. The status is DownloadInProgress however much
						// of the file is present.
						long fileSize = new FileInfo(partialPath).Length;
						return (foundVersion, partialPath, fileSize);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Launches the newer installer found in the staging folder by CheckForNewerDownloadedVersion.
		/// </summary>
		/// <returns>The process that was started, or null if no installer found.</returns>
		public Process LaunchInstaller()
		{
			(Version newVersion, string filePath)? installer = CheckForNewerDownloadedVersion(_config.CurrentVersion);
			if ( !installer.HasValue )
			{
				_logger.LogError("LaunchInstaller called but no newer installer found in staging folder.");
				return null;
			}

			try
			{
				_logger.LogInfo($"Launching installer: {installer.Value.filePath}");
				
				// UseShellExecute opens the file through its association, so a staged .zip found
				// when no newer .exe exists is opened rather than run. Process.Start can return
				// null when the shell hands the file to an existing process.
				Process process = Process.Start(new ProcessStartInfo(installer.Value.filePath)
				{
					UseShellExecute = true
				});
				
				return process;
			}
			catch ( Exception ex )
			{
				_logger.LogError("Failed to launch installer.", ex);
				return null;
			}
		}

		/// <summary>
		/// Removes obsolete update files from the staging folder.
		/// Deletes the staging folder if nothing newer remains in it.
		/// Also cleans up partial downloads.
		/// </summary>
		public void CleanupStaleStagedFiles()
		{
			string stagingFolder = _config.StagingFolder;
			if (!Directory.Exists(stagingFolder))
			{
				return;
			}
			
			Regex versionPattern = new Regex(@"(\d+)\.(\d+)\.(\d+)\.(\d+)");
			string[] exeFiles = Directory.GetFiles(stagingFolder, "*.exe");
			string[] zipFiles = Directory.GetFiles(stagingFolder, "*.zip");
			string[] allFiles = new string[exeFiles.Length + zipFiles.Length];
			exeFiles.CopyTo(allFiles, 0);
			zipFiles.CopyTo(allFiles, exeFiles.Length);

			// Track whether we deleted anything or found newer versions
			bool allFilesDeleted = true;

			// allFilesDeleted stays true only if every versioned file was obsolete and deleted. A
			// newer file, an unparsable name or a failed delete keeps the folder.
			foreach ( string fullPath in allFiles )
			{
				string fileName = Path.GetFileNameWithoutExtension(fullPath);
				Match match = versionPattern.Match(fileName);
				
				if ( match.Success )
				{
					Version foundVersion = new Version(
						int.Parse(match.Groups[1].Value),
						int.Parse(match.Groups[2].Value),
						int.Parse(match.Groups[3].Value),
						int.Parse(match.Groups[4].Value));
					
					// A version equal to the current one counts as obsolete, matching the
					// up-to-date rule in EvaluateManifest.
					if ( foundVersion <= _config.CurrentVersion )
					{
						// This version is obsolete - delete it
						try
						{
							File.Delete(fullPath);
							_logger.LogInfo($"Cleaned up stale update file: {fileName} (version {foundVersion})");
						}
						catch ( Exception ex )
						{
							_logger.LogError($"Failed to delete stale update file: {fullPath}", ex);
							allFilesDeleted = false;
						}
					}
					else
					{
						// This version is newer - not obsolete
						allFilesDeleted = false;
					}
				}
				else
				{
					// Can't determine version - keep it to be safe
					allFilesDeleted = false;
				}
			}

			// Also clean up any partial download files
			string[] partialFiles = Directory.GetFiles(stagingFolder, "*.partial");
			foreach ( string partialPath in partialFiles )
			{
				string fileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(partialPath));
				Match match = versionPattern.Match(fileName);
				
				if ( match.Success )
				{
					Version foundVersion = new Version(
						int.Parse(match.Groups[1].Value),
						int.Parse(match.Groups[2].Value),
						int.Parse(match.Groups[3].Value),
						int.Parse(match.Groups[4].Value));
					
					if ( foundVersion <= _config.CurrentVersion )
					{
						// This partial download is obsolete - delete it
						try
						{
							File.Delete(partialPath);
							_logger.LogInfo($"Cleaned up stale partial download: {Path.GetFileName(partialPath)} (version {foundVersion})");
						}
						catch ( Exception ex )
						{
							_logger.LogError($"Failed to delete partial file: {partialPath}", ex);
							allFilesDeleted = false;
						}
					}
					else
					{
						allFilesDeleted = false;
					}
				}
				else
				{
					allFilesDeleted = false;
				}
			}

			// If all files were deleted, delete the staging folder
			if ( allFilesDeleted )
			{
				try
				{
					// Files of other types were never examined, so the folder is removed only if
					// no files remain. A non-recursive Directory.Delete throws when subfolders
					// such as Unzip exist; that is logged and the folder is kept.
					string[] remainingFiles = Directory.GetFiles(stagingFolder);
					if ( remainingFiles.Length == 0 )
					{
						Directory.Delete(stagingFolder);
						_logger.LogInfo($"Removed empty staging folder: {stagingFolder}");
					}
				}
				catch ( Exception ex )
				{
					_logger.LogError($"Failed to remove staging folder: {stagingFolder}", ex);
				}
			}
		}

		/// <summary>
		/// Applies a zip update by extracting the downloaded zip and running a batch file
		/// that copies the new files over the existing ones and restarts the application.
		/// </summary>
		/// <param name="targetFolder">The folder where the application is currently installed.</param>
		/// <param name="executableName">The name of the application executable (e.g., "BackgroundUpdaterTest.exe").</param>
		/// <returns>The process that was started, or null if no zip found.</returns>
		public Process ApplyZipUpdate(string targetFolder, string executableName)
		{
			(Version newVersion, string zipPath)? zipFile = CheckForNewerDownloadedVersion(_config.CurrentVersion, zipOnly: true);
			// zipOnly ignores staged .exe installers, so only a newer .zip is applied.
			if ( !zipFile.HasValue )
			{
				_logger.LogError("ApplyZipUpdate called but no newer download found in staging folder.");
				return null;
			}

			return ZipUpdateApplier.ApplyUpdate(zipFile.Value.zipPath, targetFolder, executableName, _logger);
		}

		private void OnProgressChanged(DownloadProgress progress)
		{
			// The null-conditional invoke reads the delegate once, so a handler removed
			// concurrently cannot cause a call on null. Handlers run synchronously on the calling
			// thread.
			ProgressChanged?.Invoke(this, progress);
		}

		private void OnUpdateCheckCompleted(UpdateResult result)
		{
			UpdateCheckCompleted?.Invoke(this, result);
		}
	}
}
