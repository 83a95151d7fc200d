/*
 * Stores Bridgemate2Settings as named profiles in the current user's registry, with one subkey per
 * profile under a single section key; each subkey holds one value per setting plus an IsDefault
 * flag. The single shared instance offers profile management (list, rename, delete, choose the
 * default) and typed reads and writes of every setting. GetSettings starts each profile from
 * Bridgemate2Settings.DefaultSettings(0, 0), overrides each field with its stored value, and then
 * picks the one profile that counts as the default. SaveSettings writes every field back under the
 * same nameof keys and stamps LastUpdated, and that stamp is what drives the choice of default.
 * The base class's whole-object Load and Persist are disabled, so all access goes through these
 * profile methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Settings;
using BellaLin.Framework.Net5.SpecialTypes;
using Microsoft.Win32;

namespace BellaLin.BCS.Net.Application.Common;

public class RegistryBridgemate2SettingsManager : RegistryBasedSettingsService
{
	/// <summary>
	/// Backing field for Instance. It is created on first access and then reused, so every caller
	/// works against the same registry section.
	/// </summary>
	static RegistryBridgemate2SettingsManager _instance;
	const string ApplicationName = "BCS.Net";
	/// <summary>
	/// Name of the per-profile registry value that marks a profile as the default. It sits beside
	/// the setting values in each profile subkey, and the tuple elements called IsDefault mirror
	/// it.
	/// </summary>
	const string IsDefault = "IsDefault";

	public static RegistryBridgemate2SettingsManager Instance => _instance ??= new ();

	/// <summary>
	/// The private constructor forces callers to go through Instance. The section name passed here
	/// is the key whose subkeys are read as profile names.
	/// </summary>
	RegistryBridgemate2SettingsManager () : base ("BellaLin BV", ApplicationName, "Bridgemate2Settings")
	{}

	/// <summary>
	/// Returns false only when the section key cannot be opened. A failed rename throws instead of
	/// returning false, so a normal return is always true.
	/// </summary>
	public bool RenameProfile (string oldProfileName, string newProfileName)
	{
		var settingKey = GetSettingKey();
		if (settingKey is null) return false;

		// The section key is opened writable by GetSettingKey, and the rename works on it. Both
		// profile names are subkey names directly under it.
		var successful = RegistryUtilities.RenameSubKey (settingKey, oldProfileName, newProfileName);
		if (!successful) throw new Exception ("Rename was unsuccessful.");


		return successful;
	}

	/// <summary>
	/// Without oldDefaultProfile, the flag is cleared on every stored profile first.
	/// </summary>
	public void ChangeDefaultProfile (string newDefaultProfile, string? oldDefaultProfile = null)
	{
		// A blank name is rejected before any flag is cleared, so a bad call leaves the stored
		// defaults unchanged.
		if (newDefaultProfile.IsNullOrWhiteSpace()) throw new ArgumentNullException(nameof(newDefaultProfile));

		// With an old name, only that profile is cleared. Without one, every existing profile
		// subkey is cleared. If the section key is missing, the empty array makes this a no-op.
		if (oldDefaultProfile is not null)
			SaveBooleanSetting(IsDefault, false, oldDefaultProfile);
		else
			foreach (var profile in GetSettingKey()?.GetSubKeyNames() ?? Array.Empty<string>())
				SaveBooleanSetting(IsDefault, false, profile);

		// The new flag is written last, so when the new and old names are the same the profile
		// still ends up marked as default.
		SaveBooleanSetting(IsDefault, true, newDefaultProfile);
	}

	/// <summary>
	/// Does nothing when the profile subkey does not exist or the section cannot be opened for
	/// writing. Otherwise it removes the profile and all its values.
	/// </summary>
	public void DeleteProfile (string profileName)
	{
		// This read-only open only serves as an existence check. Deletion needs the writable
		// parent key opened on the next line.
		var key = GetProfileSettingsKey (profileName);
		if (key is null) return;

		key = Registry.CurrentUser.OpenSubKey(CreateSectionPath(), writable: true);
		if (key is null) return;

		key.DeleteSubKeyTree (profileName);
	}

	/// <summary>
	/// Opens one profile's own subkey read-only. It returns null when that profile does not exist.
	/// </summary>
	RegistryKey? GetProfileSettingsKey (string profileName)
	{
		return Registry.CurrentUser.OpenSubKey(CreateFullSectionPath(profileName));
	}

	/// <summary>
	/// Opens the section that holds all profiles, writable because RenameProfile changes its
	/// subkeys. It returns null when the section has not been created yet.
	/// </summary>
	RegistryKey? GetSettingKey ()
	{
		return Registry.CurrentUser.OpenSubKey(CreateSectionPath(), writable: true);
	}

	/// <summary>
	/// Returns a list of tuples.
	/// The name of the profile (never null).
	/// If the profile is the default or not.
	/// </summary>
	public List<( string Profile, bool IsDefault )> GetProfiles ()
	{
		// The result is raw stored state. Several profiles, or none, may carry the flag, unlike
		// GetSettings, which settles on exactly one default.
		var resultList = new List<( string, bool )>();

		var settingKey = GetSettingKey();
		if (settingKey is null) return resultList;

		var profileNames = settingKey.GetSubKeyNames();
		if (!profileNames.Any()) return resultList;

		foreach (var profile in profileNames)
		{
			// A profile with no stored IsDefault value counts as not default.
			var profileIsDefault = GetBooleanSetting (IsDefault, defaultValue: false, profile);
			resultList.Add ((profile, profileIsDefault));
		}

		return resultList;
	}

	/// <summary>
	/// Returns the default <see cref="Bridgemate2Settings"/> settings.
	/// </summary>
	public Bridgemate2Settings GetDefaultSettings ()
	{
		// Single cannot fail here, because GetSettings always returns exactly one entry flagged as
		// default: the built-in one when nothing is stored, or otherwise the first stored profile
		// after sorting.
		return GetSettings().Single (s => s.IsDefault).Tuple;
	}

	/// <summary>
	/// Returns a list of tuples.
	/// The first item is the name of the profile.
	/// The second item is a boolean stating if the profile is the default or not.
	/// The third item is the settings.
	/// </summary>
	public List<(string Profile, bool IsDefault, Bridgemate2Settings Tuple)> GetSettings()
	{
		// Fallback returned when no profiles are stored. It is one built-in profile named Default,
		// flagged as default, with factory settings.
		var resultList = new[]
		{
			// Add default BM2Settings
			(Profile: "Default", IsDefault: true, Tuple: Bridgemate2Settings.DefaultSettings(0, 0))
		}.ToList();
		// Collects the stored profiles with their raw IsDefault flags before the default is
		// decided.
		var tupleList = new List<(string Profile, bool IsDefault, Bridgemate2Settings Tuple)>();

		var settingKey = GetSettingKey();
		// The fallback is returned only for a missing section or a section with no profile
		// subkeys. Once any profile exists, the built-in entry is dropped.
		if (settingKey is null) return resultList;

		var profileNames = settingKey.GetSubKeyNames();
		if (!profileNames.Any()) return resultList;

		foreach (var profile in profileNames)
		{
			// Every field starts at its factory value and is passed as the defaultValue of the
			// read below it. A setting missing from the registry therefore keeps the factory value
			// instead of becoming null.
			var settings = Bridgemate2Settings.DefaultSettings(0, 0);
			var profileIsDefault = GetBooleanSetting (IsDefault, defaultValue: false, profile);

			// LastUpdated is stored as DateTime ticks. A profile without it reads as tick 0, the
			// earliest possible DateTime, so it sorts after any profile that has been saved.
			settings.LastUpdated = new DateTime (GetIntegerSetting (nameof(settings.LastUpdated), defaultValue: 0, profile));
			settings.ShowResults = GetBooleanSetting (nameof(settings.ShowResults), settings.ShowResults!.Value, profile);
			settings.ShowOwnResult = GetBooleanSetting(nameof(settings.ShowOwnResult), settings.ShowOwnResult!.Value, profile);
			settings.RepeatResults = GetBooleanSetting(nameof(settings.RepeatResults), settings.RepeatResults!.Value, profile);
			// Integer-backed settings are cast back to int or to their enum type without a range
			// check. An out-of-range stored number becomes an undefined enum value rather than an
			// error.
			settings.MaximumResults = (int) GetIntegerSetting(nameof(settings.MaximumResults), settings.MaximumResults!.Value, profile);
			settings.ShowPercentage = GetBooleanSetting(nameof(settings.ShowPercentage), settings.ShowPercentage!.Value, profile);
			settings.GroupSections = GetBooleanSetting(nameof(settings.GroupSections), settings.GroupSections!.Value, profile);
			// Enum settings are stored as their underlying int, matching the (int) casts in
			// SaveSettings.
			settings.ScorePoints = (Bm2PointScorePerspectiveOption) GetIntegerSetting(nameof(settings.ScorePoints), (int) settings.ScorePoints!.Value,
										profile);
			settings.EnterResultsMethod = (BM2ResultEntryMethod) GetIntegerSetting(nameof(settings.EnterResultsMethod),
											(int) settings.EnterResultsMethod!.Value,
											profile);
			settings.ShowPairNumbers = GetBooleanSetting(nameof(settings.ShowPairNumbers), settings.ShowPairNumbers!.Value, profile);
			settings.IntermediateResults = GetBooleanSetting(nameof(settings.IntermediateResults),
										settings.IntermediateResults!
												.Value,
										profile);
			settings.AutopoweroffTime = (int) GetIntegerSetting(nameof(settings.AutopoweroffTime), settings.AutopoweroffTime!.Value, profile);
			settings.VerificationTime = (int) GetIntegerSetting(nameof(settings.VerificationTime), settings.VerificationTime!.Value, profile);
			settings.ShowContract = (Bm2ContractRepresentationOption) GetIntegerSetting(nameof(settings.ShowContract),
											(int) settings.ShowContract!.Value,
											profile);
			settings.LeadCard = GetBooleanSetting(nameof(settings.LeadCard), settings.LeadCard!.Value, profile);
			settings.MemberNumbers = GetBooleanSetting(nameof(settings.MemberNumbers), settings.MemberNumbers!.Value, profile);
			settings.MemberNumbersNoBlankEntry = GetBooleanSetting(nameof(settings.MemberNumbersNoBlankEntry),
										settings.MemberNumbersNoBlankEntry!
												.Value,
										profile);
			settings.BoardOrderVerification = GetBooleanSetting(nameof(settings.BoardOrderVerification),
										settings.BoardOrderVerification!
												.Value,
										profile);
			settings.HandRecordValidation = GetBooleanSetting(nameof(settings.HandRecordValidation), settings.HandRecordValidation!.Value,
										profile);
			settings.AutoShutDownBPC = GetBooleanSetting(nameof(settings.AutoShutDownBPC), settings.AutoShutDownBPC!.Value, profile);
			// The PIN code is the only setting read and written as a string. Its default is passed
			// without .Value because it is not a nullable value type.
			settings.BM2PINcode = GetStringSetting(nameof(settings.BM2PINcode), settings.BM2PINcode, profile);
			settings.BM2ConfirmNP = GetBooleanSetting(nameof(settings.BM2ConfirmNP), settings.BM2ConfirmNP!.Value, profile);
			settings.BM2TDCall = GetBooleanSetting(nameof(settings.BM2TDCall), settings.BM2TDCall!.Value, profile);
			settings.BM2RemainingBoards = GetBooleanSetting(nameof(settings.BM2RemainingBoards), settings.BM2RemainingBoards!.Value,
										profile);
			settings.BM2NextSeatings = GetBooleanSetting(nameof(settings.BM2NextSeatings), settings.BM2NextSeatings!.Value, profile);
			settings.ScoreRecapOption = (Bm2ScoreRecapOption) GetIntegerSetting(nameof(settings.ScoreRecapOption),
																	(int) settings.ScoreRecapOption!
																			.Value,
																	profile);
			settings.BM2ScoreRecap = GetBooleanSetting(nameof(settings.BM2ScoreRecap), settings.BM2ScoreRecap!.Value, profile);
			settings.BM2AutoShowScoreRecap = GetBooleanSetting(nameof(settings.BM2AutoShowScoreRecap),
										settings.BM2AutoShowScoreRecap!
												.Value,
										profile);
			settings.BM2ScoreCorrection = GetBooleanSetting(nameof(settings.BM2ScoreCorrection), settings.BM2ScoreCorrection!.Value,
										profile);
			settings.BM2AutoBoardNumber = GetBooleanSetting(nameof(settings.BM2AutoBoardNumber), settings.BM2AutoBoardNumber!.Value,
										profile);
			settings.BM2FirstBoardManually = GetBooleanSetting(nameof(settings.BM2FirstBoardManually),
										settings.BM2FirstBoardManually!
												.Value,
										profile);
			settings.BM2ValidateLeadCard = GetBooleanSetting(nameof(settings.BM2ValidateLeadCard), settings.BM2ValidateLeadCard!.Value,
										profile);
			settings.BM2ResultsOverview = (Bm2ResultsOverviewOption) GetIntegerSetting(nameof(settings.BM2ResultsOverview),
										(int) settings.BM2ResultsOverview!.Value,
										profile);
			settings.BM2ShowPlayerNames = (Bm2ShowPlayerNamesOption) GetIntegerSetting(nameof(settings.BM2ShowPlayerNames),
										(int) settings.BM2ShowPlayerNames!
												.Value,
										profile);
			settings.BM2Ranking = (Bm2ShowRankingOption)GetIntegerSetting(nameof(settings.BM2Ranking), (int)settings.BM2Ranking.Value, profile);
			settings.BM2GameSummary = GetBooleanSetting(nameof(settings.BM2GameSummary), settings.BM2GameSummary!.Value, profile);
			settings.BM2SummaryPoints = (Bm2SummaryPointOption) GetIntegerSetting(nameof(settings.BM2SummaryPoints),
										(int) settings.BM2SummaryPoints!.Value,
										profile);
			settings.BM2PairNumberEntry = (Bm2PairNumberEntryOption) GetIntegerSetting(nameof(settings.BM2PairNumberEntry),
										(int) settings.BM2PairNumberEntry!
												.Value,
										profile);
			settings.BM2ResetFunctionKey = GetBooleanSetting(nameof(settings.BM2ResetFunctionKey), settings.BM2ResetFunctionKey!.Value, profile);
			settings.BM2RecordBidding = GetBooleanSetting(nameof(settings.BM2RecordBidding), settings.BM2RecordBidding!.Value, profile);
			settings.BM2RecordPlay = GetBooleanSetting(nameof(settings.BM2RecordPlay), settings.BM2RecordPlay!.Value, profile);
			settings.BM2ValidateRecording = GetBooleanSetting(nameof(settings.BM2ValidateRecording), settings.BM2ValidateRecording!.Value, profile);
			settings.BM2ShowHands = GetBooleanSetting(nameof(settings.BM2ShowHands), settings.BM2ShowHands!.Value, profile);
			settings.NumberValidation = (Bm2NumberValidationOption) GetIntegerSetting(nameof(settings.NumberValidation),
										(int) settings.NumberValidation!.Value,
										profile);
			settings.BM2NumberEntryEachRound = GetBooleanSetting(nameof(settings.BM2NumberEntryEachRound), settings.BM2NumberEntryEachRound!.Value,
										profile);
			settings.BM2NumberEntryPreloadValues = GetBooleanSetting(nameof(settings.BM2NumberEntryPreloadValues),
										settings.BM2NumberEntryPreloadValues!
												.Value,
										profile);
			settings.BM2NameSource = (Bm2NameSource) GetIntegerSetting(nameof(settings.BM2NameSource), (int) settings.BM2NameSource!.Value,
										profile);
			settings.BM2ViewHandRecord = GetBooleanSetting(nameof(settings.BM2ViewHandRecord), settings.BM2ViewHandRecord!.Value, profile);
			settings.BM2EnterHandRecord = GetBooleanSetting(nameof(settings.BM2EnterHandRecord), settings.BM2EnterHandRecord!.Value, profile);
			settings.BM2EnterHandRecordWhen = (Bm2EnterHandrecordWhenOption) GetIntegerSetting(nameof(settings.BM2EnterHandRecordWhen),
										(int) settings.BM2EnterHandRecordWhen!
												.Value,
										profile);
			settings.BM2TextBasedNumber = GetBooleanSetting(nameof(settings.BM2TextBasedNumber), settings.BM2TextBasedNumber!.Value, profile);

			// The flag read here is only a sort key. The final IsDefault in the result is assigned
			// below.
			tupleList.Add ((profile, profileIsDefault, settings));
		}

		// The first profile (a stored default first, then the most recently updated) is marked as the default
		var newTupleList = tupleList.OrderByDescending (t => t.IsDefault)
									.ThenByDescending (t => t.Tuple.LastUpdated)
									.ToList();
		// The fallback list is replaced, so with stored profiles the result holds exactly one
		// entry per profile subkey.
		resultList = [];
		// The flag is false only while the first sorted entry is handled. Example: A saved later
		// with no flag, and B flagged, sort to B then A, giving B true and A false. With neither
		// flagged, the most recently saved one wins. Among several flagged profiles, the newest
		// flagged one wins.
		var isFirst = false;
		foreach (var tuple in newTupleList)
		{
			if (!isFirst)
				resultList.Add ((tuple.Profile, IsDefault: true, tuple.Tuple));
			else
				resultList.Add ((tuple.Profile, IsDefault: false, tuple.Tuple));

			isFirst = true;
		}

		return resultList;
	}

	/// <summary>
	/// Convenience overload that saves a single profile through the batch overload, including its
	/// final default check.
	/// </summary>
	public void SaveSettings((string Profile, bool IsDefault, Bridgemate2Settings Tuple) settingTuple)
	{
		SaveSettings (new[] { settingTuple });
	}

	/// <summary>
	/// Each tuple is written completely before the next is examined. A null settings object
	/// therefore throws after earlier tuples in the batch have already been stored.
	/// </summary>
	public void SaveSettings (IEnumerable<(string Profile, bool IsDefault, Bridgemate2Settings Tuple)> settingTuples)
	{
		foreach (var (profile, isDefault, settings) in settingTuples)
		{
			if (settings is null) throw new ArgumentNullException (nameof (settings));

			// This must run before the .Value reads below, because reading .Value on a nullable
			// that still has no value throws InvalidOperationException.
			settings.SetDefaultsForUnspecifiedValues (settings);
			// The passed-in object is stamped with the current local time. Saved profiles then
			// sort ahead of older ones when GetSettings breaks ties between default candidates.
			settings.LastUpdated = DateTime.Now;

			// Writing true does not clear the flag on other profiles, so several can end up
			// flagged. GetSettings still resolves that case to one default, and
			// ChangeDefaultProfile clears the others.
			SaveBooleanSetting (IsDefault, isDefault, profile);
			// Value names come from nameof, exactly as in GetSettings. Renaming a settings
			// property therefore changes its registry name and leaves previously stored values
			// unread.
			SaveIntegerSetting (nameof (settings.LastUpdated), settings.LastUpdated.Ticks, profile);
			SaveBooleanSetting (nameof (settings.ShowResults), settings.ShowResults.Value, profile);
			SaveBooleanSetting (nameof (settings.ShowOwnResult), settings.ShowOwnResult.Value, profile);
			SaveBooleanSetting (nameof (settings.RepeatResults), settings.RepeatResults.Value, profile);
			SaveIntegerSetting (nameof (settings.MaximumResults), settings.MaximumResults.Value, profile);
			SaveBooleanSetting (nameof (settings.ShowPercentage), settings.ShowPercentage.Value, profile);
			SaveBooleanSetting (nameof (settings.GroupSections), settings.GroupSections.Value, profile);
			SaveIntegerSetting (nameof (settings.ScorePoints), (int) settings.ScorePoints.Value, profile);
			SaveIntegerSetting (nameof (settings.EnterResultsMethod), (int) settings.EnterResultsMethod.Value, profile);
			SaveBooleanSetting (nameof (settings.ShowPairNumbers), settings.ShowPairNumbers.Value, profile);
			SaveBooleanSetting (nameof (settings.IntermediateResults), settings.IntermediateResults.Value, profile);
			SaveIntegerSetting (nameof (settings.AutopoweroffTime), settings.AutopoweroffTime.Value, profile);
			SaveIntegerSetting (nameof (settings.VerificationTime), settings.VerificationTime.Value, profile);
			SaveIntegerSetting (nameof (settings.ShowContract), (int) settings.ShowContract!.Value, profile);
			SaveBooleanSetting (nameof (settings.LeadCard), settings.LeadCard.Value, profile);
			SaveBooleanSetting (nameof (settings.MemberNumbers), settings.MemberNumbers.Value, profile);
			SaveBooleanSetting (nameof (settings.MemberNumbersNoBlankEntry), settings.MemberNumbersNoBlankEntry.Value, profile);
			SaveBooleanSetting (nameof (settings.BoardOrderVerification), settings.BoardOrderVerification.Value, profile);
			SaveBooleanSetting (nameof (settings.HandRecordValidation), settings.HandRecordValidation.Value, profile);
			SaveBooleanSetting (nameof (settings.AutoShutDownBPC), settings.AutoShutDownBPC.Value, profile);
			SaveStringSetting (nameof (settings.BM2PINcode), settings.BM2PINcode, profile);
			SaveBooleanSetting (nameof (settings.BM2ConfirmNP), settings.BM2ConfirmNP.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2TDCall), settings.BM2TDCall.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2RemainingBoards), settings.BM2RemainingBoards.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2NextSeatings), settings.BM2NextSeatings.Value, profile);
			SaveIntegerSetting (nameof (settings.ScoreRecapOption), (int) settings.ScoreRecapOption.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ScoreRecap), settings.BM2ScoreRecap.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2AutoShowScoreRecap), settings.BM2AutoShowScoreRecap.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ScoreCorrection), settings.BM2ScoreCorrection.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2AutoBoardNumber), settings.BM2AutoBoardNumber.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2FirstBoardManually), settings.BM2FirstBoardManually.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ValidateLeadCard), settings.BM2ValidateLeadCard.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2ResultsOverview), (int) settings.BM2ResultsOverview.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2ShowPlayerNames), (int) settings.BM2ShowPlayerNames.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2Ranking), (int) settings.BM2Ranking.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2GameSummary), settings.BM2GameSummary.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2SummaryPoints), (int) settings.BM2SummaryPoints.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2PairNumberEntry), (int) settings.BM2PairNumberEntry!.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ResetFunctionKey), settings.BM2ResetFunctionKey.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2RecordBidding), settings.BM2RecordBidding.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2RecordPlay), settings.BM2RecordPlay.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ValidateRecording), settings.BM2ValidateRecording.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ShowHands), settings.BM2ShowHands.Value, profile);
			SaveIntegerSetting (nameof (settings.NumberValidation), (int) settings.NumberValidation.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2NumberEntryEachRound), settings.BM2NumberEntryEachRound.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2NumberEntryPreloadValues), settings.BM2NumberEntryPreloadValues.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2NameSource), (int) settings.BM2NameSource.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2ViewHandRecord), settings.BM2ViewHandRecord.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2EnterHandRecord), settings.BM2EnterHandRecord.Value, profile);
			SaveIntegerSetting (nameof (settings.BM2EnterHandRecordWhen), (int) settings.BM2EnterHandRecordWhen!.Value, profile);
			SaveBooleanSetting (nameof (settings.BM2TextBasedNumber), settings.BM2TextBasedNumber.Value, profile);
		}
		
		// Re-reads the raw flags of all stored profiles, including ones not part of this save.
		var existingProfiles = GetProfiles();
		if (!existingProfiles.Any()) return;

		// If no stored profile is flagged, the first subkey in enumeration order is flagged. This
		// guarantees that at least one stored flag exists after any save.
		if (existingProfiles.All (p => !p.IsDefault))
			SaveBooleanSetting (IsDefault, true, existingProfiles.First().Profile);
	}

	/// <summary>
	/// Whole-object loading is not supported; settings are read per profile through GetSettings.
	/// </summary>
	public override void Load() => throw new NotSupportedException();

	/// <summary>
	/// Whole-object persisting is not supported; settings are written per profile through
	/// SaveSettings.
	/// </summary>
	public override void Persist() => throw new NotSupportedException();
}
