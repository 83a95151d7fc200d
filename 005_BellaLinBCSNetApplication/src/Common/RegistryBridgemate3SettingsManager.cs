/*
 * Stores named Bridgemate 3 settings profiles in the current user's registry. Each profile is a
 * subkey under one section, holding its option values, an IsDefault flag and a LastUpdated tick
 * count. GetSettings reads every profile subkey into a composite options object, orders the
 * profiles and marks exactly one as default; GetDefaultSettings picks that entry. SaveSettings
 * writes the flag, a fresh timestamp and only the options that carry a value, so later reads rank
 * recently saved profiles first. Rename, delete and default-switch operations act directly on the
 * profile subkeys, while the base Load and Persist entry points throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Settings;
using BellaLin.Framework.Net5.SpecialTypes;
using Microsoft.Win32;

namespace BellaLin.BCS.Net.Application.Common
	{
	public class RegistryBridgemate3SettingsManager : RegistryBasedSettingsService
		{
		private const string ApplicationName = "BCS.Net";
		private static RegistryBridgemate3SettingsManager _instance;

		/// <summary>
		/// Created on the first read of Instance; the private constructor leaves this property as
		/// the only way to get a manager.
		/// </summary>
		public static RegistryBridgemate3SettingsManager Instance => _instance ?? (_instance = new RegistryBridgemate3SettingsManager());

		/// <summary>
		/// Name of the per-profile boolean value that flags the default profile. GetSettings reads
		/// it only to order profiles, then reassigns the flag itself.
		/// </summary>
		private const string IsDefault = "IsDefault";

		private RegistryBridgemate3SettingsManager()
			: base("BellaLin BV", ApplicationName, "Bridgemate3Settings")
			{
			}

		public void RenameProfile(string oldProfileName, string newProfileName)
			{
			// Fails with a general Exception whenever the registry helper reports false.
			if (!RegistryUtilities.RenameSubKey(GetSettingKey(), oldProfileName, newProfileName))
				{
				throw new Exception("Rename was unsuccessful.");
				}
			}

		/// <summary>
		/// Clears the old default flag before setting the new one, so passing the same name for
		/// both still leaves that profile flagged true. A null, empty or whitespace new name throws
		/// ArgumentNullException before anything is written.
		/// </summary>
		public void ChangeDefaultProfile(string newDefaultProfile, string oldDefaultProfile = null)
			{
			if (newDefaultProfile.IsNullOrWhiteSpace())
				{
				throw new ArgumentNullException(nameof(newDefaultProfile));
				}

			// Without an old name the flag is cleared on every stored profile. GetSettings still exposes
			// only one default, choosing by save time.
			if (oldDefaultProfile != null)
				{
				SaveBooleanSetting(IsDefault, false, oldDefaultProfile);
				}
			else
				{
				// A missing section key yields an empty array, so only the new profile's flag gets
				// written.
				foreach (var pn in GetSettingKey()?.GetSubKeyNames() ?? new string[0])
					{
					SaveBooleanSetting(IsDefault, false, pn);
					}
				}

			SaveBooleanSetting(IsDefault, true, newDefaultProfile);
			}

		/// <summary>
		/// Does nothing, without error, when either the profile subkey or the section key cannot be
		/// opened.
		/// </summary>
		public void DeleteProfile(string profileName)
			{
			// Read-only open, used only to check that the profile exists.
			var key = GetProfileSettingsKey(profileName);

			if (key == null)
				{
				return;
				}

			// The section key is reopened with write access because deleting a subkey tree needs a
			// writable parent.
			key = Registry.CurrentUser.OpenSubKey(CreateSectionPath(), true);

			if (key == null)
				{
				return;
				}

			key.DeleteSubKeyTree(profileName);
			}

		private RegistryKey GetProfileSettingsKey(string profileName)
			{
			return Registry.CurrentUser.OpenSubKey(CreateFullSectionPath(profileName));
			}

		/// <summary>
		/// Opened with write access. Its subkey names are the profile names, and the result is null
		/// when the section does not exist yet.
		/// </summary>
		private RegistryKey GetSettingKey()
			{
			return Registry.CurrentUser.OpenSubKey(CreateSectionPath(), true);
			}

		public IBridgemate3Settings GetDefaultSettings()
			{
			// Single finds exactly one match here, because GetSettings marks exactly one entry as
			// default in every path.
			return GetSettings().Single(s => s.Item2).Item3;
			}

		/// <summary>
		/// Returns the built-in "Default" entry alone when the section is missing or empty.
		/// Otherwise it returns every stored profile, with the flagged and most recently saved one
		/// first and marked as the only default.
		/// </summary>
		public List<(string, bool, IBridgemate3Settings)> GetSettings()
			{
			var settings = new List<(string, bool, IBridgemate3Settings)>()
				{
				("Default", true, new DefaultBridgemate3Options())
				};

			var intermediateList = new List<(string, bool, IBridgemate3Settings)>();

			var sk = GetSettingKey();

			if (sk == null)
				{
				return settings;
				}

			var profileNames = sk.GetSubKeyNames();

			if (!profileNames.Any())
				{
				return settings;
				}

			foreach (string pn in profileNames)
				{
				// A profile that lacks the flag counts as not default.
				var isDefault = GetBooleanSetting(IsDefault, false, pn);

				// Starts from empty settings backed by the default options. Each read below passes
				// the value bms3 reports now as the fallback for a value missing from the
				// registry.
				var bms3 = new CompositeBridgemate3Options(new EmptyBridgemate3Settings(), new DefaultBridgemate3Options());

				// Stored as DateTime ticks. A missing value gives tick 0 (DateTime.MinValue),
				// which sorts after every real save time.
				bms3.LastUpdated = new DateTime(GetIntegerSetting(nameof(bms3.LastUpdated), default(long), pn));
				bms3.DimMode = (byte)GetIntegerSetting(nameof(bms3.DimMode), bms3.DimMode.Value, pn);
				bms3.Language = GetEnumSetting(nameof(bms3.Language), (Bm3LanguageOption)bms3.Language, pn);
				bms3.AudioVolume = (byte)GetIntegerSetting(nameof(bms3.AudioVolume), bms3.AudioVolume.Value, pn);
				bms3.LeadcardEntry = GetEnumSetting(nameof(bms3.LeadcardEntry), (Bm3LeadCardEntryOption)bms3.LeadcardEntry, pn);
				bms3.NextRoundSeating = GetEnumSetting(nameof(bms3.NextRoundSeating), (Bm3NextRoundSeatingOption)bms3.NextRoundSeating, pn);
				bms3.PlayerRegistration = GetEnumSetting(nameof(bms3.PlayerRegistration), (Bm3PlayerRegistrationOption)bms3.PlayerRegistration, pn);
				bms3.PlayerRegistrationDuringPlay = GetEnumSetting(nameof(bms3.PlayerRegistrationDuringPlay), (Bm3PlayerRegistrationOptionDuringPlay)bms3.PlayerRegistrationDuringPlay, pn);
				bms3.PlayerRegistrationMandatory = GetEnumSetting(nameof(bms3.PlayerRegistrationMandatory), (Bm3PlayerNumberMandatoryOption)bms3.PlayerRegistrationMandatory, pn);
				bms3.StartingPositions = GetEnumSetting(nameof(bms3.StartingPositions), (BM3StartingPositionsOption)bms3.StartingPositions, pn);
				bms3.PlayerView = GetEnumSetting(nameof(bms3.PlayerView), (BM3PlayerViewOption)bms3.PlayerView, pn);
				bms3.ResultMethod = GetEnumSetting(nameof(bms3.ResultMethod), (BM3ResultEntryMethod)bms3.ResultMethod, pn);
				bms3.RankingDisplay = GetEnumSetting(nameof(bms3.RankingDisplay), (Bm3RankingDisplayOption)bms3.RankingDisplay, pn);
				bms3.ResultReentry = GetEnumSetting(nameof(bms3.ResultReentry), (Bm3ResultReentryOption)bms3.ResultReentry, pn);
				bms3.ScoreRecap = GetEnumSetting(nameof(bms3.ScoreRecap), (Bm3ScoreRecapOption)bms3.ScoreRecap, pn);
				bms3.ScreenBrightness = (byte)GetIntegerSetting(nameof(bms3.ScreenBrightness), bms3.ScreenBrightness.Value, pn);
				bms3.ScreenOffMode = (byte)GetIntegerSetting(nameof(bms3.ScreenOffMode), bms3.ScreenOffMode.Value, pn);
				bms3.SleepMode = (byte)GetIntegerSetting(nameof(bms3.SleepMode), bms3.SleepMode.Value, pn);
				bms3.ConfirmNP = GetEnumSetting(nameof(bms3.ConfirmNP), (BM3ConfirmNPOption)bms3.ConfirmNP, pn);
				bms3.TdCall = GetEnumSetting(nameof(bms3.TdCall), (BM3TdCallOption)bms3.TdCall, pn);
				bms3.TdPinCode = GetStringSetting(nameof(bms3.TdPinCode), bms3.TdPinCode, pn);
				bms3.ViewPercentages = GetEnumSetting(nameof(bms3.ViewPercentages), (Bm3ViewPercentagesOption)bms3.ViewPercentages, pn);
				bms3.ViewResults = GetEnumSetting(nameof(bms3.ViewResults), (Bm3ViewResultsOption)bms3.ViewResults, pn);
				bms3.SessionSummary = GetEnumSetting(nameof(bms3.SessionSummary), (Bm3SessionSummaryOption)bms3.SessionSummary, pn);
				bms3.ScoreColumn = GetEnumSetting(nameof(bms3.ScoreColumn), (Bm3ScoreColumnOption)bms3.ScoreColumn, pn);
				bms3.ViewHandrecord = GetEnumSetting(nameof(bms3.ViewHandrecord), (Bm3ViewHandrecordOption)bms3.ViewHandrecord, pn);
				bms3.EnterHandrecord = GetEnumSetting(nameof(bms3.EnterHandrecord), (Bm3EnterHandrecordOption)bms3.EnterHandrecord, pn);

				intermediateList.Add((pn, isDefault, bms3));
				}

			// Flagged profiles come first, and within each group the newest save time comes first.
			// Example: A (not flagged, saved at T3), B (flagged, T1) and C (flagged, T2) order as
			// C, B, A. C becomes the default even though A was saved last.
			var reorderedList = intermediateList.OrderByDescending(t => t.Item2)
				.ThenByDescending(t => t.Item3.LastUpdated)
				.ToList();

			var defaultSettings = settings;
			settings = new List<(string, bool, IBridgemate3Settings)>();

			var skipFirst = false;

			// Only the first entry gets true and every later one is forced to false, so several
			// stored flags still produce a single default.
			foreach (var item in reorderedList)
				{
				if (skipFirst)
					{
					settings.Add((item.Item1, false, item.Item3));
					}
				else
					{
					settings.Add((item.Item1, true, item.Item3));
					}

				skipFirst = true;
				}

			// The built-in list is returned only when no profile entry was added.
			return settings.Any() ? settings : defaultSettings;
			}

		public void SaveSetting((string, bool, IBridgemate3Settings) settingTuple)
			{
			// Wraps one tuple so it goes through the same write path as a batch.
			SaveSettings(new (string, bool, IBridgemate3Settings)[] { settingTuple });
			}

		/// <summary>
		/// Tuples are written one at a time. A null settings object throws ArgumentNullException
		/// after the earlier tuples are already in the registry.
		/// </summary>
		public void SaveSettings(IEnumerable<(string profile, bool isDefault, IBridgemate3Settings settings)> settingTuples)
			{
			foreach (var tuple in settingTuples)
				{
				var settings = tuple.settings;
				var profile = tuple.profile;

				if (settings == null)
					{
					throw new ArgumentNullException(nameof(settings));
					}

				SaveBooleanSetting(IsDefault, tuple.isDefault, profile);
				// The save time is always now, not the object's own LastUpdated, so a saved
				// profile moves ahead of older profiles with the same flag in GetSettings.
				SaveIntegerSetting(nameof(settings.LastUpdated), DateTime.Now.Ticks, profile);

				// Options without a value are skipped, not deleted, so a value stored by an
				// earlier save stays in the registry and is read back.
				if (settings.AudioVolume.HasValue)
					{
					SaveIntegerSetting(nameof(settings.AudioVolume), settings.AudioVolume.Value, profile);
					}

				if (settings.DimMode.HasValue)
					{
					SaveIntegerSetting(nameof(settings.DimMode), settings.DimMode.Value, profile);
					}

				if (settings.Language.HasValue)
					{
					SaveEnumSetting(nameof(settings.Language), settings.Language.Value, profile);
					}

				if (settings.LeadcardEntry.HasValue)
					{
					SaveEnumSetting(nameof(settings.LeadcardEntry), settings.LeadcardEntry.Value, profile);
					}

				if (settings.NextRoundSeating.HasValue)
					{
					SaveEnumSetting(nameof(settings.NextRoundSeating), settings.NextRoundSeating.Value, profile);
					}

				if (settings.PlayerRegistration.HasValue)
					{
					SaveEnumSetting(nameof(settings.PlayerRegistration), settings.PlayerRegistration.Value, profile);
					}

				if (settings.PlayerRegistrationDuringPlay.HasValue)
					{
					SaveEnumSetting(nameof(settings.PlayerRegistrationDuringPlay), settings.PlayerRegistrationDuringPlay.Value, profile);
					}

				if (settings.PlayerRegistrationMandatory.HasValue)
					{
					SaveEnumSetting(nameof(settings.PlayerRegistrationMandatory), settings.PlayerRegistrationMandatory.Value, profile);
					}

				if (settings.StartingPositions.HasValue)
					{
					SaveEnumSetting(nameof(settings.StartingPositions), settings.StartingPositions.Value, profile);
					}

				if (settings.PlayerView.HasValue)
					{
					SaveEnumSetting(nameof(settings.PlayerView), settings.PlayerView.Value, profile);
					}

				if (settings.RankingDisplay.HasValue)
					{
					SaveEnumSetting(nameof(settings.RankingDisplay), settings.RankingDisplay.Value, profile);
					}

				if (settings.ResultMethod.HasValue)
					{
					SaveEnumSetting(nameof(settings.ResultMethod), settings.ResultMethod.Value, profile);
					}

				if (settings.ResultReentry.HasValue)
					{
					SaveEnumSetting(nameof(settings.ResultReentry), settings.ResultReentry.Value, profile);
					}

				if (settings.ScoreRecap.HasValue)
					{
					SaveEnumSetting(nameof(settings.ScoreRecap), settings.ScoreRecap.Value, profile);
					}

				if (settings.ScreenBrightness.HasValue)
					{
					SaveIntegerSetting(nameof(settings.ScreenBrightness), settings.ScreenBrightness.Value, profile);
					}

				if (settings.ScreenOffMode.HasValue)
					{
					SaveIntegerSetting(nameof(settings.ScreenOffMode), settings.ScreenOffMode.Value, profile);
					}

				if (settings.SleepMode.HasValue)
					{
					SaveIntegerSetting(nameof(settings.SleepMode), settings.SleepMode.Value, profile);
					}

				if (settings.ConfirmNP.HasValue)
					{
					SaveEnumSetting(nameof(settings.ConfirmNP), settings.ConfirmNP.Value, profile);
					}

				if (settings.TdCall.HasValue)
					{
					SaveEnumSetting(nameof(settings.TdCall), settings.TdCall.Value, profile);
					}

				// A blank pin is not written, so a save cannot clear a pin that is already stored.
				if (!settings.TdPinCode.IsNullOrWhiteSpace())
					{
					SaveStringSetting(nameof(settings.TdPinCode), settings.TdPinCode, profile);
					}

				if (settings.ViewPercentages.HasValue)
					{
					SaveEnumSetting(nameof(settings.ViewPercentages), settings.ViewPercentages.Value, profile);
					}

				if (settings.ViewResults.HasValue)
					{
					SaveEnumSetting(nameof(settings.ViewResults), settings.ViewResults.Value, profile);
					}

				if (settings.SessionSummary.HasValue)
					{
					SaveEnumSetting(nameof(settings.SessionSummary), settings.SessionSummary.Value, profile);
					}

				if (settings.ScoreColumn.HasValue)
					{
					SaveEnumSetting(nameof(settings.ScoreColumn), settings.ScoreColumn.Value, profile);
					}

				if (settings.Language.HasValue)
					{
					SaveEnumSetting(nameof(settings.Language), settings.Language.Value, profile);
					}

				if (settings.ViewHandrecord.HasValue)
					{
					SaveEnumSetting(nameof(settings.ViewHandrecord), settings.ViewHandrecord.Value, profile);
					}

				if (settings.EnterHandrecord.HasValue)
					{
					SaveEnumSetting(nameof(settings.EnterHandrecord), settings.EnterHandrecord.Value, profile);
					}
				}
			}

		/// <summary>
		/// Whole-set load and persist throw NotSupportedException, so settings move only through
		/// the profile methods above.
		/// </summary>
		public override void Load() => throw new NotSupportedException();

		public override void Persist() => throw new NotSupportedException();
		}
	}
