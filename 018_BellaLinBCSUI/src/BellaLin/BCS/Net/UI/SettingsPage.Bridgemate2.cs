/*
 * Converts Bridgemate2Settings profiles into settings-page view models, and converts the edited
 * view models back into settings. GetBridgemate2SettingsViewmodels normalises each profile, stores
 * it in the shared _bm2Settings field, and then calls one Get* builder per section. Each builder
 * returns a SettingViewmodel whose string Id, group Ids and option values match what the paired
 * Set* method looks up. CreateBridgemate2Settings runs the Set* methods over a fresh default
 * settings object, so any value not read from the view models keeps its default. Clone chains both
 * directions to copy a profile under a new name.
 */
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.UI;
using EnumDescription = BellaLin.BCS.UI.EnumDescription;
using BellaLin.Framework.WinUI.Controls;

namespace BellaLin.BCS.Net.UI
{
    /// <summary>
    /// Keeps the settings-to-view-model mapping in one place: every Get* builder and its Set*
    /// reader share literal Ids such as "PreviousResultsSettings" or "BM2Ranking", so renaming an
    /// Id on one side breaks the Single lookup on the other.
    /// </summary>
    internal class Bridgemate2SettingsViewmodelCreator
    {
        /// <summary>
        /// Supplies every caption and label; the builders call it with resource keys only and never
        /// hold the returned text.
        /// </summary>
        private readonly SafeResourceLoader _resourceloader;
        /// <summary>
        /// The profile that the Get* builders are currently reading from. It starts as the
        /// defaults, is overwritten once per profile in GetBridgemate2SettingsViewmodels, and
        /// afterwards still holds the last profile processed. Builders take no parameter, so this
        /// field must be assigned before any of them runs.
        /// </summary>
        private Bridgemate2Settings _bm2Settings = Bridgemate2Settings.DefaultSettings();

        public Bridgemate2SettingsViewmodelCreator(SafeResourceLoader resourceLoader)
        {
            // The loader is required up front because every builder reads captions from it.
            _resourceloader = resourceLoader ?? throw new System.ArgumentNullException(nameof(resourceLoader));
        }

        /// <summary>
        /// Builds one SettingsProfileViewmodel per input tuple, in input order, passing the name
        /// and isDefault flag through unchanged. Each profile's settings are first completed, then
        /// turned into thirteen sections in a fixed order. A null sequence gives an empty list,
        /// while an empty sequence gives an empty list through the loop.
        /// </summary>
        public List<SettingsProfileViewmodel> GetBridgemate2SettingsViewmodels(IEnumerable<(string name, bool isDefault, Bridgemate2Settings settings)> settings)
        {
            var result = new List<SettingsProfileViewmodel>();
            // Treats a null sequence as "no profiles" instead of throwing, unlike
            // CreateBridgemate2Settings, which iterates its argument directly.
            if (settings == null)
            {
                return result;
            }

            foreach (var setting in settings)
            {
                var settingsViewmodel = new List<SettingViewmodel>();
                // The builders below read only this field, so it has to be set before the first
                // Get* call for the profile. Completing the settings first matters because several
                // builders read nullable values with .Value.
                _bm2Settings = Completed(setting.settings);

                // The order of this list is the order the sections appear in the profile view
                // model. The Set* methods find sections by Id, so they do not depend on this
                // order.
                settingsViewmodel.Add(GetResultSettings());
                settingsViewmodel.Add(GetBehaviourSetting());
                settingsViewmodel.Add(GetIntervalSettings());
                settingsViewmodel.Add(GetContractSetting());
                settingsViewmodel.Add(GetOptionalSettings());
                settingsViewmodel.Add(GetPairNumberAsPartOfDeclarerSetting());
                settingsViewmodel.Add(GetPlayerNamesSettings());
                settingsViewmodel.Add(GetRankingAndSummarySettings());
                settingsViewmodel.Add(GetHandrecordSetting());
                settingsViewmodel.Add(GetTdSpecificSettings());
                settingsViewmodel.Add(GetAdditionalSettings());
                settingsViewmodel.Add(GetAutoBoardNumberSettings());
                settingsViewmodel.Add(GetResetKeySetting());
                // The settings object is not stored in the view model; only the options built from
                // it are, so later edits live solely in the SettingOption values.
                result.Add(new SettingsProfileViewmodel(setting.name, settingsViewmodel, setting.isDefault));
            }

            return result;
        }

        /// <summary>
        /// Returns a fully populated copy, so the builders can dereference nullable members. A null
        /// input gives the default settings outright.
        /// </summary>
        private static Bridgemate2Settings Completed(Bridgemate2Settings settings)
        {
            if (settings == null)
            {
                return Bridgemate2Settings.DefaultSettings();
            }

            // Defaults are filled on the result of Clone rather than on the caller's object, so
            // the settings passed into GetBridgemate2SettingsViewmodels are not modified here.
            var bm2Settings = settings.Clone();
            bm2Settings.SetDefaultsForUnspecifiedValues(null);
            return bm2Settings;
        }

        /// <summary>
        /// Reads each profile's section view models back into a Bridgemate2Settings, keeping the
        /// profile name and default flag. Result, behaviour, interval, contract, auto board number
        /// and reset key sections are looked up with Single and throw when absent. The other
        /// sections use SingleOrDefault and return early, leaving their properties at the default
        /// values.
        /// </summary>
        public List<(string name, bool isDefault, Bridgemate2Settings settings)> CreateBridgemate2Settings(IEnumerable<SettingsProfileViewmodel> profiles)
        {
            var bm2Settings = new List<(string name, bool isDefault, Bridgemate2Settings settings)>();
            foreach (var profile in profiles)
            {
                var settingViewmodels = profile.Settings;
                // Starting from DefaultSettings means that properties no Set* method writes, and
                // sections that are skipped, carry default values rather than values from the
                // profile originally loaded.
                var mySettings = Bridgemate2Settings.DefaultSettings();
                SetResultSettings(settingViewmodels, mySettings);
                SetBehaviourSetting(settingViewmodels, mySettings);
                SetIntervalSettings(settingViewmodels, mySettings);
                SetContractSetting(settingViewmodels, mySettings);
                SetPairNumberAsPartOfDeclarerSetting(settingViewmodels, mySettings);
                SetPlayerNameSetting(settingViewmodels, mySettings);
                SetRankingAndSummarySettings(settingViewmodels, mySettings);
                SetHandrecordSetting(settingViewmodels, mySettings);
                SetTdSettings(settingViewmodels, mySettings);
                SetAdditionalSettings(settingViewmodels, mySettings);
                SetOptionalSettings(settingViewmodels, mySettings);
                SetAutoBoardNumberSetting(settingViewmodels, mySettings);
                SetResetKeySetting(settingViewmodels, mySettings);
                bm2Settings.Add((profile.Name, isDefault: profile.IsDefault, mySettings));
            }

            return bm2Settings;
        }

