/*
 * Turns score settings profiles into settings viewmodels for the UI, and turns edited viewmodels
 * back into score settings. In the viewmodel direction, each named profile gets a date score
 * calculation setting. When IMP options are enabled, it also gets an average-plus IMP setting
 * placed first, and each setting's current value is preselected. The reverse direction reads the
 * selected options and writes them onto the object returned by DefaultSettings. The mutable
 * _scoreSettings field is shared state: the builders read it, the building loop reassigns it per
 * profile, and the reverse direction reads DefaultSettings from whatever it last held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.Net.WinUI
{
	class ScoreSettingsViewmodelCreator
	{
		private readonly SafeResourceLoader _resourceloader;
		private readonly bool _showImpOptions;
		/// <summary>
		/// Not readonly, because GetScoreSettingsViewmodel replaces it for each profile it
		/// converts.
		/// </summary>
		private IScoreSettings _scoreSettings;


		public ScoreSettingsViewmodelCreator(SafeResourceLoader resourceloader, IScoreSettings scoreSettings, bool showImpOptions)
		{
			_showImpOptions = showImpOptions;
			_resourceloader = resourceloader ?? throw new ArgumentNullException(nameof(resourceloader));
			_scoreSettings = scoreSettings ?? throw new ArgumentNullException(nameof(scoreSettings));
		}

		public List<SettingsProfileViewmodel> GetScoreSettingsViewmodel(IEnumerable<(string name, bool isDefault, IScoreSettings settings)>? settings)
		{
			var profiles = new List<SettingsProfileViewmodel>();

			// A null sequence gives an empty list rather than an exception.
			if (settings is null)
				return profiles;
			
			foreach (var (name, isDefault, scoreSettings) in settings)
			{
				var settingsForProfile = new List<SettingViewmodel>();
				// The private builders read this field instead of taking a parameter, so it must
				// be set before calling them; after the loop it keeps the last profile's settings.
				_scoreSettings = scoreSettings;
				if (_showImpOptions)
					settingsForProfile.Add(GetAveragePlusSettings());

				settingsForProfile.Add(GetDateScoreCalculationSetting());

				profiles.Add(new SettingsProfileViewmodel(name, settingsForProfile, isDefault, true));
			}

			return profiles;
		}

		public List<(string name, bool isDefault, IScoreSettings settings)> CreateScoreSettings(SettingsProfileViewmodel viewmodel)
		{
			// Wraps the single profile in an array, so the result holds exactly one entry.
			return CreateScoreSettings(new[] { viewmodel});
		}

		public List<(string name, bool isDefault, IScoreSettings settings)> CreateScoreSettings(IEnumerable<SettingsProfileViewmodel> profiles)
		{
			var profilesNameSettings = new List<(string name, bool isDefault, IScoreSettings settings)>();

			foreach (var profile in profiles)
			{
				var settings = profile.Settings;
				// The viewmodel's selections are written onto this object, so its other values
				// come from DefaultSettings.
				var scoreSettings = _scoreSettings.DefaultSettings;

				// This must match the flag used when building, because SetAverageImpSettings uses
				// Single and throws if the profile lacks the average-plus setting.
				if (_showImpOptions)
					SetAverageImpSettings(settings, scoreSettings);

				SetDateScoreCalculationSettings(settings, scoreSettings);

				profilesNameSettings.Add((profile.Name, profile.IsDefault, scoreSettings));
			}

			return profilesNameSettings;
		}

		private SettingViewmodel GetDateScoreCalculationSetting()
		{
			var options = new List<SettingOption>
			{
				new(DateScoreCalculationOption.NoDateCorrection, typeof(DateScoreCalculationOption),
					_resourceloader.GetString("ScoreSettings_Caption_NoCorrection"), false,
					"DateScore")
				{
					Rank = 1
				},
				new(DateScoreCalculationOption.DateScore10, typeof(DateScoreCalculationOption),
					_resourceloader.GetString("ScoreSettings_Caption_10Percent"), false, "DateScore")
				{
					Rank = 2
				},
				new(DateScoreCalculationOption.Weko, typeof(DateScoreCalculationOption),
					_resourceloader.GetString("ScoreSettings_Caption_NBBWekoMethod"), false, "DateScore")
				{
					Rank = 3
				}
			};

			// If the stored option matches none of the three, nothing is preselected, and reading
			// back throws unless an option is chosen first.
			var selectedOption = options.SingleOrDefault(s => (DateScoreCalculationOption)s.SettingValue == _scoreSettings.DateScoreCalculationOption);
			if (selectedOption is not null)
				selectedOption.IsSelected = true;

			var optionGroup = new GroupedOptions("DateScoreCalculationSetting",
				_resourceloader.GetString("ScoreSettings_Header_Extremes"),
				options);

			var setting = new SettingViewmodel("DateScoreCalculationSetting",
				_resourceloader.GetString("ScoreSettings_Header_DateScoreCalculation"),
				new[] { optionGroup });
			return setting;
		}


		private void SetDateScoreCalculationSettings(List<SettingViewmodel> settings, IScoreSettings scoreSettings)
		{
			// A profile without this setting leaves the date score option unchanged.
			var dateScoreSetting = settings.SingleOrDefault(s => s.Id == "DateScoreCalculationSetting");
			if (dateScoreSetting is null)
				return;

			var group = dateScoreSetting.OptionGroups.Single();
			// Exactly one option must be selected; zero or several throw
			// InvalidOperationException.
			var selectedOption = group.Options.Single(o => o.IsSelected is true);
			var value = (DateScoreCalculationOption)selectedOption.SettingValue;
			
			scoreSettings.DateScoreCalculationOption = value;
		}

		private SettingViewmodel GetAveragePlusSettings()
		{

			var butlerOptions = new List<SettingOption>
			{
				new(2, typeof(int), @"2 imp", false,
					"Butler"),
				new(3, typeof(int), @"3 imp", false,
					"Butler")
			};

			// SettingValue holds a boxed int, so Equals compares values: a stored 3 selects "3
			// imp", while any value other than 2 or 3 leaves both unselected.
			var selectedOption = butlerOptions.SingleOrDefault(o => o.SettingValue.Equals(_scoreSettings.AveragePlusButlerImps));
			if (selectedOption is not null)
				selectedOption.IsSelected = true;

			var crossImpOptions = new List<SettingOption>
			{
				new(2, typeof(int), @"2 imp", false, "XIMP"),
				new(3, typeof(int), @"3 imp", false, "XIMP")
			};

            // A single option whose value is the flag itself, not a choice between options, so it
            // is never marked selected.
            var showTotalCrossImpOptions = new List<SettingOption>
            {
                new(_scoreSettings.ShowTotalCrossImps, typeof(bool), 
                    _resourceloader.GetString("ScoreSettings_Label_ShowTotalCrossImp"), false, String.Empty)
            };

            selectedOption = crossImpOptions.SingleOrDefault(o => o.SettingValue.Equals(_scoreSettings.AveragePlusCrossImps));
			if (selectedOption is not null)
				selectedOption.IsSelected = true;

            var displayOptionGroup = new GroupedOptions("ShowTotalCrossImps", @"Display", showTotalCrossImpOptions);
            var butlerOptionGroup = new GroupedOptions("AveragePlusButlerImps", @"Average plus score for Butler imps", butlerOptions);
			var xImpOptionGroup = new GroupedOptions("AveragePlusCrossImps", @"Average plus score for cross imps", crossImpOptions);


			// SetAverageImpSettings finds these groups by Id, so their order here only affects
			// display.
			var setting = new SettingViewmodel("AveragePlusImpSettings",
				_resourceloader.GetString("ScoreSettings_Header_AveragePlusImp"),
				new[] { butlerOptionGroup, xImpOptionGroup, displayOptionGroup});
			return setting;
		}

		private void SetAverageImpSettings(List<SettingViewmodel> settings, IScoreSettings scoreSettings)
		{
			var averageImpSetting = settings.Single(s => s.Id == "AveragePlusImpSettings");
			var butlerOptionGroup = averageImpSetting.OptionGroups.Single(g => g.Id == "AveragePlusButlerImps");
			// The cast holds because both options were created with int values; it throws if no
			// option is selected.
			scoreSettings.AveragePlusButlerImps = (int)butlerOptionGroup.Options.Single(o => o.IsSelected).SettingValue;

			var crossImpOptionGroup = averageImpSetting.OptionGroups.Single(g => g.Id == "AveragePlusCrossImps");
			scoreSettings.AveragePlusCrossImps = (int)crossImpOptionGroup.Options.Single(o => o.IsSelected).SettingValue;

            var showTotalCrossImpOptionGroup = averageImpSetting.OptionGroups.Single(g => g.Id == "ShowTotalCrossImps");
            // Reads the lone option's value rather than its selection state, so an edited flag
            // must be stored in SettingValue.
            scoreSettings.ShowTotalCrossImps = (bool)showTotalCrossImpOptionGroup.Options.Single().SettingValue;
        }
	}
}
