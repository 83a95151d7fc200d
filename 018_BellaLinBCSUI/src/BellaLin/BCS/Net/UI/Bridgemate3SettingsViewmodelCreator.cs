/*
 * Converts Bridgemate 3 settings profiles into tabbed option viewmodels for a settings editor, and
 * converts edited viewmodels back into settings objects. GetBridgemate3SettingsViewmodels stores
 * each profile's settings in the shared _bm3Settings field and then calls eight Get* builders;
 * each builder reads that field and marks the option matching the stored value as selected.
 * CreateBridgemate3Settings goes the other way: matching Set* methods find tabs and groups by
 * string id and write the selected values onto a fresh EmptyBridgemate3Settings. Every tab and
 * group id used by a builder must match the id its setter looks up. Clone chains both directions
 * to copy a profile under a new name. Dim, screen-off and sleep values are multiplied by five for
 * display and divided by five when read back.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.UI.EnumDescription;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using SettingOption = BellaLin.Framework.WinUI.Viewmodels.SettingOption;
using SettingViewmodel = BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.UI
{
    /// <summary>
    /// The Get* builders read the profile from the _bm3Settings field rather than from a parameter.
    /// Interleaved calls on one instance would therefore mix settings from different profiles.
    /// </summary>
    internal class Bridgemate3SettingsViewmodelCreator
    {
        /// <summary>
        /// Every caption and label in the viewmodels comes from this loader, keyed by resource
        /// name.
        /// </summary>
        private readonly SafeResourceLoader         _resourceloader;
        /// <summary>
        /// Holds the profile currently being turned into viewmodels, and every Get* builder reads
        /// from it. It starts as a DefaultBridgemate3Options and is replaced for each profile
        /// processed, including the one built inside Clone.
        /// </summary>
        private IBridgemate3Settings                _bm3Settings = new DefaultBridgemate3Options();

        public Bridgemate3SettingsViewmodelCreator( SafeResourceLoader resourceLoader )
        {
            // The loader is checked here because every builder calls it without a null check.
            _resourceloader = resourceLoader ?? throw new ArgumentNullException( nameof( resourceLoader ));
        }

        #region Public Methods

        /// <summary>
        /// Returns one SettingsProfileViewmodel per input tuple, in input order, and each holds the
        /// same eight tabs.
        /// </summary>
        public List<SettingsProfileViewmodel> GetBridgemate3SettingsViewmodels( IEnumerable<(string Name, bool Default, IBridgemate3Settings Settings)> settings )
        {
            var viewmodels = new List<SettingsProfileViewmodel>();

            // Returns an empty list for null input instead of throwing. An empty sequence also
            // returns an empty list, because the loop body never runs.
            if( settings == null)
            {
                return viewmodels;
            }

            foreach( var setting in settings)
            {
                // A new tab list is created for each profile, so profiles never share
                // SettingViewmodel instances.
                var viewModel = new List<SettingViewmodel>();
                
                // This assignment must come before the builder calls below, because they all read
                // _bm3Settings. Completed ensures the field is never null, even when the tuple
                // carries null settings.
                _bm3Settings = Completed( setting.Settings );

                // This sets the order in which tabs appear in the profile. The setters find tabs
                // by Id, so reordering these calls does not affect reading values back. Each Id
                // must still occur only once, because the setters use Single or SingleOrDefault.
                viewModel.Add( GetDisplaySettings());
                viewModel.Add( GetAudioSettings());
                viewModel.Add( GetDataEntrySetting());
                viewModel.Add( GetSummarySettings());
                viewModel.Add( GetHandrecordSettings());
                viewModel.Add( GetPlayerSettings());
                viewModel.Add( GetTdSpecificSettings());
                viewModel.Add( GetRegionalSettings());

                // Name and Default pass through unchanged; Default comes back as IsDefault in
                // CreateBridgemate3Settings.
                var profile = new SettingsProfileViewmodel( setting.Name, viewModel, setting.Default, true );
                viewmodels.Add( profile );
            }
            // After the loop, _bm3Settings still refers to the last profile's settings.
            return viewmodels;
        }

        /// <summary>
        /// Normalises the input to a CompositeBridgemate3Options: an instance that already has that
        /// type is returned as is, and anything else is wrapped.
        /// </summary>
        private static IBridgemate3Settings Completed( IBridgemate3Settings settings )
        {
            // The as-cast gives null for non-composite input; that case is then replaced inside
            // the if block.
            var composite = settings as CompositeBridgemate3Options;
            if( settings is not CompositeBridgemate3Options)
            {
                // A null argument is replaced by a new EmptyBridgemate3Settings before wrapping,
                // so the composite always wraps a non-null object. The second constructor argument
                // is passed as null.
                composite = new CompositeBridgemate3Options( settings ?? new EmptyBridgemate3Settings(), null );
            }
            return composite;
        }

        /// <summary>
        /// The inverse of GetBridgemate3SettingsViewmodels: it returns tuples in the same shape
        /// that method accepts, so its output can be fed straight back. profiles must not be null,
        /// because the foreach dereferences it.
        /// </summary>
        public List<(string Name, bool Default, IBridgemate3Settings Settings)> CreateBridgemate3Settings( IEnumerable<SettingsProfileViewmodel> profiles )
        {
            var profileSettings = new List<(string Name, bool Default, IBridgemate3Settings Settings)>();
            foreach( var profile in profiles)
            {
                var viewModel         = profile.Settings;
                // Each profile gets its own empty settings object, so the setters below start from
                // blank values. Any property a setter skips keeps whatever
                // EmptyBridgemate3Settings starts with.
                var bm3Settings = new EmptyBridgemate3Settings();

                
                // The display and audio setters use Single and throw InvalidOperationException if
                // their tab is missing. The other six return quietly and leave their properties
                // untouched.
                SetDisplaySettings( viewModel,bm3Settings);
                SetAudioSettings( viewModel, bm3Settings );
                SetDataEntrySetting( viewModel, bm3Settings );
                SetSummarySettings( viewModel, bm3Settings );
                SetHandrecordSettings( viewModel, bm3Settings );
                SetPlayerSettings( viewModel, bm3Settings );
                SetTdSettings( viewModel, bm3Settings );
                SetRegionSettings( viewModel, bm3Settings );

                // The result tuple is in the same (Name, Default, Settings) order the input to
                // GetBridgemate3SettingsViewmodels expects.
                profileSettings.Add( (profile.Name, profile.IsDefault, bm3Settings) );
            }

            return profileSettings;
        }

        /// <summary>
        /// Copies a profile by sending it through both conversions. The copy is built from newly
        /// created options rather than sharing the original's viewmodel objects.
        /// </summary>
        public SettingsProfileViewmodel Clone( SettingsProfileViewmodel profileViewmodel, string newName, bool isDefault )
        {
            if( profileViewmodel == null)
            {
                throw new ArgumentNullException( nameof( profileViewmodel) );
            }

            // Uses string ==, an ordinal, case-sensitive comparison. For example, "Club" and
            // "club" count as different names and are accepted.
            if( newName == profileViewmodel.Name )
            {
                throw new ArgumentException( 
                    $"The intended name of the copied profile ({newName}) " +
                    $"must be different of the original profile ({profileViewmodel.Name})" );
            }

            // One profile goes in and CreateBridgemate3Settings returns one tuple per profile, so
            // Single sees exactly one element. This step reads the user's current selections,
            // including unsaved edits in the viewmodel.
            var newTuple = CreateBridgemate3Settings( [profileViewmodel] ).Single();
            // As a side effect, this rebuild leaves _bm3Settings set to the copied settings.
            return GetBridgemate3SettingsViewmodels( [(newName, isDefault, newTuple.Settings)] ).Single();
        }
        #endregion

        #region accumulation of viewmodels

            /// <summary>
            /// Builds the Region tab from one radio list of five languages, none of them selected
            /// at first.
            /// </summary>
            private SettingViewmodel GetRegionalSettings()
        {
                        var options = BM3LanguageOptionDescriptor.Instance;
            var settings = new List<SettingOption>
            {
                new( Bm3LanguageOption.English, typeof(Bm3LanguageOption), options.GetDescription( Bm3LanguageOption.English ), false, "Language" ),
                new( Bm3LanguageOption.Dutch, typeof(Bm3LanguageOption),   options.GetDescription( Bm3LanguageOption.Dutch), false, "Language" ),
                new( Bm3LanguageOption.French, typeof(Bm3LanguageOption),  options.GetDescription( Bm3LanguageOption.French), false, "Language" ),
                new( Bm3LanguageOption.Spanish, typeof(Bm3LanguageOption), options.GetDescription( Bm3LanguageOption.Spanish ), false, "Language" ),
                new( Bm3LanguageOption.NorwegianBokmål, typeof(Bm3LanguageOption), options.GetDescription( Bm3LanguageOption.NorwegianBokmål ), false, "Language" ),
             };

            // object.Equals compares the boxed enum in each option with the stored language. If no
            // option matches, nothing is selected, and the setter later reads a null selection.
            var currentSetting = settings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.Language.Value ) );

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            // The Region tab holds a single group, which SetRegionSettings relies on.
            var group = new GroupedOptions( "ViewResults",
                _resourceloader.GetString( "BM3Settings_Language_Caption" ), settings );

            // The id "Region" is the key SetRegionSettings uses to find this tab.
            var viewModel = new SettingViewmodel( "Region",
                _resourceloader.GetString( "Bridgemate3Settings_Header_Region" ),
                [group] );

            return viewModel;
        }

        /// <summary>
        /// Writes the selected language back onto settings. If the Region tab is absent, the method
        /// returns without changing anything.
        /// </summary>
        private void SetRegionSettings( List<SettingViewmodel> viewmodels, IBridgemate3Settings settings )
        {
            var group = viewmodels.SingleOrDefault( v => v.Id == "Region" );
            if( group == null)
            {
                return;
            }

            // The group is taken without an id filter, so the Region tab must contain exactly one
            // option group, or Single throws.
            var summaryTabOptions = group.OptionGroups.Single();

            // Unboxing to a nullable enum turns a missing selection into a null Language instead
            // of an exception.
            settings.Language = (Bm3LanguageOption?)summaryTabOptions.SelectedOption?.SettingValue;

        }
        /// <summary>
        /// Builds the Summary tab with seven groups: four radio lists (view results, ranking, score
        /// column, score recap) and three single-checkbox groups (percentages, session summary,
        /// next-round seating).
        /// </summary>
        private SettingViewmodel GetSummarySettings()
        {

            var viewResultOptions = BM3ResultOnBoardDescriptor.Instance();
            var viewResultSettings = new List<SettingOption>
            {
                new( Bm3ViewResultsOption.Hide, typeof(Bm3ViewResultsOption), viewResultOptions.GetDescription( Bm3ViewResultsOption.Hide ), false, "ViewResults" ),
                new( Bm3ViewResultsOption.NoComplementaryScores, typeof(Bm3ViewResultsOption), viewResultOptions.GetDescription( Bm3ViewResultsOption.NoComplementaryScores ), false, "ViewResults" ),
                new( Bm3ViewResultsOption.ComplementaryScores, typeof(Bm3ViewResultsOption), viewResultOptions.GetDescription( Bm3ViewResultsOption.ComplementaryScores ), false, "ViewResults" ),
                new( Bm3ViewResultsOption.ShowResultToPlayer, typeof(Bm3ViewResultsOption), viewResultOptions.GetDescription( Bm3ViewResultsOption.ShowResultToPlayer ), false, "ViewResults" )
            };

            // The stored value is matched against each option's value with object.Equals; without
            // a match, no view-results option is selected.
            var currentSetting = viewResultSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.ViewResults.Value ) );

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var viewResults = new GroupedOptions( "ViewResults",
                _resourceloader.GetString( "BM3Settings_ViewResults_Caption" ), viewResultSettings );


            var rankingOptions = Bm3RankingDisplayDescriptor.Instance();
            var rankingSettings = new List<SettingOption>
            {
                new( Bm3RankingDisplayOption.Hide, typeof(Bm3RankingDisplayOption), rankingOptions.GetDescription( Bm3RankingDisplayOption.Hide ), false, "RankingDisplay" ),
                new( Bm3RankingDisplayOption.SectionRanking, typeof(Bm3RankingDisplayOption), rankingOptions.GetDescription( Bm3RankingDisplayOption.SectionRanking ), false, "RankingDisplay" ),
                new( Bm3RankingDisplayOption.Overall, typeof(Bm3RankingDisplayOption), rankingOptions.GetDescription( Bm3RankingDisplayOption.Overall ), false, "RankingDisplay" ),
                new( Bm3RankingDisplayOption.MitchellType, typeof(Bm3RankingDisplayOption), rankingOptions.GetDescription( Bm3RankingDisplayOption.MitchellType ), false, "RankingDisplay" )
            };

            var currentRankingDisplay = rankingSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.RankingDisplay.Value ) );

            if( currentRankingDisplay != null)
            {
                currentRankingDisplay.IsSelected = true;
            }

            var rankingDisplay = new GroupedOptions( "RankingDisplay",
                _resourceloader.GetString( "BM3Settings_Rankings_Caption" ), rankingSettings );


            // Creates a checkbox whose value is a bool. It is checked only when the stored value
            // equals ShowPercentages, so any other stored value, including null, shows as
            // unchecked.
            var viewPercentagesSettings = new List<SettingOption>
            {
                new( _bm3Settings.ViewPercentages == Bm3ViewPercentagesOption.ShowPercentages, typeof(bool), _resourceloader.GetString( "Bm3Settings_Entry_ViewPercentages" ) )
            };

            // The empty group caption leaves the label to the checkbox option itself; the same
            // pattern is used for every bool group in this class.
            var viewPercentages = new GroupedOptions( "ViewPercentages", "", viewPercentagesSettings );


            var viewSessionSettings = new List<SettingOption>
            {
                new( _bm3Settings.SessionSummary == Bm3SessionSummaryOption.Show, typeof(bool), _resourceloader.GetString( "Bm3Settings_Entry_ViewSessionSummary" ) )
            };

            var viewSessionSummary = new GroupedOptions( "SessionSummary", "", viewSessionSettings );


            var scoreColumnOptions = BM3ScoreColumnDescriptor.Instance();
            var scoreColumnSettings = new List<SettingOption>
            {
                new( Bm3ScoreColumnOption.NorthSouthColumn, typeof(Bm3ScoreColumnOption), scoreColumnOptions.GetDescription( Bm3ScoreColumnOption.NorthSouthColumn ), false, "ScoreColumn" ),
                new( Bm3ScoreColumnOption.EastWestColumn, typeof(Bm3ScoreColumnOption), scoreColumnOptions.GetDescription( Bm3ScoreColumnOption.EastWestColumn ), false, "ScoreColumn" )
            };

            var currentScoreColumn = scoreColumnSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.ScoreColumn.Value ) );

            if( currentScoreColumn != null)
            {
                currentScoreColumn.IsSelected = true;
            }

            // The score column offers two options, north-south and east-west, and at most one of
            // them is selected.
            var scoreColumn = new GroupedOptions( "ScoreColumn", _resourceloader.GetString( "Bm3Settings_Entry_ScoringColumn" ), scoreColumnSettings );


            var scoreRecapOptions = BM3ScoreRecapDescriptor.Instance();
            var scoreRecapSettings = new List<SettingOption>
            {
                new( Bm3ScoreRecapOption.Hide, typeof(Bm3ScoreRecapOption), scoreRecapOptions.GetDescription( Bm3ScoreRecapOption.Hide ), false, "ScoreRecap" ),
                new( Bm3ScoreRecapOption.ShowBIT, typeof(Bm3ScoreRecapOption), scoreRecapOptions.GetDescription( Bm3ScoreRecapOption.ShowBIT ), false, "ScoreRecap" ),
                new( Bm3ScoreRecapOption.ShowPlayerUI, typeof(Bm3ScoreRecapOption), scoreRecapOptions.GetDescription( Bm3ScoreRecapOption.ShowPlayerUI ), false, "ScoreRecap" )
            };

            var currentScoreRecap = scoreRecapSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.ScoreRecap.Value ) );

            if( currentScoreRecap != null)
            {
                currentScoreRecap.IsSelected = true;
            }

            var scoreRecap = new GroupedOptions( "ScoreRecap", _resourceloader.GetString( "BM3Settings_ScoreRecap_Caption" ), scoreRecapSettings );

            // Checked only when the stored NextRoundSeating is Show; SetSummarySettings maps the
            // bool back to Show or Hide.
            var nextRoundSeatingSettings = new List<SettingOption>
            {
                new( _bm3Settings.NextRoundSeating == Bm3NextRoundSeatingOption.Show, typeof(bool), _resourceloader.GetString( "Bm3Settings_Entry_ShowNextRoundSeatings" ) )
            };

            var nextRoundSeating = new GroupedOptions( "NextRoundSeating", "", nextRoundSeatingSettings );


            // The order of this array sets the display order of the groups. SetSummarySettings
            // finds each group by id, so reordering here does not change what it reads.
            var viewModel = new SettingViewmodel( "Summary",
                                _resourceloader.GetString( "BM3Settings_Summary_Header" ),
                                [ viewResults, rankingDisplay, viewPercentages, scoreColumn, scoreRecap, viewSessionSummary, nextRoundSeating ] );

            return viewModel;
        }

        /// <summary>
        /// Reads all seven Summary groups by id and writes them onto bm3Settings. If the Summary
        /// tab is missing, it returns without writing anything.
        /// </summary>
        private void SetSummarySettings( List<SettingViewmodel> viewmodels, IBridgemate3Settings bm3Settings )
        {
            var summaryTab = viewmodels.SingleOrDefault( v => v.Id == "Summary" );
            if( summaryTab == null)
            {
                return;
            }

            var viewResultsGroup  = summaryTab.OptionGroups.Single( g => g.Id == "ViewResults" );
            // The as-cast to a nullable enum yields null when no option is selected, so an empty
            // radio list becomes a null ViewResults.
            var selectedViewResult = viewResultsGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3ViewResultsOption?;
            bm3Settings.ViewResults = selectedViewResult;

            var rankingDisplayGroup  = summaryTab.OptionGroups.Single( g => g.Id == "RankingDisplay" );
            var selectedRankingDisplay = rankingDisplayGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3RankingDisplayOption?;
            bm3Settings.RankingDisplay = selectedRankingDisplay;

            var scoreRecapGroup  = summaryTab.OptionGroups.Single( g => g.Id == "ScoreRecap" );
            var selectedScoreRecap = scoreRecapGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3ScoreRecapOption?;
            bm3Settings.ScoreRecap = selectedScoreRecap;

            var viewSeatingGroup       = summaryTab.OptionGroups.Single( g => g.Id == "NextRoundSeating" );
            // The hard bool cast expects the checkbox value to be a bool, and Single expects the
            // group to hold exactly one option.
            var showNextRoundSettings = (bool)viewSeatingGroup.Options.Single().SettingValue;
            bm3Settings.NextRoundSeating = showNextRoundSettings ? Bm3NextRoundSeatingOption.Show : Bm3NextRoundSeatingOption.Hide;

            var viewPercentsGroup              = summaryTab.OptionGroups.Single( g => g.Id == "ViewPercentages" );
            // Percentages and session summary are read here but assigned at the end of the method.
            // Assignment order has no effect, since each targets a separate property.
            var showPercentages = (bool)viewPercentsGroup.Options.Single().SettingValue;

            var viewSessionSummaryGroup   = summaryTab.OptionGroups.Single( g => g.Id == "SessionSummary" );
            var viewSessionSummaryResults = (bool)viewSessionSummaryGroup.Options.Single().SettingValue;

            var scoreColumnGroup  = summaryTab.OptionGroups.Single( g => g.Id == "ScoreColumn" );
            var selectedScoreColumn = scoreColumnGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3ScoreColumnOption?;
            bm3Settings.ScoreColumn   = selectedScoreColumn;


            // The bool collapses to one of two values, so any third stored value would not survive
            // a round trip through the viewmodel. For example, a null ViewPercentages shows
            // unchecked and comes back as HidePercentages.
            bm3Settings.ViewPercentages = showPercentages ? Bm3ViewPercentagesOption.ShowPercentages : Bm3ViewPercentagesOption.HidePercentages;
            bm3Settings.SessionSummary = viewSessionSummaryResults ? Bm3SessionSummaryOption.Show : Bm3SessionSummaryOption.Hide;

        }

        /// <summary>
        /// Builds the Players tab: a registration radio list with two dependent checkboxes attached
        /// to it, a starting-positions checkbox, and a player-view radio list.
        /// </summary>
        private SettingViewmodel GetPlayerSettings()
        {

            var playerRegistrationOptions = BM3PlayerRegistrationDescriptor.Instance();
            var playerSettings = new List<SettingOption>
            {
                new( Bm3PlayerRegistrationOption.RegistrationDisabled, typeof(Bm3PlayerRegistrationOption), playerRegistrationOptions.GetDescription( Bm3PlayerRegistrationOption.RegistrationDisabled ), false, "PlayerRegistration" ),
                new( Bm3PlayerRegistrationOption.EnterBeforeXchg, typeof(Bm3PlayerRegistrationOption), playerRegistrationOptions.GetDescription( Bm3PlayerRegistrationOption.EnterBeforeXchg ), false, "PlayerRegistration" ),
                new( Bm3PlayerRegistrationOption.EnterAfterXchg, typeof(Bm3PlayerRegistrationOption), playerRegistrationOptions.GetDescription( Bm3PlayerRegistrationOption.EnterAfterXchg ), false, "PlayerRegistration" )
            };

            // Matches the stored registration mode against the three options; if none matches, no
            // option is selected.
            var currentPlayerRegistration = playerSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.PlayerRegistration.Value ) );

            if( currentPlayerRegistration != null)
            {
                currentPlayerRegistration.IsSelected = true;
            }

            var playerRegistrationGroup = new GroupedOptions( "PlayerRegistration", _resourceloader.GetString( "BM3Settings_PlayerRegistration_Caption" ), playerSettings );

            // Checked only when the stored value is RegistrationEnabled.
            var registrationDuringPlaySettings = new List<SettingOption>
            {
                new( _bm3Settings.PlayerRegistrationDuringPlay == Bm3PlayerRegistrationOptionDuringPlay.RegistrationEnabled, typeof(bool), _resourceloader.GetString( "Bm3Settings_Players_RegistrationDuringPlay" ) )
            };

            var registrationDuringPlay = new GroupedOptions( "PlayerRegistrationDuringPlay", "", registrationDuringPlaySettings );

            var registrationMandatorySettings = new List<SettingOption>
            {
                new( _bm3Settings.PlayerRegistrationMandatory == Bm3PlayerNumberMandatoryOption.RegistrationMandatory, typeof(bool), _resourceloader.GetString( "Bm3Settings_Players_RegistrationMandatory" ) )
            };

            var registrationMandatory = new GroupedOptions( "PlayerRegistrationMandatory", "", registrationMandatorySettings );

            // The two checkbox groups are attached to the registration group instead of being
            // placed in the tab's group list. The predicate returns true unless the selected
            // registration is RegistrationDisabled; with nothing selected, DefaultIfEmpty supplies
            // RegistrationDisabled, giving false. For example, EnterBeforeXchg selected gives
            // true. SetPlayerSettings reads the groups by position, so the during-play group must
            // stay first and the mandatory group last.
            playerRegistrationGroup.SetDependentOptions([registrationDuringPlay, registrationMandatory],
                            setting => ( Bm3PlayerRegistrationOption )playerRegistrationGroup.Options
                                .Where( o => o.IsSelected )
                                .Select( o => o.SettingValue )
                                .DefaultIfEmpty( Bm3PlayerRegistrationOption.RegistrationDisabled )
                                .Single() != Bm3PlayerRegistrationOption.RegistrationDisabled);

            var startingPositionSettings = new List<SettingOption>
            {
                new( _bm3Settings.StartingPositions == BM3StartingPositionsOption.AllowChangesStartingPositions, typeof(bool), _resourceloader.GetString( "Bm3Settings_Players_StartPositions" ) )
            };

            var startingPositions = new GroupedOptions( "StartingPositions", "", startingPositionSettings );

            var playerViewOptions = BM3PlayerViewOptionsDescriptor.Instance();
            var playerViewSettings = new List<SettingOption>
            {
                new( BM3PlayerViewOption.Hide, typeof(BM3PlayerViewOption), playerViewOptions.GetDescription( BM3PlayerViewOption.Hide ), false, "PlayerView" ),
                new( BM3PlayerViewOption.Show, typeof(BM3PlayerViewOption), playerViewOptions.GetDescription( BM3PlayerViewOption.Show ), false, "PlayerView" )
            };

            var currentPlayerView = playerViewSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.PlayerView.Value ) );

            if( currentPlayerView != null)
            {
                currentPlayerView.IsSelected = true;
            }

            var playerView = new GroupedOptions( "PlayerView", _resourceloader.GetString( "Bm3Settings_Players_PlayerView" ), playerViewSettings );


            // Only three groups are listed here; the two registration checkboxes are reached
            // through playerRegistrationGroup.DependentOptions.
            var viewModel = new SettingViewmodel( "Players",
                                _resourceloader.GetString( "BM3Settings_Players_Header" ),
                                [ playerRegistrationGroup, startingPositions, playerView ] );


            return viewModel;
        }

        /// <summary>
        /// Writes the Players tab back onto bm3Settings, returning without changes if the tab is
        /// absent.
        /// </summary>
        private void SetPlayerSettings( List<SettingViewmodel> viewmodels, IBridgemate3Settings bm3Settings )
        {
            var playerTab = viewmodels.SingleOrDefault( v => v.Id == "Players" );
            if (playerTab == null)
            {
                return;
            }

            var playerRegistrationGroup    = playerTab.OptionGroups.Single( o => o.Id == "PlayerRegistration" );
            // A missing selection yields a null PlayerRegistration through the null-conditional
            // and the nullable as-cast.
            var selectedPlayerRegistration = playerRegistrationGroup?.SelectedOption?.SettingValue as Bm3PlayerRegistrationOption?;
            bm3Settings.PlayerRegistration = selectedPlayerRegistration;

            // Relies on the order passed to SetDependentOptions: First is the during-play group
            // and Last is the mandatory group.
            var registrationDuringPlayGroup = playerRegistrationGroup.DependentOptions.First();
            var registrationDuringPlay = (bool)registrationDuringPlayGroup.Options.Single().SettingValue;
            bm3Settings.PlayerRegistrationDuringPlay = registrationDuringPlay ? Bm3PlayerRegistrationOptionDuringPlay.RegistrationEnabled : Bm3PlayerRegistrationOptionDuringPlay.RegistrationDisabled;

            var registrationMandatoryGroup = playerRegistrationGroup.DependentOptions.Last();
            var registrationMandatory      = (bool)registrationMandatoryGroup.Options.Single().SettingValue;
            // Both dependent checkboxes are written whatever registration mode is selected,
            // including RegistrationDisabled.
            bm3Settings.PlayerRegistrationMandatory = registrationMandatory ? Bm3PlayerNumberMandatoryOption.RegistrationMandatory : Bm3PlayerNumberMandatoryOption.RegistrationNotMandatory;

            var startingPositionsGroup     = playerTab.OptionGroups.Single( o => o.Id == "StartingPositions" );
            var startingPositions          = (bool)startingPositionsGroup.Options.Single().SettingValue;
            // The bool maps to AllowChangesStartingPositions when checked and to
            // DisableStartingPositions otherwise.
            bm3Settings.StartingPositions = startingPositions ? BM3StartingPositionsOption.AllowChangesStartingPositions : BM3StartingPositionsOption.DisableStartingPositions;

            var playerViewGroup        = playerTab.OptionGroups.Single( o => o.Id == "PlayerView" );
            var selectedShowPlayerView = playerViewGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as BM3PlayerViewOption?;
            bm3Settings.PlayerView     = selectedShowPlayerView;
        }

        /// <summary>
        /// Creates the viewmodel for the control elements associated with the Bridgemate3 Display
        /// tab page.
        /// </summary>
        private SettingViewmodel GetDisplaySettings()
        {
            // AddIntervals(…, 7, 1) gives eight options, 0 to 7. Brightness is stored unscaled, so
            // a stored 5 selects the option "5".
            var screenBrightnessOptions = new List<SettingOption>();
            AddIntervals( screenBrightnessOptions, 7, 1);
            var currentSetting = screenBrightnessOptions.SingleOrDefault( vt => vt.SettingValue is int s && s.Equals( _bm3Settings.ScreenBrightness.Value) );

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var screenBrightness = new GroupedOptions( "ScreenBrightness",
                _resourceloader.GetString( "Bridgemate3Settings_Display_Brightness" ),
                screenBrightnessOptions);


            var dimModeOptions = new List<SettingOption>();
            AddIntervals( dimModeOptions, 15, 5);
            // Dim mode is stored in units of five seconds and shown in seconds. For example, a
            // stored 3 matches the option 15, shown as "15" with the tail "s". The options run
            // from 0 to 75, so a stored value above 15 matches nothing and leaves the group
            // unselected.
            currentSetting = dimModeOptions.SingleOrDefault( vt => vt.SettingValue is int s && s.Equals( _bm3Settings.DimMode.Value * 5));

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var dimMode = new GroupedOptions( "DimMode", _resourceloader.GetString( "Bridgemate3Settings_Display_DimMode" ), dimModeOptions) { Tail = "s"};


            var screenOffModeOptions = new List<SettingOption>();
            AddIntervals( screenOffModeOptions, 15, 5);
            // Uses the same five-second scaling and 0 to 75 range as dim mode.
            currentSetting = screenOffModeOptions.SingleOrDefault( vt => vt.SettingValue is int s && s.Equals( _bm3Settings.ScreenOffMode.Value * 5 ));

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var screenOffMode = new GroupedOptions( "ScreenOffMode", _resourceloader.GetString( "Bridgemate3Settings_Display_ScreenOff" ), screenOffModeOptions) { Tail = "s"};


            var sleepModeOptions = new List<SettingOption>();
            // Sleep options go from 0 to 600 in steps of ten, which makes 61 options.
            AddIntervals( sleepModeOptions, 60, 10);
            // The stored value is multiplied by five, then the extension rounds it so it can match
            // the step-ten list. Math.Min caps it at 600, the largest option (60 × 10).
            var sleepModeValue = _bm3Settings.SleepMode.Value * 5;
            sleepModeValue = Math.Min( 600, sleepModeValue.RoundToMultipleOfTenFarthestFromZero() );
            currentSetting = sleepModeOptions.SingleOrDefault( vt => vt.SettingValue is int s && s.Equals( sleepModeValue ));

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var sleepMode = new GroupedOptions( "SleepMode", _resourceloader.GetString( "Bridgemate3Settings_Display_SleepMode" ), sleepModeOptions) { Tail = "s"};


            var viewModel = new SettingViewmodel( "Display",
                                 _resourceloader.GetString( "Bridgemate3Settings_Group_Display" ),
                                 [ screenBrightness, dimMode, screenOffMode, sleepMode ] );

            return viewModel;
        }

        /// <summary>
        /// Adds the options 0, interval, 2 * interval, ... up to and including numberOfElements * interval.
        /// </summary>
        private void AddIntervals( List<SettingOption> settings, int numberOfElements = 15, int interval = 5)
        {
            // The upper bound is inclusive, so numberOfElements + 1 options are added. For
            // example, (15, 5) gives 0, 5, …, 75, which is 16 options; (7, 1) gives 0 to 7, which
            // is 8 options.
            for( var i = 0; i <= numberOfElements * interval; i += interval)
            {
                // Each option's value is the boxed int and its text is the same number. Every
                // option starts unselected, and the caller marks the current one afterwards.
                settings.Add( new SettingOption( i, typeof(int), i.ToString(), isSelected: false) );
            }
        }

        /// <summary>
        /// Set the IBridgemate3Settings instance acoording to the values in the SettingsViewModel instance.
        /// </summary>
        private void SetDisplaySettings( List<SettingViewmodel> viewmodels, IBridgemate3Settings bm3Settings )
        {
            // Single throws if the Display tab is missing. Unlike most other setters, this one
            // does not skip an absent tab.
            var displayTab = viewmodels.Single( s => s.Id == "Display");

            var screenBrightnessGroup = displayTab.OptionGroups.Single( g => g.Id == "ScreenBrightness");
            // Unboxes the int and narrows it to byte; values 0 to 7 fit. SelectedOption must be
            // non-null here, because there is no null-conditional.
            bm3Settings.ScreenBrightness = (byte)(int)screenBrightnessGroup.SelectedOption.SettingValue;

            var dimModeGroup = displayTab.OptionGroups.Single( g => g.Id == "DimMode");
            // The options are multiples of five, so the division is exact. For example, 75 becomes
            // 15 and 15 becomes 3.
            bm3Settings.DimMode = (byte)((int)dimModeGroup.SelectedOption.SettingValue / 5);

            var screenOffModeGroup = displayTab.OptionGroups.Single( g => g.Id == "ScreenOffMode");
            bm3Settings.ScreenOffMode = (byte)((int)screenOffModeGroup.SelectedOption.SettingValue / 5);

            var sleepModeGroup = displayTab.OptionGroups.Single( g => g.Id == "SleepMode");
            // Sleep options are multiples of ten, so 600 becomes 120 and 10 becomes 2. Every
            // option divided by five fits in a byte.
            bm3Settings.SleepMode = (byte)((int)sleepModeGroup.SelectedOption.SettingValue / 5);
        }

        /// <summary>
        /// Creates the viewmodel for the control elements associated with the Bridgemate3 Audio
        /// tab page.
        /// </summary>
        private SettingViewmodel GetAudioSettings()
        {
            // The volume list is 0 to 7, the same as brightness, and is stored unscaled.
            var volumeOptions = new List<SettingOption>();
            AddIntervals( volumeOptions, 7, 1);

            // Single, rather than SingleOrDefault, requires the stored volume to be a value from 0
            // to 7. Otherwise this throws InvalidOperationException and no Audio tab is built.
            var currentVolume = volumeOptions.Single( vt => vt.SettingValue is int s && s.Equals( _bm3Settings.AudioVolume.Value ));

            // No null check is needed, because Single has either found exactly one option or
            // already thrown.
            currentVolume.IsSelected = true;

            var volume = new GroupedOptions( "AudioVolume",
                _resourceloader.GetString( "Bridgemate3Settings_Audio_Volume" ),
                volumeOptions);

            var viewModel = new SettingViewmodel( "Audio",
                                 _resourceloader.GetString( "Bridgemate3Settings_Group_Audio" ),
                                 [ volume] );

            return viewModel;
        }

        /// <summary>
        /// Set the IBridgemate3Settings instance acoording to the values in the SettingsViewModel instance.
        /// </summary>
        private void SetAudioSettings( List<SettingViewmodel> settings, IBridgemate3Settings bm3Settings )
        {
            // Throws through Single if the Audio tab is missing, like SetDisplaySettings.
            var audioTab = settings.Single( s => s.Id == "Audio");

            var volumeGroup = audioTab.OptionGroups.Single( g => g.Id == "AudioVolume");
            // SelectedOption must be set; the Audio builder always selects one option.
            bm3Settings.AudioVolume = (byte)(int)volumeGroup.SelectedOption.SettingValue;
        }

        /// <summary>
        /// Creates the viewmodel for the control elements associated with the Bridgemate3 Data Entry
        /// tab page.
        /// </summary>
        private SettingViewmodel GetDataEntrySetting()
        {
            // Offers three result entry methods in one radio list, with none selected unless the
            // stored value matches one.
            var resultOptions = BM3ResultEntryDescriptor.Instance();
            var resultSettings = new List<SettingOption>
            {
                new( BM3ResultEntryMethod.ManualEntry, typeof(BM3ResultEntryMethod), resultOptions.GetDescription( BM3ResultEntryMethod.ManualEntry ), false, "ResultMethod" ),
                new( BM3ResultEntryMethod.GenerateResults, typeof(BM3ResultEntryMethod), resultOptions.GetDescription( BM3ResultEntryMethod.GenerateResults ), false, "ResultMethod" ),
                new( BM3ResultEntryMethod.ManualEntryWithCalculation, typeof(BM3ResultEntryMethod), resultOptions.GetDescription( BM3ResultEntryMethod.ManualEntryWithCalculation ), false, "ResultMethod" )
            };

            var currentSetting = resultSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.ResultMethod.Value ) );

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var result = new GroupedOptions( "ResultMethod",
                                _resourceloader.GetString( "Bridgemate3Settings_Entry_Result" ), resultSettings );


            // A checkbox that is checked only when the stored value is Reentry.
            var resultReEntrySettings = new List<SettingOption>
            {
                new( _bm3Settings.ResultReentry == Bm3ResultReentryOption.Reentry, typeof(bool), _resourceloader.GetString( "Bm3Settings_Entry_AllowReentry" ) )
            };

            var resultReEntry = new GroupedOptions( "ResultReentry",
                                    _resourceloader.GetString( "Bridgemate3Settings_Entry_Reentry" ),
                                    resultReEntrySettings);


            var leadCardOptions = BM3leadCardEntryDescriptor.Instance();
            var leadCardSettings = new List<SettingOption>
            {
                new( Bm3LeadCardEntryOption.Optional, typeof(Bm3LeadCardEntryOption), leadCardOptions.GetDescription( Bm3LeadCardEntryOption.Optional ), false, "LeadcardEntry" ),
                new( Bm3LeadCardEntryOption.OnlyResult, typeof(Bm3LeadCardEntryOption), leadCardOptions.GetDescription( Bm3LeadCardEntryOption.OnlyResult ), false, "LeadcardEntry" ),
                new( Bm3LeadCardEntryOption.LeadResult, typeof(Bm3LeadCardEntryOption), leadCardOptions.GetDescription( Bm3LeadCardEntryOption.LeadResult ), false, "LeadcardEntry" ),
                new( Bm3LeadCardEntryOption.Mandatory, typeof(Bm3LeadCardEntryOption), leadCardOptions.GetDescription( Bm3LeadCardEntryOption.Mandatory ), false, "LeadcardEntry" )
            };
            // The lead-card options carry the key "LeadcardEntry", the same as their group
            // "LeadcardEntry"; the setter looks them up through the group id.
            currentSetting = leadCardSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.LeadcardEntry.Value ) );

            if( currentSetting != null)
            {
                currentSetting.IsSelected = true;
            }

            var leadcard = new GroupedOptions( "LeadcardEntry",
                                   _resourceloader.GetString( "Bridgemate3Settings_Entry_Leadcard" ),
                                   leadCardSettings);

            // The tab id "Entry" must match the lookup in SetDataEntrySetting.
            var viewModel = new SettingViewmodel( "Entry",
                                _resourceloader.GetString( "Bridgemate3Settings_Group_Entry" ),
                                 [ result, resultReEntry, leadcard]);

            return viewModel;
        }

        /// <summary>
        /// Set the IBridgemate3Settings instance acoording to the values in the SettingsViewModel instance.
        /// </summary>
        private void SetDataEntrySetting( List<SettingViewmodel> settings, IBridgemate3Settings bm3Settings )
        {
            // A missing Entry tab is skipped, so ResultMethod, ResultReentry and LeadcardEntry
            // keep their starting values.
            var entryTab = settings.SingleOrDefault( s => s.Id == "Entry");
            if( entryTab == null)
            {
                return;
            }

            var resultMethodGroup = entryTab.OptionGroups.Single( g => g.Id == "ResultMethod");
            // Unboxing the object to a nullable enum maps a missing selection to null.
            bm3Settings.ResultMethod = (BM3ResultEntryMethod?)resultMethodGroup.SelectedOption?.SettingValue;

            var resultReEntryOption = entryTab.OptionGroups.Single( g => g.Id == "ResultReentry");
            var allowReEntry = (bool)resultReEntryOption.Options.Single().SettingValue;
            // The bool collapses to Reentry or NoReentry only.
            bm3Settings.ResultReentry = allowReEntry ? Bm3ResultReentryOption.Reentry : Bm3ResultReentryOption.NoReentry;

            var leadcardEntryOption = entryTab.OptionGroups.Single( g => g.Id == "LeadcardEntry");
            // Like ResultMethod, a missing lead-card selection becomes null.
            bm3Settings.LeadcardEntry = (Bm3LeadCardEntryOption?)leadcardEntryOption.SelectedOption?.SettingValue;
        }

        /// <summary>
        /// Builds the TD tab from a PIN text field and two checkboxes, each in its own group
        /// without a caption.
        /// </summary>
        private SettingViewmodel GetTdSpecificSettings()
        {
            // The PIN is carried as a string option holding the stored TdPinCode unchanged.
            var pin = new List<SettingOption>
            {
                new( _bm3Settings.TdPinCode, typeof(string), _resourceloader.GetString( "TDControl_Label_PinCode" ) )
                {
                    // The limit of four here matches the length passed to NormalizePincode in
                    // SetTdSettings.
                    MaxLength = 4,
                    DigitsOnly = true,
                    PadWithZeros = true
                }
            };
            var pinCode = new GroupedOptions( "TdPinCode","", pin );

            // Checked only when ConfirmNP equals ConfirmNPEnabled.
            var confirm    = new List<SettingOption> { new( _bm3Settings.ConfirmNP == BM3ConfirmNPOption.ConfirmNPEnabled, typeof(bool), _resourceloader.GetString( "TDControl_CheckBox_NoPlayRequiresTDconfirmation" ) ) };
            var confirmNoPlay = new GroupedOptions( "ConfirmNP","", confirm );

            // Checked only when TdCall equals AllowTdCall.
            var push = new List<SettingOption> { new( _bm3Settings.TdCall == BM3TdCallOption.AllowTdCall, typeof(bool), _resourceloader.GetString( "TDControl_CheckBox_AllowCallTDFromBridgemate" ) ) };
            var tdCall = new GroupedOptions( "TdCall","", push );

            var viewModel = new SettingViewmodel( "TD",
                                          _resourceloader.GetString( "TDControl_Header_OptionsForTournamentDirector" ),
                                          [ pinCode, confirmNoPlay, tdCall ]);


            return viewModel;
        }

        /// <summary>
        /// Set the IBridgemate3Settings instance acoording to the values in the SettingsViewModel instance.
        /// </summary>
        private void SetTdSettings( List<SettingViewmodel> settings, IBridgemate3Settings bm3Settings )
        {
            // Writes the TD tab back onto bm3Settings, returning early if the tab is absent.
            var tdTab      = settings.SingleOrDefault( s => s.Id == "TD");
            if( tdTab == null)
            {
                return;
            }

            // The edited PIN string is passed through PincodeNormalization with length 4 before it
            // is stored, so the stored value is whatever that helper returns, not the raw text.
            bm3Settings.TdPinCode = PincodeNormalization.NormalizePincode( (string)tdTab.OptionGroups.Single( gr => gr.Id == "TdPinCode").Options.Single().SettingValue, 4);

            var noPlayGroup = tdTab.OptionGroups.Single( gr => gr.Id == "ConfirmNP");
            var confirmNoPlay      = (bool)noPlayGroup.Options.Single().SettingValue;
            // The bool maps to ConfirmNPEnabled when checked and to ConfirmNPDisabled otherwise.
            bm3Settings.ConfirmNP = confirmNoPlay ? BM3ConfirmNPOption.ConfirmNPEnabled : BM3ConfirmNPOption.ConfirmNPDisabled;

            var tdGroup     = tdTab.OptionGroups.Single( gr => gr.Id == "TdCall");
            var tdCall      = (bool)tdGroup.Options.Single().SettingValue;
            // The bool maps to AllowTdCall when checked and to DisableTdCall otherwise.
            bm3Settings.TdCall = tdCall ? BM3TdCallOption.AllowTdCall : BM3TdCallOption.DisableTdCall;
        }

        /// <summary>
        /// Builds the Handrecords tab from two radio lists: two viewing options and three entry
        /// options.
        /// </summary>
        private SettingViewmodel GetHandrecordSettings()
        {
            var viewHandrecordOptions = BM3ViewHandrecordDescriptor.Instance();
            var viewHandrecordSettings = new List<SettingOption>
            {
                new( Bm3ViewHandrecordOption.AllowViewing, typeof(Bm3ViewHandrecordOption), viewHandrecordOptions.GetDescription( Bm3ViewHandrecordOption.AllowViewing ), false, "ViewHandrecord" ),
                new( Bm3ViewHandrecordOption.RequireTdConfirmation, typeof(Bm3ViewHandrecordOption), viewHandrecordOptions.GetDescription( Bm3ViewHandrecordOption.RequireTdConfirmation ), false, "ViewHandrecord" )
            };

            // object.Equals matches the stored viewing option; with no match, neither option is
            // selected.
            var currentViewHandrecord = viewHandrecordSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.ViewHandrecord.Value ) );

            if( currentViewHandrecord != null)
            {
                currentViewHandrecord.IsSelected = true;
            }

            var viewHandrecord = new GroupedOptions( "ViewHandrecord", _resourceloader.GetString( "BM3Settings_ViewHandrecord_Caption" ), viewHandrecordSettings );


            var enterHandrecordOptions = BM3EnterHandrecordDescriptor.Instance();
            var enterHandrecordSettings = new List<SettingOption>
            {
                new( Bm3EnterHandrecordOption.AllowEnter, typeof(Bm3EnterHandrecordOption), enterHandrecordOptions.GetDescription( Bm3EnterHandrecordOption.AllowEnter ), false, "EnterHandrecord" ),
                new( Bm3EnterHandrecordOption.WithOkButtonTap, typeof(Bm3EnterHandrecordOption), enterHandrecordOptions.GetDescription( Bm3EnterHandrecordOption.WithOkButtonTap ), false, "EnterHandrecord" ),
                new( Bm3EnterHandrecordOption.TDConfirmationRequested, typeof(Bm3EnterHandrecordOption), enterHandrecordOptions.GetDescription( Bm3EnterHandrecordOption.TDConfirmationRequested ), false, "EnterHandrecord" )
            };

            // The same matching is used for the three entry options.
            var currentEnterHandrecord = enterHandrecordSettings.SingleOrDefault( o => Equals( o.SettingValue, _bm3Settings.EnterHandrecord.Value ) );

            if( currentEnterHandrecord != null)
            {
                currentEnterHandrecord.IsSelected = true;
            }

            var enterHandrecord = new GroupedOptions( "EnterHandrecord", _resourceloader.GetString( "BM3Settings_EnterHandrecord_Caption" ), enterHandrecordSettings );

            // The id "Handrecords" is the key SetHandrecordSettings uses to find this tab.
            var viewModel = new SettingViewmodel( "Handrecords",
                                _resourceloader.GetString( "BM3Settings_Handrecords_Header" ),
                                [ viewHandrecord, enterHandrecord] );

            return viewModel;
        }

        /// <summary>
        /// Writes both handrecord selections back onto bm3Settings, or does nothing if the tab is
        /// missing.
        /// </summary>
        private void SetHandrecordSettings( List<SettingViewmodel> viewmodels, IBridgemate3Settings bm3Settings )
        {
            var handrecordTab = viewmodels.SingleOrDefault( v => v.Id == "Handrecords" );
            if (handrecordTab == null)
            {
                return;
            }

            var viewHandrecordGroup     = handrecordTab.OptionGroups.Single( g => g.Id == "ViewHandrecord" );
            // A missing selection becomes a null ViewHandrecord through the nullable as-cast.
            var selectedViewHandrecord  = viewHandrecordGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3ViewHandrecordOption?;
            bm3Settings.ViewHandrecord = selectedViewHandrecord;

            var enterHandrecordGroup     = handrecordTab.OptionGroups.Single( g => g.Id == "EnterHandrecord" );
            var selectedEnterHandrecord  = enterHandrecordGroup.Options.SingleOrDefault( o => o.IsSelected )?.SettingValue as Bm3EnterHandrecordOption?;
            // Likewise, an empty entry list leaves EnterHandrecord null.
            bm3Settings.EnterHandrecord = selectedEnterHandrecord;
        }
        #endregion
    }
}