        /// <summary>
        /// Convenience overload for a single profile. It rejects null explicitly, because the list
        /// overload would otherwise wrap it in an array and fail deeper down.
        /// </summary>
        public (string name, bool isDefault, Bridgemate2Settings settings) CreateBridgemate2Settings(SettingsProfileViewmodel profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException(nameof(profile));
            }

            return CreateBridgemate2Settings(new[] { profile }).Single();
        }

        /// <summary>
        /// Copies a profile view model by converting it to settings and back, so the copy gets
        /// freshly built options rather than shared SettingOption instances, plus the new name and
        /// default flag.
        /// </summary>
        public SettingsProfileViewmodel Clone(SettingsProfileViewmodel profileViewmodel, string newName, bool isDefault)
        {
            if (profileViewmodel == null)
            {
                throw new ArgumentNullException(nameof(profileViewmodel));
            }

            // Only an exact, case-sensitive match with the source's own name is rejected. Clashes
            // with other existing profile names are not checked here.
            if (newName == profileViewmodel.Name)
            {
                throw new ArgumentException($"The intended name of the copied profile ({newName}) must be different of the original profile ({profileViewmodel.Name})");
            }

            // This round trip writes to _bm2Settings through GetBridgemate2SettingsViewmodels, so
            // after Clone the field holds the cloned settings.
            var settings = CreateBridgemate2Settings(new[] { profileViewmodel }).Single();
            return GetBridgemate2SettingsViewmodels(new[] { (newName, isDefault, settings.settings) }).Single();
        }

