using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Logging;

namespace BackgroundUpdater.Services
{
	/// <summary>
	/// Applies a zip update by extracting the downloaded zip and running a batch file
	/// that copies the new files over the existing ones and restarts the application.
	/// </summary>
	public static class ZipUpdateApplier
	{
		/// <summary>
		/// Starts the process to apply a zip update.
		/// </summary>
		/// <param name="zipFilePath">The full path to the downloaded zip file.</param>
		/// <param name="targetFolder">The folder where the application is currently installed.</param>
		/// <param name="executableName">The name of the application executable (e.g., "BackgroundUpdaterTest.exe").</param>
		/// <param name="logger">Optional logger for update operations.</param>
		/// <returns>The process that was started, or null if the zip file was not found.</returns>
		/// <exception cref="ArgumentNullException">Thrown if any required parameter is null or empty.</exception>
		public static Process ApplyUpdate(string zipFilePath, string targetFolder, string executableName, IUpdateLogger logger = null)
		{
			logger = logger ?? new NullLogger();
			
			// Empty strings are rejected the same way as nulls, both with ArgumentNullException.
			if ( string.IsNullOrEmpty(zipFilePath) )
			{
				throw new ArgumentNullException(nameof(zipFilePath));
			}
			if ( string.IsNullOrEmpty(targetFolder) )
			{
				throw new ArgumentNullException(nameof(targetFolder));
			}
			if ( string.IsNullOrEmpty(executableName) )
			{
				throw new ArgumentNullException(nameof(executableName));
			}

			if ( !File.Exists(zipFilePath) )
			{
				logger.LogError($"Zip file not found: {zipFilePath}");
				return null;
			}

			// Extract the zip to a temporary folder within the staging folder
			string stagingFolder = Path.GetDirectoryName(zipFilePath) ?? Path.GetTempPath();
			// GetDirectoryName returns null only for a root path; in that case extraction goes
			// under the temp folder.
			string extractFolder = Path.Combine(stagingFolder, "Unzip");

			logger.LogInfo($"Extracting update from {zipFilePath} to {extractFolder}");

			try
			{
				// This ExtractToDirectory overload fails when target files already exist, so any
				// earlier Unzip folder is removed first.
				if ( Directory.Exists(extractFolder) )
				{
					Directory.Delete(extractFolder, true);
				}

				ZipFile.ExtractToDirectory(zipFilePath, extractFolder);
			}
			catch ( Exception ex )
			{
				logger.LogError($"Failed to extract zip file: {zipFilePath}", ex);
				return null;
			}

			// Create the batch file that will:
			// 1. Wait for this process to exit (matched on its PID)
			// 2. Copy all files from extracted folder to target folder
			// 3. Restart the application
			// 4. Clean up extracted folder and zip file
			// 5. Clean up itself

			// Use a unique name for the batch file to avoid conflicts
			string batchFilePath = Path.Combine(Path.GetTempPath(), "BackgroundUpdater_Apply_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".cmd");

			// The script polls tasklist once a second until this PID is gone, so the caller must
			// exit before the copy starts. If xcopy fails, restart and cleanup are skipped and the
			// files stay in place.
			int currentProcessId = Process.GetCurrentProcess().Id;
			string finalExecutablePath = Path.Combine(targetFolder, executableName);

			// Build the batch file content
			// Note: We use the current process ID to know when we're done
			string batchContent = $@"@echo off
REM BackgroundUpdater - Apply zip update
REM Waiting for process {currentProcessId} to exit...
:wait
tasklist /fi ""pid eq {currentProcessId}"" 2>nul | find ""{currentProcessId}"" >nul
if not errorlevel 1 (
    timeout /t 1 /nobreak >nul
    goto wait
)
REM Copy updated files
xcopy /s /y /q ""{EscapeForBatch(extractFolder)}\*"" ""{EscapeForBatch(targetFolder)}\""
if errorlevel 1 goto copyfailed
REM Restart the application
start """" ""{EscapeForBatch(finalExecutablePath)}""
REM Clean up extracted files (only on successful copy)
rmdir /s /q ""{EscapeForBatch(extractFolder)}""
REM Clean up the downloaded zip
del /f /q ""{EscapeForBatch(zipFilePath)}""
goto cleanupscript
:copyfailed
REM Copy failed - leave Unzip folder and zip in place for diagnosis
:cleanupscript
REM Clean up this script
del ""%~f0""
";

			try
			{
				File.WriteAllText(batchFilePath, batchContent);
				// CreateNoWindow only takes effect with UseShellExecute false. The returned
				// process is the cmd.exe running the script, which deletes itself last through
				// "%~f0".
				logger.LogInfo($"Update script created: {batchFilePath}");

				// Start the batch file hidden in the background using cmd /c so the window does not appear
				Process process = Process.Start(new ProcessStartInfo
				{
					FileName = "cmd.exe",
					Arguments = $"/c \"{batchFilePath}\"",
					UseShellExecute = false,
					CreateNoWindow = true
				});

				logger.LogInfo("Update script launched. The application should exit now.");
				return process;
			}
			catch ( Exception ex )
			{
				logger.LogError("Failed to launch update script.", ex);
				return null;
			}
		}

		/// <summary>
		/// Escapes percent signs so a path is taken literally inside a batch file.
		/// </summary>
		private static string EscapeForBatch(string value)
		{
			// Doubling % stops cmd from expanding parts of a path as variables. For example,
			// "C:\A%B%" becomes "C:\A%%B%%", which cmd reads back as "C:\A%B%".
			return value.Replace("%", "%%");
		}
	}
}
