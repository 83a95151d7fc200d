using System;
using System.Net;
using BackgroundUpdater.Abstractions;

namespace BackgroundUpdater.Models
{
	/// <summary>
	/// Configuration options for the update checker.
	/// </summary>
	public class UpdateConfiguration
	{
		/// <summary>
		/// Gets or sets the full path to the folder containing the update manifest and files.
		/// </summary>
		public string ServerBaseUrl { get; set; }

		/// <summary>
		/// Gets or sets the application identifier used in the manifest filename.
		/// </summary>
		public string AppIdentifier { get; set; }

		/// <summary>
		/// Gets or sets the current application version.
		/// </summary>
		public Version CurrentVersion { get; set; }

		/// <summary>
		/// Gets or sets the proxy settings.
		/// </summary>
		public IWebProxy Proxy { get; set; }

		private string _manifestFileName;

		/// <summary>
		/// Gets or sets the name of the manifest file.
		/// Defaults to "{AppIdentifier}.json".
		/// </summary>
		public string ManifestFileName
		{
			get
			{
				// A null or empty value falls back to "{AppIdentifier}.json", so assigning an
				// empty string restores the default. The fallback is worked out on every read and
				// follows later AppIdentifier changes.
				if ( string.IsNullOrEmpty(_manifestFileName) )
				{
					return $"{this.AppIdentifier}.json";
				}
				return _manifestFileName;
			}
			set => _manifestFileName = value;
		}

		/// <summary>
		/// Gets or sets the base URL for download links in the manifest.
		/// </summary>
		public string DownloadBaseUrl { get; set; }

		/// <summary>
		/// Gets or sets the connection cost provider for checking if the connection is metered.
		/// </summary>
		public IConnectionCostProvider ConnectionCostProvider { get; set; }

		/// <summary>
		/// Gets or sets the base URL for release notes.
		/// If set, the release notes URL will be automatically built from this and the latest version.
		/// </summary>
		public string ReleaseNotesBaseUrl { get; set; }

		/// <summary>
		/// Gets or sets the release notes filename root.
		/// The version will be appended: "{root}_{major}.{minor}.{build}.{revision}.html"
		/// </summary>
		public string ReleaseNotesFileNameRoot { get; set; }

		/// <summary>
		/// Gets or sets the staging folder path for downloaded updates.
		/// If <c>null</c> or empty, defaults to a version-tailored folder under ~/Downloads:
		/// ~/Downloads/{AppIdentifier}/{AppIdentifier}{major}.{minor}_Updates
		/// using version = CurrentVersion (major.minor).</summary>
		private string _stagingFolder;
		public string StagingFolder
		{
			get
			{
				// An explicitly set folder is returned as given. The default below is recomputed
				// on every read and is not created here.
				if ( !string.IsNullOrEmpty(_stagingFolder) )
				{
					return _stagingFolder;
				}

				// Get the base path
				string basePath = System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
					"Downloads");


				if ( !string.IsNullOrEmpty(AppIdentifier) && CurrentVersion != null)
				{
					// Create a subfolders for the product (could be company, product, or some other tier) 
					// Staging folder is  under subfolder by AppIdentifier, with name based
					// on AppIdentifier and Version (Major.Minor)
					return System.IO.Path.Combine( basePath, AppIdentifier, $"{ AppIdentifier }{CurrentVersion.Major}.{CurrentVersion.Minor}_Updates");
				}
				
				// Fallback: due to missing inputs, return a generic default path
				return System.IO.Path.Combine(basePath, "BackgroundUpdater");
			}
			set => _stagingFolder = value;
		}

		/// <summary>
		/// Gets or sets the HTTP timeout for manifest requests.
		/// </summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
	}
}