        #region Result
        /// <summary>
        /// Builds the "PreviousResultsSettings" section. The ShowResults checkbox owns four
        /// dependent groups: the overview style, own result, repeat results, and the maximum count.
        /// Show percentage and group sections are independent groups alongside it.
        /// </summary>
        private SettingViewmodel GetResultSettings()
        {
            var optionsShowResults = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.ShowResults, typeof(bool), _resourceloader.GetString("ResultsControl_CheckBox_ShowPreviousResults_Code")),
            };

            var optionsBm2ResultsOverview = new List<SettingOption>
            {
                new SettingOption(Bm2ResultsOverviewOption.IpPercentageMp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.IpPercentageMp), groupId: "BM2ResultsOverview"),
                new SettingOption(Bm2ResultsOverviewOption.TableResultAndTrendMp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.TableResultAndTrendMp), groupId: "BM2ResultsOverview"),
                new SettingOption(Bm2ResultsOverviewOption.DirectionMp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.DirectionMp), groupId: "BM2ResultsOverview"),
                new SettingOption(Bm2ResultsOverviewOption.IpPercentageIp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.IpPercentageIp), groupId: "BM2ResultsOverview"),
                new SettingOption(Bm2ResultsOverviewOption.DirectionIp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.DirectionIp), groupId: "BM2ResultsOverview"),
                new SettingOption(Bm2ResultsOverviewOption.PointsIp, typeof(Bm2ResultsOverviewOption), EnumDescription.ResultsOverviewOptionDescriptor.GetInstance().GetDescription(Bm2ResultsOverviewOption.PointsIp), groupId: "BM2ResultsOverview"),
            };
            // Single throws when BM2ResultsOverview is not one of the six listed values. It also
            // relies on the value being non-null by this point, since it reads .Value.
            var selectedBm2ResultsOverview = optionsBm2ResultsOverview.Single(s => s.SettingValue.Equals(_bm2Settings.BM2ResultsOverview!.Value));
            selectedBm2ResultsOverview.IsSelected = true;
            var groupedBm2ResultsOverview = new GroupedOptions("BM2ResultsOverview", "", optionsBm2ResultsOverview);

            var optionsShowOwnResult = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.ShowOwnResult, typeof(bool), _resourceloader.GetString("ResultsControl_CheckBox_ShowOwnResult_Code")),
            };
            var groupedShowOwnResult = new GroupedOptions("ShowOwnResult", "", optionsShowOwnResult);

            var optionsRepeatResults = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.RepeatResults, typeof(bool), _resourceloader.GetString("ResultsControl_CheckBox_RepeatScores_Code")),
            };
            var groupedRepeatResults = new GroupedOptions("RepeatResults", "", optionsRepeatResults);

            // Option value 0 is the "unlimited" entry; values 1 to 127 follow, making 128 options
            // in total.
            var optionsMaximumResults = new List<SettingOption>
            {
                new SettingOption(0, typeof(int), _resourceloader.GetString("ResultsOverview_NumberOfResults_Unlimited_Code"), groupId: "MaximumResults")
            };
            for (int i = 1; i <= 127; i++)
            {
                optionsMaximumResults.Add(new SettingOption(i, typeof(int), $"{i}", groupId: "MaximumResults"));
            }

            // A stored MaximumResults outside 0–127 matches no option, and Single then throws
            // InvalidOperationException. For example, 40 selects the option whose caption is "40".
            var selectedMaximumResults = optionsMaximumResults.Single(s => s.SettingValue.Equals(_bm2Settings.MaximumResults));
            selectedMaximumResults.IsSelected = true;
            var groupedMaximumResults = new GroupedOptions("MaximumResults", _resourceloader.GetString("ResultsControl_Label_MaximumResultsToShow_Code"), optionsMaximumResults);

            var groupedPreviousResultSetting = new GroupedOptions("ShowResults", "", optionsShowResults);
            // The predicate returns the current value of the single ShowResults checkbox option,
            // which is what ties the four dependent groups to that checkbox.
            groupedPreviousResultSetting.SetDependentOptions(new[] { groupedBm2ResultsOverview, groupedShowOwnResult, groupedRepeatResults, groupedMaximumResults }, setting => (bool)groupedPreviousResultSetting.Options.Single().SettingValue);

            var optionsShowPercentage = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.ShowPercentage, typeof(bool), _resourceloader.GetString("ResultsControl_CheckBox_ShowPersentageOfOwnResult_Code")),
            };
            var groupedShowPercentage = new GroupedOptions("ShowPercentage", "", optionsShowPercentage);

            var optionsGroupSections = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.GroupSections, typeof(bool), _resourceloader.GetString("ResultsControl_CheckBox_GroupSections_Code")),
            };
            // Unlike the other checkbox groups, this group also uses the checkbox caption as its
            // group title.
            var groupedGroupSections = new GroupedOptions("GroupSections", _resourceloader.GetString("ResultsControl_CheckBox_GroupSections_Code"), optionsGroupSections);
            return new SettingViewmodel("PreviousResultsSettings", _resourceloader.GetString("ResultsControl_GroupBox_Results_Code"), new[] { groupedPreviousResultSetting, groupedShowPercentage, groupedGroupSections });
        }
        /// <summary>
        /// Reads the results section back by Id. Dependent values are read even when ShowResults is
        /// false, so the overview, maximum, own result and repeat settings survive while the parent
        /// checkbox is off.
        /// </summary>
        private void SetResultSettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var resultSetting = settings.Single(s => s.Id == "PreviousResultsSettings");
            var groupedPreviousResultSetting = resultSetting.OptionGroups.Single(g => g.Id == "ShowResults");
            // Checkbox groups hold their state in the option's SettingValue itself (a bool), not
            // in IsSelected; radio-style groups are read through SelectedOption instead.
            bm2Settings.ShowResults = (bool)groupedPreviousResultSetting.Options.Single().SettingValue;

            var groupedBm2ResultsOverview = groupedPreviousResultSetting.DependentOptions.Single(d => d.Id == "BM2ResultsOverview");
            bm2Settings.BM2ResultsOverview = (Bm2ResultsOverviewOption)groupedBm2ResultsOverview.SelectedOption.SettingValue;

            var groupedMaximumResults = groupedPreviousResultSetting.DependentOptions.Single(d => d.Id == "MaximumResults");
            // The unlimited choice is stored back as 0, the same value that selected it on load.
            bm2Settings.MaximumResults = (int)(groupedMaximumResults.SelectedOption.SettingValue);

            var groupOwnResult = groupedPreviousResultSetting.DependentOptions.Single(d => d.Id == "ShowOwnResult");
            bm2Settings.ShowOwnResult = (bool)groupOwnResult.Options.Single().SettingValue;

            var groupRepeatScore = groupedPreviousResultSetting.DependentOptions.Single(d => d.Id == "RepeatResults");
            bm2Settings.RepeatResults = (bool)groupRepeatScore.Options.Single().SettingValue;

            var groupShowPercentage = resultSetting.OptionGroups.Single(g => g.Id == "ShowPercentage");
            bm2Settings.ShowPercentage = (bool)groupShowPercentage.Options.Single().SettingValue;

            var groupGroupSections = resultSetting.OptionGroups.Single(g => g.Id == "GroupSections");
            bm2Settings.GroupSections = (bool)groupGroupSections.Options.Single().SettingValue;
        }
        #endregion
        #region Behaviour
        /// <summary>
        /// Builds the "BehaviourSettings" section: a two-way score perspective choice, a three-way
        /// result entry method choice, and two checkboxes. The two choice groups throw via Single
        /// if the stored value is not among their options.
        /// </summary>
        private SettingViewmodel GetBehaviourSetting()
        {
            var optionScorePoints = new List<SettingOption>()
            {
                new SettingOption(Bm2PointScorePerspectiveOption.NorthSouth, typeof(Bm2PointScorePerspectiveOption), _resourceloader.GetString("BehaviourControl_RadioButton_NorthSouth"), groupId: "perspective"),
                new SettingOption(Bm2PointScorePerspectiveOption.Declarer, typeof(Bm2PointScorePerspectiveOption), _resourceloader.GetString("BehaviourControl_RadioButton_Declarer"), groupId: "perspective"),
            };
            // Matching uses Equals on the boxed enum, so the stored ScorePoints must be one of
            // these exact two enum values.
            var scorePointSetting = optionScorePoints.Single(p => p.SettingValue.Equals(_bm2Settings.ScorePoints));
            scorePointSetting.IsSelected = true;
            var groupedScorePoitns = new GroupedOptions("ScorePoints", _resourceloader.GetString("BehaviourControl_Label_ShowScorePointsFromPerspectiveOf"), optionScorePoints);

            var optionEnterResults = new List<SettingOption>()
            {
                new SettingOption(BM2ResultEntryMethod.UpDownTricks, typeof(BM2ResultEntryMethod), _resourceloader.GetString("BM3ResultEntryMethod_UpDownTricks")),
                new SettingOption(BM2ResultEntryMethod.NumberOfTricks, typeof(BM2ResultEntryMethod), _resourceloader.GetString("Bm2Settings_Option_NumberOfTricks")),
                new SettingOption(BM2ResultEntryMethod.AmericanStyle, typeof(BM2ResultEntryMethod), _resourceloader.GetString("Bm2Settings_Option_AmericanStyle"))
            };
            var enterResultsSetting = optionEnterResults.Single(r => r.SettingValue.Equals(_bm2Settings.EnterResultsMethod));
            enterResultsSetting.IsSelected = true;
            var groupedEnterResultsSetting = new GroupedOptions("EnterResultsMethod", _resourceloader.GetString("BehaviourControl_Label_EnterResultAs"), optionEnterResults);

            var optionShowPairNumbers = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.ShowPairNumbers, typeof(bool), _resourceloader.GetString("BehaviourControl_CheckBox_ShowPairnumbersAtTheBeginningOfRound")),
            };
            var groupedShowPairNumbers = new GroupedOptions("ShowPairNumbers", "", optionShowPairNumbers);

            var optionBoardOrderVerification = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BoardOrderVerification, typeof(bool), _resourceloader.GetString("BehaviourControl_Checkbox_CheckOrderOfPlay"))
            };
            var groupedBoardOrderVerification = new GroupedOptions("BoardOrderVerification", "", optionBoardOrderVerification);

            return new SettingViewmodel("BehaviourSettings", _resourceloader.GetString("BehaviourControl_GroupBox_Behaviour"), new List<GroupedOptions>() { groupedScorePoitns, groupedEnterResultsSetting, groupedShowPairNumbers, groupedBoardOrderVerification });
        }

        /// <summary>
        /// Reads the behaviour section. The perspective is taken from whichever option has
        /// IsSelected set, while the entry method is taken from the group's SelectedOption. Both
        /// throw if nothing is selected.
        /// </summary>
        private void SetBehaviourSetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var behaviourSetting = settings.Single(s => s.Id == "BehaviourSettings");
            var groupedScorePoints = behaviourSetting.OptionGroups.Single(o => o.Id == "ScorePoints");
            // Single(o => o.IsSelected) also throws if more than one option is marked selected, so
            // the view must keep exactly one perspective selected.
            bm2Settings.ScorePoints = (Bm2PointScorePerspectiveOption)groupedScorePoints.Options.Single(o => o.IsSelected).SettingValue;
            var groupedEnterResultsSetting = behaviourSetting.OptionGroups.Single(o => o.Id == "EnterResultsMethod");
            bm2Settings.EnterResultsMethod = (BM2ResultEntryMethod)groupedEnterResultsSetting.SelectedOption.SettingValue;
            var groupedBoardOrderVerification = behaviourSetting.OptionGroups.Single(o => o.Id == "BoardOrderVerification");
            bm2Settings.BoardOrderVerification = (bool)groupedBoardOrderVerification.Options.Single().SettingValue;
            var groupedShowPairNumbers = behaviourSetting.OptionGroups.Single(o => o.Id == "ShowPairNumbers");
            bm2Settings.ShowPairNumbers = (bool)groupedShowPairNumbers.Options.Single().SettingValue;
        }

        #endregion
        #region Intervals
        /// <summary>
        /// Builds the "IntervalSettings" section. Auto power-off offers 5, 10 … 60 (twelve options)
        /// and verification time offers 1 to 7. Unlike the other builders, both fall back to a
        /// fixed option instead of throwing when the stored value is not offered.
        /// </summary>
        private SettingViewmodel GetIntervalSettings()
        {
            var optionsAutoPowerOffTimes = new List<SettingOption>();
            for (int i = 5; i <= 60; i += 5)
            {
                optionsAutoPowerOffTimes.Add(new SettingOption(i, typeof(int), $"{i}"));
            }

            // Index 3 of the 5-step list is 20. For example, a stored 22 matches nothing, so 20 is
            // shown as selected.
            var selectedAutopowerOffTime = optionsAutoPowerOffTimes.SingleOrDefault(vt => vt.SettingValue.Equals(_bm2Settings.AutopoweroffTime)) ?? optionsAutoPowerOffTimes[3];
            selectedAutopowerOffTime.IsSelected = true;
            var groupedAutopowerOffTimes = new GroupedOptions("AutopoweroffTime", "", optionsAutoPowerOffTimes);

            var optionsVerificationTimes = new List<SettingOption>();
            for (int i = 1; i <= 7; i++)
            {
                optionsVerificationTimes.Add(new SettingOption(i, typeof(int), $"{i}"));
            }

            // An out-of-range stored verification time, such as 9, falls back to the last option,
            // 7.
            var selectedVerificationTime = optionsVerificationTimes.SingleOrDefault(vt => vt.SettingValue.Equals(_bm2Settings.VerificationTime)) ?? optionsVerificationTimes.Last();
            selectedVerificationTime.IsSelected = true;
            var groupedVerificationTimes = new GroupedOptions("VerificationTime", _resourceloader.GetString("IntervalControl_Label_VerificationMessage"), optionsVerificationTimes);

            return new SettingViewmodel("IntervalSettings", _resourceloader.GetString("IntervalControl_GroupBox_IntervalSettings"), new[] { groupedAutopowerOffTimes, groupedVerificationTimes });
        }

        /// <summary>
        /// Reads the interval section. Power-off time is taken from the IsSelected option and falls
        /// back to 20 when none is selected, matching the option the builder picks by default.
        /// Verification time comes from SelectedOption.
        /// </summary>
        private void SetIntervalSettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var intervalSetting = settings.Single(s => s.Id == "IntervalSettings");
            var groupedAutopowerOffTimes = intervalSetting.OptionGroups.Single(g => g.Id == "AutopoweroffTime");
            int defaultAutopoweroffTime = 20;
            // The ?? applies before the cast, so a missing selection yields the boxed int 20 and
            // the cast still succeeds.
            bm2Settings.AutopoweroffTime = (int)(groupedAutopowerOffTimes.Options.SingleOrDefault(o => o.IsSelected)?.SettingValue ?? defaultAutopoweroffTime);

            var groupedVerificationTime = intervalSetting.OptionGroups.Single(g => g.Id == "VerificationTime");
            bm2Settings.VerificationTime = (int)groupedVerificationTime.SelectedOption.SettingValue;
        }

        #endregion
        #region Contract setting
        /// <summary>
        /// Builds the single-group "ContractSettings" section with the letters/symbols choice.
        /// Single throws if ShowContract holds any other value.
        /// </summary>
        private SettingViewmodel GetContractSetting()
        {
            var options = new List<SettingOption>()
            {
                new SettingOption(Bm2ContractRepresentationOption.Letters, typeof(Bm2ContractRepresentationOption), _resourceloader.GetString("ContractControl_RadioButton_Letters"), groupId: "contract"),
                new SettingOption(Bm2ContractRepresentationOption.Symbols, typeof(Bm2ContractRepresentationOption), _resourceloader.GetString("ContractControl_RadioButton_Symbols"), groupId: "contract"),
            };
            var selectedOption = options.Single(c => c.SettingValue.Equals(_bm2Settings.ShowContract));
            selectedOption.IsSelected = true;
            var groupedContractOptions = new GroupedOptions("ShowContract", _resourceloader.GetString("ContractControl_Label_ShowContractsUsing"), options);

            return new SettingViewmodel("ContractSettings", _resourceloader.GetString("ContractControl_GroupBox_Contract"), new[] { groupedContractOptions });
        }

        private void SetContractSetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            // OptionGroups.Single() with no predicate works only because this section has exactly
            // one group. Adding a second group would make this throw.
            var selectedOption = settings.Single(s => s.Id == "ContractSettings").OptionGroups.Single();
            bm2Settings.ShowContract = (Bm2ContractRepresentationOption)selectedOption.Options.Single(o => o.IsSelected).SettingValue;
        }

        #endregion
        #region Optional settings

        /// <summary>
        /// Builds "OptionalSettings" as two parent checkboxes, each with dependents. Lead card
        /// entry controls lead card validation. Member number entry controls "no blank entry" and
        /// "entry each round". The predicates return the parent checkbox value.
        /// </summary>
        private SettingViewmodel GetOptionalSettings()
        {
            var optionLeadCard = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.LeadCard, typeof(bool), _resourceloader.GetString("OptionalInfoControl_CheckBox_EnterLeadcard")),
            };
            var leadCardGroup = new GroupedOptions("LeadCard", "", optionLeadCard);
            var optionValidateLeadCard = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2ValidateLeadCard, typeof(bool), _resourceloader.GetString("OptionalInfoControl_CheckBox_ValidateLeadcard")),
            };
            var validateLeadCardGroup = new GroupedOptions("BM2ValidateLeadCard", "", optionValidateLeadCard);
            // The predicate reads the checkbox's live SettingValue, so the dependent reflects
            // later edits rather than the value at build time.
            leadCardGroup.SetDependentOptions(new[] { validateLeadCardGroup }, o => (bool)leadCardGroup.Options.Single().SettingValue);

            var optionMemberNumber = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.MemberNumbers, typeof(bool), _resourceloader.GetString("OptionalInfoControl_CheckBox_EnterMemberNumber")),
            };
            var memberNumberGroup = new GroupedOptions("MemberNumbers", "", optionMemberNumber);
            var optionMemberNumberNoBlankEntry = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.MemberNumbersNoBlankEntry, typeof(bool), _resourceloader.GetString("OptionalInfoControl_CheckBox_MemberNumberNoBlankEntry")),
            };
            var memberNumberNoBlankEntryGroup = new GroupedOptions("MemberNumbersNoBlankEntry", "", optionMemberNumberNoBlankEntry);
            var optionMemberNumberEachRound = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2NumberEntryEachRound, typeof(bool), _resourceloader.GetString("OptionalInfoControl_CheckBox_MemberNumberEachRound")),
            };
            var memberNumberEachRoundGroup = new GroupedOptions("BM2NumberEntryEachRound", "", optionMemberNumberEachRound);
            memberNumberGroup.SetDependentOptions(new[] { memberNumberNoBlankEntryGroup, memberNumberEachRoundGroup }, o => (bool)memberNumberGroup.Options.Single().SettingValue);

            var optionalSetting = new SettingViewmodel("OptionalSettings", _resourceloader.GetString("OptionaInfoControl_GroupBox_OptionalInfo"), new[] { leadCardGroup, memberNumberGroup });

            return optionalSetting;
        }
        /// <summary>
        /// Reads the optional info section, or leaves the defaults if it is absent. Dependent
        /// checkbox values are stored regardless of their parent's state.
        /// </summary>
        private void SetOptionalSettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var optionalSetting = settings.SingleOrDefault(s => s.Id == "OptionalSettings");
            if (optionalSetting == null)
            {
                return;
            }

            bool useleadCard = (bool)optionalSetting.OptionGroups.Single(g => g.Id == "LeadCard").Options.Single().SettingValue;
            bm2Settings.LeadCard = useleadCard;
            // DependentOptions.Single() assumes the lead card group has exactly one dependent, the
            // validate-lead-card group built above.
            bool validateleadCard = (bool)optionalSetting.OptionGroups.Single(g => g.Id == "LeadCard").DependentOptions.Single().Options.Single().SettingValue;
            bm2Settings.BM2ValidateLeadCard = validateleadCard;
            bool useMemberNumber = (bool)optionalSetting.OptionGroups.Single(g => g.Id == "MemberNumbers").Options.Single().SettingValue;
            bm2Settings.MemberNumbers = useMemberNumber;
            var memberNumberGroup = optionalSetting.OptionGroups.Single(g => g.Id == "MemberNumbers").DependentOptions;
            bool blankEntry = (bool)memberNumberGroup.Single(g => g.Id == "MemberNumbersNoBlankEntry").Options.Single().SettingValue;

            bool entryEachRound = (bool)memberNumberGroup.Single(g => g.Id == "BM2NumberEntryEachRound").Options.Single().SettingValue;
            bm2Settings.MemberNumbersNoBlankEntry = blankEntry;
            bm2Settings.BM2NumberEntryEachRound = entryEachRound;
            // BM2NumberEntryPreloadValues has no checkbox of its own. It is always set to the same
            // value as BM2NumberEntryEachRound.
            bm2Settings.BM2NumberEntryPreloadValues = entryEachRound;
        }

        #endregion
        #region Pair number entry

        /// <summary>
        /// Builds the pair number entry section with three choices. If the stored value matches
        /// none, nothing is marked selected and the following Single throws.
        /// </summary>
        private SettingViewmodel GetPairNumberAsPartOfDeclarerSetting()
        {
            var options = new List<SettingOption>()
            {
                new SettingOption(Bm2PairNumberEntryOption.NoEntry, typeof(Bm2PairNumberEntryOption), _resourceloader.GetString("PairNumberEntryControl_RadioButton_NoEntry"), groupId: "pairnumberentry"),
                new SettingOption(Bm2PairNumberEntryOption.Optional, typeof(Bm2PairNumberEntryOption), _resourceloader.GetString("PairNumberEntryControl_RadioButton_OptionalEntry"), groupId: "pairnumberentry"),
                new SettingOption(Bm2PairNumberEntryOption.EntryRequired, typeof(Bm2PairNumberEntryOption), _resourceloader.GetString("PairNumberEntryControl_RadioButton_EntryRequired"), groupId: "pairnumberentry"),

            };
            var selectedOption = options.SingleOrDefault(o => o.SettingValue.Equals(_bm2Settings.BM2PairNumberEntry!.Value));
            if (selectedOption != null)
            {
                selectedOption.IsSelected = true;
            }

            var groupedOptions = new GroupedOptions("BM2PairNumberEntry", "", options);
            // SelectedOption is assigned explicitly from the IsSelected flag, so the Set* method
            // can read SelectedOption directly.
            groupedOptions.SelectedOption = groupedOptions.Options.Single(o => o.IsSelected);
            return new SettingViewmodel("PairNumberEntrySettings", _resourceloader.GetString("PairNumberEntryControl_GroupBox_PairNumberEntryAsPartOfDeclarer"), new[] { groupedOptions });
        }

        /// <summary>
        /// Reads the only group of the pair number entry section, or keeps the default when the
        /// section is absent.
        /// </summary>
        private void SetPairNumberAsPartOfDeclarerSetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var setting = settings.SingleOrDefault(s => s.Id == "PairNumberEntrySettings");
            if (setting == null)
            {
                return;
            }

            bm2Settings.BM2PairNumberEntry = (Bm2PairNumberEntryOption)setting.OptionGroups.Single().SelectedOption.SettingValue;
        }
        #endregion
        #region Player names
        /// <summary>
        /// Builds the player names section with three choices. An unmatched stored value leaves
        /// every option unselected rather than throwing here.
        /// </summary>
        private SettingViewmodel GetPlayerNamesSettings()
        {
            var optionsPlayerNames = new List<SettingOption>()
            {
                new SettingOption(Bm2ShowPlayerNamesOption.DontShowNames, typeof(Bm2ShowPlayerNamesOption), _resourceloader.GetString("PlayerNamesControl_RadioButton_DontShowNames"), groupId: "playerNames"),
                new SettingOption(Bm2ShowPlayerNamesOption.EachRound, typeof(Bm2ShowPlayerNamesOption), _resourceloader.GetString("PlayerNamesControl_RadioButton_ShowNamesAtEachRound"), groupId: "playerNames"),
                new SettingOption(Bm2ShowPlayerNamesOption.FirstRoundOnly, typeof(Bm2ShowPlayerNamesOption), _resourceloader.GetString("PlayerNamesControl_RadioButton_ShowNamesAtFirstRoundOnly"), groupId: "playerNames"),
            };
            var selectedOption = optionsPlayerNames.SingleOrDefault(o => o.SettingValue.Equals(_bm2Settings.BM2ShowPlayerNames!.Value));
            if (selectedOption != null)
            {
                selectedOption.IsSelected = true;
            }

            var groupedOptions = new GroupedOptions("BM2ShowPlayerNames", "", optionsPlayerNames);
            return new SettingViewmodel("PlayerNameSetting", _resourceloader.GetString("PlayerNamesControl_GroupBox_PlayerNames"), new[] { groupedOptions });
        }

        /// <summary>
        /// Reads the selected player-names option from the section's single group, or leaves the
        /// default when the section is missing.
        /// </summary>
        private void SetPlayerNameSetting(List<SettingViewmodel> settings, Bridgemate2Settings bridgemate2Settings)
        {
            var setting = settings.SingleOrDefault(s => s.Id == "PlayerNameSetting");
            if (setting == null)
            {
                return;
            }

            bridgemate2Settings.BM2ShowPlayerNames = (Bm2ShowPlayerNamesOption)setting.OptionGroups.Single().SelectedOption.SettingValue;
        }
        #endregion
        #region Ranking and summary
        /// <summary>
        /// Builds the ranking and scorecard section. The ranking choice mirrors BM2Ranking. The
        /// scorecard choice merges two stored values, the BM2GameSummary flag and BM2SummaryPoints,
        /// into one three-way option.
        /// </summary>
        private SettingViewmodel GetRankingAndSummarySettings()
        {
            var optionsRanking = new List<SettingOption>
            {
                new SettingOption(Bm2ShowRankingOption.NoRanking,typeof(Bm2ShowRankingOption), EnumDescription.ShowRankingOptionDescriptor.Instance().GetDescription(Bm2ShowRankingOption.NoRanking), groupId: "BM2Ranking"),
                new SettingOption(Bm2ShowRankingOption.Ranking,typeof(Bm2ShowRankingOption), EnumDescription.ShowRankingOptionDescriptor.Instance().GetDescription(Bm2ShowRankingOption.Ranking), groupId: "BM2Ranking"),
                new SettingOption(Bm2ShowRankingOption.RankingSimple,typeof(Bm2ShowRankingOption), EnumDescription.ShowRankingOptionDescriptor.Instance().GetDescription(Bm2ShowRankingOption.RankingSimple), groupId: "BM2Ranking"),
            };
            // A stored ranking outside the three listed values leaves the group with no option
            // selected.
            var selectedRanking = optionsRanking.SingleOrDefault(o => o.SettingValue.Equals(_bm2Settings.BM2Ranking!.Value));
            if (selectedRanking != null)
            {
                selectedRanking.IsSelected = true;
            }
            var groupedRanking = new GroupedOptions("BM2Ranking", _resourceloader.GetString("RankingControl_Label_Ranking"), optionsRanking);


            var optionsGameSummary = new List<SettingOption>
            {
                new SettingOption(Bm2SummaryPointOption.NoSummary, typeof(Bm2SummaryPointOption), EnumDescription.SummaryPointOptionDescriptor.Instance().GetDescription(Bm2SummaryPointOption.NoSummary), groupId: "BM2GameSummary"),
                new SettingOption(Bm2SummaryPointOption.TableResult, typeof(Bm2SummaryPointOption), EnumDescription.SummaryPointOptionDescriptor.Instance().GetDescription(Bm2SummaryPointOption.TableResult), groupId: "BM2GameSummary"),
                new SettingOption(Bm2SummaryPointOption.NorthSouth, typeof(Bm2SummaryPointOption), EnumDescription.SummaryPointOptionDescriptor.Instance().GetDescription(Bm2SummaryPointOption.NorthSouth), groupId: "BM2GameSummary"),
            };
            // When BM2GameSummary is false or null, the first option, NoSummary, is selected
            // whatever BM2SummaryPoints holds. When it is true, the option equal to
            // BM2SummaryPoints is chosen, which may be none.
            var summarySetting = _bm2Settings.BM2GameSummary ?? false
                ? optionsGameSummary.SingleOrDefault(o => o.SettingValue.Equals(_bm2Settings.BM2SummaryPoints))
                : optionsGameSummary.First();
            if (summarySetting != null)
            {
                summarySetting.IsSelected = true;
            }
            var groupedGameSummary = new GroupedOptions("BM2GameSummary", _resourceloader.GetString("RankingControl_Label_Scorecard"), optionsGameSummary);

            return new SettingViewmodel("RankingAndSummarySetting", _resourceloader.GetString("RankingControl_GroupBox_Summary"), new[] { groupedRanking, groupedGameSummary });
        }

        /// <summary>
        /// Splits the chosen scorecard option back into the flag and the points value. For example,
        /// TableResult gives BM2GameSummary true and BM2SummaryPoints TableResult.
        /// </summary>
        private void SetRankingAndSummarySettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var setting = settings.SingleOrDefault(s => s.Id == "RankingAndSummarySetting");
            if (setting == null)
            {
                return;
            }

            var groupedRanking = setting.OptionGroups.Single(o => o.Id == "BM2Ranking");
            bm2Settings.BM2Ranking = (Bm2ShowRankingOption)groupedRanking.SelectedOption.SettingValue;
            var groupedGameSummary = setting.OptionGroups.Single(o => o.Id == "BM2GameSummary");
            var summaryPoints = (Bm2SummaryPointOption)groupedGameSummary.SelectedOption.SettingValue;
            bm2Settings.BM2GameSummary = summaryPoints != Bm2SummaryPointOption.NoSummary;
            // Choosing NoSummary stores BM2GameSummary false and BM2SummaryPoints NorthSouth. On
            // reload, the false flag still selects NoSummary, so the NorthSouth value is not
            // shown.
            bm2Settings.BM2SummaryPoints = summaryPoints == Bm2SummaryPointOption.NoSummary ? Bm2SummaryPointOption.NorthSouth : summaryPoints;
        }
        #endregion
        #region Handrecords
        /// <summary>
        /// Reads the "Handrecords" section, or keeps the defaults when it is missing. The entry
        /// timing is stored as chosen, and the BM2EnterHandRecord flag is derived from it.
        /// </summary>
        private void SetHandrecordSetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var setting = settings.SingleOrDefault(s => s.Id == "Handrecords");
            if (setting == null)
            {
                return;
            }

            var groupedViewHandrecords = setting.OptionGroups.Single(g => g.Id == "BM2ViewHandRecord");
            bool viewHandrecords = (bool)groupedViewHandrecords.Options.Single().SettingValue;
            bm2Settings.BM2ViewHandRecord = viewHandrecords;
            var groupedHandrecordEntry = setting.OptionGroups.Single(g => g.Id == "BM2EnterHandRecordWhen");
            var enterHandrecordsWhen = (Bm2EnterHandrecordWhenOption)groupedHandrecordEntry.SelectedOption.SettingValue;
            bm2Settings.BM2EnterHandRecordWhen = enterHandrecordsWhen;
            // Every timing other than DoNotEnter turns hand record entry on. For example,
            // EndOfBoard gives BM2EnterHandRecord true.
            bm2Settings.BM2EnterHandRecord = enterHandrecordsWhen != Bm2EnterHandrecordWhenOption.DoNotEnter;
        }

        /// <summary>
        /// Builds the hand record section: a view checkbox plus a three-way entry timing choice
        /// keyed by BM2EnterHandRecordWhen. The builder reads that value with .Value, so it must be
        /// non-null.
        /// </summary>
        private SettingViewmodel GetHandrecordSetting()
        {
            var setting = _bm2Settings.BM2EnterHandRecordWhen!.Value;

            var optionsViewHandrecords = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2ViewHandRecord, typeof(bool), _resourceloader.GetString("SettingsGroup_ViewHandrecords")),
            };
            var groupedViewHandrecords = new GroupedOptions("BM2ViewHandRecord", "", optionsViewHandrecords);

            var optionsHandrecordsEntry = new List<SettingOption>()
            {
                new SettingOption(Bm2EnterHandrecordWhenOption.DoNotEnter, typeof(Bm2EnterHandrecordWhenOption), _resourceloader.GetString("ViewHandrecords_NoEntryOfHandrecords")),
                new SettingOption(Bm2EnterHandrecordWhenOption.EndOfRound, typeof(Bm2EnterHandrecordWhenOption), _resourceloader.GetString("ViewHandrecords_EnterHandrecordAtEndOfRound")),
                new SettingOption(Bm2EnterHandrecordWhenOption.EndOfBoard, typeof(Bm2EnterHandrecordWhenOption), _resourceloader.GetString("ViewHandrecords_EnterHandrecordAtEndOfBoard")),
            };
            // The three option values are distinct, so at most one option is marked here.
            foreach (SettingOption o in optionsHandrecordsEntry.Where(o => o.SettingValue.Equals(setting)))
            {
                o.IsSelected = true;
            }

            // SelectedOption is null when the stored timing matches none of the three options. The
            // Set* method then fails when it dereferences SelectedOption.
            var groupedHandrecordEntry = new GroupedOptions("BM2EnterHandRecordWhen", _resourceloader.GetString("OptionGroup_EnterHandrecords"), optionsHandrecordsEntry)
            {
                SelectedOption = optionsHandrecordsEntry.SingleOrDefault(o => o.IsSelected),
            };

            return new SettingViewmodel("Handrecords", _resourceloader.GetString("Setting_Handrecords"), new[] { groupedViewHandrecords, groupedHandrecordEntry });
        }

        #endregion
        #region Tournament direcor specific settings

        /// <summary>
        /// Builds "TDSettings": a PIN code text option and two checkboxes for no-play confirmation
        /// and calling the tournament director.
        /// </summary>
        private SettingViewmodel GetTdSpecificSettings()
        {
            var optionPincode = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2PINcode, typeof(string), _resourceloader.GetString("TDControl_Label_PinCode"))
                {
                    // These flags configure the text input: up to 4 characters, digits only,
                    // padded with zeros.
                    MaxLength = 4,
                    DigitsOnly = true,
                    PadWithZeros = true
                }
            };
            var pincodeSetting = new GroupedOptions("BM2PINcode", "", optionPincode);

            var optionConfirmNotPlayed = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2ConfirmNP, typeof(bool), _resourceloader.GetString("TDControl_CheckBox_NoPlayRequiresTDconfirmation"))
            };
            var confirmNotPlaySetting = new GroupedOptions("BM2ConfirmNP", "", optionConfirmNotPlayed);

            var optionTdCall = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2TDCall, typeof(bool), _resourceloader.GetString("TDControl_CheckBox_AllowCallTDFromBridgemate"))
            };
            var tdCallSetting = new GroupedOptions("BM2TDCall", "", optionTdCall);

            return new SettingViewmodel("TDSettings", _resourceloader.GetString("TDControl_Header_OptionsForTournamentDirector"), new[] { pincodeSetting, confirmNotPlaySetting, tdCallSetting });
        }

        /// <summary>
        /// Reads the TD section, or leaves the defaults when it is absent. The PIN code string is
        /// passed through PincodeNormalization with length 4 before storing, matching the builder's
        /// MaxLength.
        /// </summary>
        private void SetTdSettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var tdSetting = settings.SingleOrDefault(s => s.Id == "TDSettings");
            if (tdSetting == null)
            {
                return;
            }

            var pincode = (string)tdSetting.OptionGroups.Single(ogr => ogr.Id == "BM2PINcode").Options.Single().SettingValue;
            var groupedConfirmNp = tdSetting.OptionGroups.Single(ogr => ogr.Id == "BM2ConfirmNP");
            var confirmNp = (bool)groupedConfirmNp.Options.Single().SettingValue;
            var groupedTdCall = tdSetting.OptionGroups.Single(ogr => ogr.Id == "BM2TDCall");
            var tdCall = (bool)groupedTdCall.Options.Single().SettingValue;

            bm2Settings.BM2PINcode = PincodeNormalization.NormalizePincode(pincode, 4);
            bm2Settings.BM2ConfirmNP = confirmNp;
            bm2Settings.BM2TDCall = tdCall;
        }

        #endregion
        #region Additional settings
        /// <summary>
        /// Builds "AdditionalSettings": remaining boards and next seatings checkboxes, a three-way
        /// score recap choice, and a score correction checkbox.
        /// </summary>
        private SettingViewmodel GetAdditionalSettings()
        {
            var optionRemainingBoards = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2RemainingBoards, typeof(bool), _resourceloader.GetString("AdditionInfoControl_CheckBox_RemainingNumberOfBoardsTobePlayed"))
            };
            var remainingBoardsSettings = new GroupedOptions("BM2RemainingBoards", "", optionRemainingBoards);

            var optionNextSeatings = new List<SettingOption>()
            {
                new SettingOption(_bm2Settings.BM2NextSeatings, typeof(bool), _resourceloader.GetString("AdditionInfoControl_CheckBox_NextSeatingsAtEndOfRound"))
            };
            var nextSeatingsSettings = new GroupedOptions("BM2NextSeatings", "", optionNextSeatings);

            var optionScoreRecap = new List<SettingOption>
            {
                new SettingOption(Bm2ScoreRecapOption.NoScoreRecap, typeof(Bm2ScoreRecapOption), _resourceloader.GetString("AdditionInfoControl_CheckBox_NoScoreRecap"), groupId: "scorerecap"),
                new SettingOption(Bm2ScoreRecapOption.ScoreRecap, typeof(Bm2ScoreRecapOption), _resourceloader.GetString("AdditionInfoControl_CheckBox_ScoreRecap"), groupId: "scorerecap"),
                new SettingOption(Bm2ScoreRecapOption.Automatic, typeof(Bm2ScoreRecapOption), _resourceloader.GetString("AdditionInfoControl_CheckBox_ShowAutomatically"), groupId: "scorerecap"),
            };
            // An unmatched ScoreRecapOption gives a null selection, which is then also assigned to
            // the group's SelectedOption.
            var selectedScoreRecap = optionScoreRecap.SingleOrDefault(s => s.SettingValue.Equals(_bm2Settings.ScoreRecapOption));
            if (selectedScoreRecap != null)
            {
                selectedScoreRecap.IsSelected = true;
            }
            var scoreRecapGroup = new GroupedOptions("BM2ScoreRecap", "", optionScoreRecap);
            scoreRecapGroup.SelectedOption = selectedScoreRecap;

            var scoreCorrectionOptions = new List<SettingOption>
            {
                new SettingOption(_bm2Settings.BM2ScoreCorrection, typeof(bool), _resourceloader.GetString("AdditionInfoControl_CheckBox_AllowEraseScores")),
            };
            var scoreCorrectionSetting = new GroupedOptions("BM2ScoreCorrection", "", scoreCorrectionOptions);

            return new SettingViewmodel("AdditionalSettings", _resourceloader.GetString("AdditionInfoControl_GroupBox_DisplayAdditionalInformation"), new[] { remainingBoardsSettings, nextSeatingsSettings, scoreRecapGroup, scoreCorrectionSetting });
        }

        /// <summary>
        /// Reads the additional info section, or keeps the defaults if it is absent. The score
        /// recap is taken from SelectedOption and throws if that is null.
        /// </summary>
        private void SetAdditionalSettings(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {

            var additionalSettings = settings.SingleOrDefault(s => s.Id == "AdditionalSettings");
            if (additionalSettings == null)
            {
                return;
            }

            var groupedRemainingBoards = additionalSettings.OptionGroups.Single(g => g.Id == "BM2RemainingBoards");
            bm2Settings.BM2RemainingBoards = (bool)groupedRemainingBoards.Options.Single().SettingValue;
            var groupedNextSeatings = additionalSettings.OptionGroups.Single(g => g.Id == "BM2NextSeatings");
            bm2Settings.BM2NextSeatings = (bool)groupedNextSeatings.Options.Single().SettingValue;
            var groupedScoreCorrection = additionalSettings.OptionGroups.Single(g => g.Id == "BM2ScoreCorrection");
            bm2Settings.BM2ScoreCorrection = (bool)groupedScoreCorrection.Options.Single().SettingValue;
            var groupedScoreRecap = additionalSettings.OptionGroups.Single(g => g.Id == "BM2ScoreRecap");
            var scoreRecapOption = groupedScoreRecap.SelectedOption;
            bm2Settings.ScoreRecapOption = (Bm2ScoreRecapOption)scoreRecapOption.SettingValue;

        }
        #endregion
        #region Auto board number settngs
        /// <summary>
        /// Combines the two stored booleans BM2AutoBoardNumber and BM2FirstBoardManually into one
        /// three-way choice. This builder is public and reads _bm2Settings directly, so calling it
        /// on its own reflects whichever profile the field holds.
        /// </summary>
        public SettingViewmodel GetAutoBoardNumberSettings()
        {
            var options = new List<SettingOption>();

            Bm2AutoBoardNumberOption selectedBm2AutoBoardNumberOption;
            // A false or null automatic flag means Manual, and the first-board flag is then
            // ignored. For example, automatic true with first-board true gives
            // AutomaticWithManualFirstBoard.
            if (_bm2Settings.BM2AutoBoardNumber ?? false)
            {
                selectedBm2AutoBoardNumberOption = _bm2Settings.BM2FirstBoardManually ?? false
                    ? Bm2AutoBoardNumberOption.AutomaticWithManualFirstBoard
                    : Bm2AutoBoardNumberOption.Automatic;
            }
            else
            {
                selectedBm2AutoBoardNumberOption = Bm2AutoBoardNumberOption.Manual;
            }

            // Here selection is passed through the constructor's bool argument instead of setting
            // IsSelected afterwards, and exactly one of the three comparisons is true.
            options.Add(new SettingOption(Bm2AutoBoardNumberOption.Manual, typeof(Bm2AutoBoardNumberOption), _resourceloader.GetString("BoardsControl_CheckBox_NoAutomaticEntryOfBoardNumbers"), selectedBm2AutoBoardNumberOption == Bm2AutoBoardNumberOption.Manual, groupId: nameof(Bm2AutoBoardNumberOption)));
            options.Add(new SettingOption(Bm2AutoBoardNumberOption.Automatic, typeof(Bm2AutoBoardNumberOption), _resourceloader.GetString("BoardsControl_CheckBox_AutomaticEntryOfBoardNumbers"), selectedBm2AutoBoardNumberOption == Bm2AutoBoardNumberOption.Automatic, groupId: nameof(Bm2AutoBoardNumberOption)));
            options.Add(new SettingOption(Bm2AutoBoardNumberOption.AutomaticWithManualFirstBoard, typeof(Bm2AutoBoardNumberOption), _resourceloader.GetString("BoardsControl_CheckBox_EnterFirstBoardManually"), selectedBm2AutoBoardNumberOption == Bm2AutoBoardNumberOption.AutomaticWithManualFirstBoard, groupId: nameof(Bm2AutoBoardNumberOption)));

            var groupedSettings = new GroupedOptions(nameof(Bridgemate2Settings.BM2AutoBoardNumber), "", options);
            return new SettingViewmodel("AutoBoardNumberSetting", _resourceloader.GetString("BoardsControl_Groupbox_BoardNumbers"), new[] { groupedSettings });
        }

        /// <summary>
        /// Splits the chosen option back into the two flags: Manual gives false/false, Automatic
        /// gives true/false, and AutomaticWithManualFirstBoard gives true/true.
        /// </summary>
        private void SetAutoBoardNumberSetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var bm2AutoBoardNumberSetting = settings.Single(s => s.Id == "AutoBoardNumberSetting");
            var setting = (Bm2AutoBoardNumberOption)bm2AutoBoardNumberSetting.OptionGroups.Single().SelectedOption.SettingValue;
            bm2Settings.BM2AutoBoardNumber = (setting == Bm2AutoBoardNumberOption.Automatic || setting == Bm2AutoBoardNumberOption.AutomaticWithManualFirstBoard);
            bm2Settings.BM2FirstBoardManually = (setting == Bm2AutoBoardNumberOption.AutomaticWithManualFirstBoard);
        }

        #endregion

        #region Reset key settings
        /// <summary>
        /// Builds the single-checkbox reset key section. It reads BM2ResetFunctionKey with .Value,
        /// so that value must be non-null.
        /// </summary>
        private SettingViewmodel GetResetKeySetting()
        {
            var options = new List<SettingOption>();

            options.Add(new SettingOption(_bm2Settings.BM2ResetFunctionKey!.Value, typeof(bool), _resourceloader.GetString("BoardsControl_CheckBox_EnableResetKey")));

            var groupedSettings = new GroupedOptions(nameof(Bridgemate2Settings.BM2ResetFunctionKey), "", options);
            return new SettingViewmodel("ResetKeySetting", _resourceloader.GetString("BoardsControl_Groupbox_ResetKey"), new[] { groupedSettings });
        }

        /// <summary>
        /// Reads the reset key checkbox back. Single throws if the section is missing or has other
        /// than one group and one option.
        /// </summary>
        private void SetResetKeySetting(List<SettingViewmodel> settings, Bridgemate2Settings bm2Settings)
        {
            var bm2ResetKeySetting = settings.Single(s => s.Id == "ResetKeySetting");
            var setting = (bool)bm2ResetKeySetting.OptionGroups.Single().Options.Single().SettingValue;
            bm2Settings.BM2ResetFunctionKey = setting;
        }
        #endregion
    }
}
