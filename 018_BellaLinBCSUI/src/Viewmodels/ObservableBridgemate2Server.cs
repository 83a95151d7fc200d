/*
 * Drives the Bridgemate 2 server screen on top of the shared ObservableServer: fixed capability
 * flags, a network reset, and management of settings profiles. Profiles come from two places:
 * application-based ones kept by RegistryBridgemate2SettingsManager, and one profile built from
 * the settings fetched from the server through the injected getSettings delegate. Save, import,
 * copy, export and push all turn profile viewmodels into (Name, IsDefault, Bm2Settings) tuples
 * through Bridgemate2SettingsViewmodelCreator before persisting or sending them. Outcomes reach
 * the UI only as result strings such as ExportResult, ImportResult, CopySettingsResult and
 * PushSettingsResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.Net.UI;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Settings;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels
{
    public class ObservableBridgemate2Server : ObservableServer
    {
        /// <summary>
        /// Fetches the server's current settings; RefreshServerOptionsAsync wraps the result as the
        /// server-side profile.
        /// </summary>
        private readonly Func<Task<Bridgemate2Settings>> _getSettings;
        /// <summary>
        /// Sends one settings object to the server and reports success; PushSettingsToServer only
        /// turns that result into text and never saves the settings.
        /// </summary>
        private readonly Func<Bridgemate2Settings, Task<bool>> _pushSettings;
        /// <summary>
        /// Backing field for ExportResult.
        /// </summary>
        private string _exportResult;

        public ObservableBridgemate2Server(Viewmodel parent, ServerInfo info,
            IServerCommunication communicator,
            ApplicationSettingsManager applicationSettingsManager,
            Func<ServerInfo.BridgemateServerType, Task> reinitialize,
            Func<Task> refreshAction, IErrorHandler errorHandler, Func<INotify> getNotifier,
            Func<Task<Bridgemate2Settings>> getSettings,
            Func<Bridgemate2Settings, Task<bool>> pushSettingsToServer,
            Bridgemate2UpdateViewmodel bridgemate2UpdateViewmodel) : base(parent, info, communicator,
            applicationSettingsManager, reinitialize, refreshAction, errorHandler, getNotifier)
        {
            // All three delegates and the update viewmodel are required, so a missing one fails
            // here rather than later during refresh or push.
            _getSettings = getSettings ?? throw new ArgumentNullException(nameof(getSettings));
            _pushSettings = pushSettingsToServer ?? throw new ArgumentNullException(nameof(pushSettingsToServer));
            Bridgemate2UpdateViewmodel = bridgemate2UpdateViewmodel ??
                                         throw new ArgumentNullException(nameof(bridgemate2UpdateViewmodel));
            // The update viewmodel is stored first and then gets this server as its parent.
            bridgemate2UpdateViewmodel.Parent = this;
        }

        public override async Task ResetNetwork()
        {
            // Any communicator other than Bridgemate2Communicator makes this a no-op, even though
            // CanResetNetwork still returns true.
            if (ServerCommunicator is Bridgemate2Communicator communicator)
            {
                await communicator.ResetNetwork();
            }
        }

        protected override bool CanResetNetwork()
        {
            return true;
        }

        public override bool ShowRegistrationControl
        {
            // The registration control is always hidden, and the setter discards whatever value is
            // assigned.
            get => false;
            set { }

        }
        public override bool SupportsSettingsImportExport
        {
            get { return true; }
        }

        /// <summary>
        /// Fixed capability flags for Bridgemate 2: downloads, table deletion, logoff, resets and
        /// firmware updates are on, while round closing, pair names, double dummy, MTP and
        /// endpoints are off.
        /// </summary>
        public override bool SupportsDownloadOfData => true;

        public override bool SupportsDeletionOfTables => true;

        public override bool SupportsLoggingOffOfTables => true;

        public override bool SupportsResets => true;

        public override bool SupportsClosingOfRounds => false;

        public override bool SupportsPairNames => false;

        public override bool SupportsDoubleDummy => false;


        public override bool SupportsDeviceFirmwareUpdate => true;

        public override bool SupportsMTP => false;

        public override bool SupportsEndpoints => false;

        public override ServerInfo.BridgemateServerType ServerType =>
            ServerInfo.BridgemateServerType.Bridgemate2;

        public override string TypeDescription => Bm2Description;

        public override bool IsEnabled
        {
            // Always reports enabled, and assignments are ignored.
            get => true;
            set { }
        }

        public override bool UseApplicationSettings
        {
            // Reads and writes the shared ApplicationSettings flag rather than a field on this
            // object.
            get => ApplicationSettings.UseApplicationSettingsForBridgemate2;
            set
            {
                // Assigning the current value returns early, so no notifications are raised and no
                // profile is reselected.
                if (value == ApplicationSettings.UseApplicationSettingsForBridgemate2)
                {
                    return;
                }

                ApplicationSettings.UseApplicationSettingsForBridgemate2 = value;
                OnPropertyChanged(nameof(UseApplicationSettings));
                // The visible profile list depends on this flag, so it is re-announced along with
                // the parent's CanSetAutoShutDown.
                OnPropertyChanged(nameof(NotDeletedSettingProfiles), true);
                Parent.RaisePropertyChanged(nameof(Viewmodel.CanSetAutoShutDown));
                // After the flag changes, the selected profile is recomputed against the newly
                // visible list.
                UpdateSelectedProfile();
            }
        }
        public override async Task RefreshServerOptionsAsync()
        {
            // The base refresh runs first. Edit states of the server-side profiles are then
            // captured before either profile list is rebuilt, so the helper below can restore
            // them.
            await base.RefreshServerOptionsAsync();


            var converter =
                new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance);

            var savedEditStates = CaptureEditedExternalProfiles();

            var manager = RegistryBridgemate2SettingsManager.Instance;
            // Registry profiles become the application-based profile set.
            var dbSettings =
                manager.GetSettings();
            var bridgemate2SettingsViewmodels =
                converter.GetBridgemate2SettingsViewmodels(dbSettings);
            InitializeApplicationBasedBridgemateSettingProfiles(bridgemate2SettingsViewmodels);
            // The factory reads the server settings and wraps them as a single default profile
            // named "Database"; the helper gets both this factory and the saved edit states.
            await RestoreOrRefreshExternalProfilesAsync(savedEditStates, async () =>
            {
                var fetchedSettings = await _getSettings();
                return converter.GetBridgemate2SettingsViewmodels(
                    [("Database", true, fetchedSettings)]);
            });

            // Bindings are updated only after both the registry and server profiles are in place.
            UpdateProfileBindings();
        }

       


        /// <summary>
        /// Converts each profile by its own name and saves it only when exactly one non-deleted
        /// profile has that name. A deleted profile converts to zero tuples and two profiles with
        /// the same name give two, so both cases are skipped. Registry cleanup and the base save
        /// run once for every profile saved, so two saved profiles mean two base calls.
        /// </summary>
        protected override async Task SaveBridgemateOptions()
        {
            foreach (var bm2Profile in SettingProfiles)
            {
                var profileName = bm2Profile.Name;
                var bm2SettingTuples = ConvertBridgemate2Settings(profileName);
                if (bm2SettingTuples.Count==1)
                {
                    SaveSettings(bm2SettingTuples);
                    RemoveDeletedProfiles();
                    await base.SaveBridgemateOptions();
                }
            }
        }

      
        protected override async Task ExportProfile()
        {
            try
            {
                
                // Without a selection there is nothing to export, and ExportResult is left as it
                // was.
                if (SelectedProfile is null)
                {
                    return;
                }

                var bm2SettingTuple = ConvertBridgemate2Settings(SelectedProfile.Name);
                // Export goes ahead only when exactly one non-deleted profile matches the selected
                // name; otherwise nothing is written and no message is set.
                if (bm2SettingTuple.Count == 1)
                {
                    var outputStrings =
                        Bridgemate2SettingsConfigFileHandler.CreateConfigFile(bm2SettingTuple.Single().Bm2Settings);

                    var file = await Parent.PickSaveFile(new PickSaveOptions
                    {
                        Title = string.Format(SafeResourceLoader.Instance.GetString("Bm2Settings_Picker_Export"),
                            SelectedProfile.Name),
                        SettingsIdentifier = "BCS.Bm2SettingsExport",
                        SuggestedFileName = SelectedProfile.Name,
                        FileTypeChoices = new Dictionary<string, IList<string>>
                        {
                            [SafeResourceLoader.Instance.GetString("Bm2Settings_Picker_FileType")] = new[] { ".cfg" }
                        }
                    });
                    // A cancelled picker, which gives an empty path, or a folder that no longer
                    // exists ends the export silently.
                    if (file.IsNullOrWhiteSpace() || !Directory.Exists(Path.GetDirectoryName(file)))
                    {
                        return;
                    }

                    await File.WriteAllLinesAsync(file, outputStrings.ToArray());
                    ExportResult = $"Settings '{SelectedProfile.Name}' exported to '{file}'";
                }

            }
            catch (Exception ex)
            {
                CompositeErrorLogger?.Error(ex);
                ExportResult = "Error";
            }
            
        }

        public string ExportResult
        {
            get => _exportResult;
            // Raises the notification on every assignment, even when the value is the same.
            set
            {
                _exportResult = value;
                OnPropertyChanged(nameof(ExportResult));
            }
        }
        protected override async Task ImportProfile()
        {
        
            try
            {
                // Cleared first so an earlier message does not linger if the picker is cancelled.
                ImportResult = string.Empty;
                var file = await Parent.PickFile(new PickFileOptions{Title = SafeResourceLoader.Instance.GetString("Bm2Settings_Picker_Import"),
                    SettingsIdentifier = "BCS.Bm2SettingsImport",FileTypeFilter = new [] {".cfg"}});
                if (file.IsNullOrWhiteSpace())
                {
                    return;
                }

                var bm2Settings =
                    Bridgemate2SettingsConfigFileHandler.ParseToSettings(File.ReadAllLines(file));
                // The profile name is the file name without extension, made unique among existing
                // profiles, so "club.cfg" proposes "club" or a unique variant of it.
                var proposedName = GetUniqueProfileName(Path.GetFileNameWithoutExtension(file));
                var profile =
                    new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance)
                        .GetBridgemate2SettingsViewmodels([(proposedName, isDefault:false, bm2Settings)]).Single();

                // Events are wired before the profile is saved and added, as for other profiles.
                SetEventsForProfile(profile);

                var manager = RegistryBridgemate2SettingsManager.Instance;
                // The imported profile is written to the registry at once, which is why HasChanges
                // is cleared next.
                manager.SaveSettings(
                    new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance)
                        .CreateBridgemate2Settings(profile));
                profile.HasChanges = false; //imported profile is automatically saved 
                SettingProfiles.Add(profile);
                // The profile is application-based, so application settings are switched on to
                // make it part of the visible list.
                UseApplicationSettings = true;
                OnPropertyChanged(nameof(NotDeletedSettingProfiles));
                SelectedProfile = profile;
                // Yields once after the selection changes and before name editing is switched on
                // for the new profile.
                await Task.Delay(1);
                SelectedProfile.NameEditingInProgress = true;
                ImportResult = $"Imported settings from '{Path.GetFileName(file)}' as '{proposedName}'";
            }
            catch (Exception e)
            {
                CompositeErrorLogger?.Error(e);
                ImportProfileCommand.HasBeenCancelled = true;
                ImportResult = "Import failed due to invalid values.";
            }
        }

        /// <summary>
        /// Removes registry entries for profiles marked deleted, and also the previous names of
        /// renamed profiles, so a rename does not leave its old entry behind.
        /// </summary>
        protected override void RemoveDeletedProfiles()
        {
            var manager = RegistryBridgemate2SettingsManager.Instance;
            foreach (var profile in SettingProfiles.Where(profile=>profile.IsDeleted))
            {
                manager.DeleteProfile(profile.Name);
            }

            foreach (var previousNames in
                     SettingProfiles.Where(p=>p.HasBeenRenamed).Select(p=>p.PreviousName))
            {
                manager.DeleteProfile(previousNames);
            }
        }
        protected override async Task CopyProfile()
        {
            // Without a selection the copy does nothing and sets no result.
            if (SelectedProfile is null)
            {
                return;
            }
            var originalName = SelectedProfile.Name;
            var creator = new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance);
            // The copy name comes from the localized copy pattern filled with the original name
            // and then made unique; the copy is never the default.
            var copy = creator.Clone(SelectedProfile,
                GetUniqueProfileName(string.Format(SafeResourceLoader.Instance.GetString("Servers_Text_ProfileCopyName"),originalName)),
                isDefault:false);
           
            SetEventsForProfile(copy);
            var manager = RegistryBridgemate2SettingsManager.Instance;
            var tuple = new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance).CreateBridgemate2Settings(copy);
            // Like import, the copy is saved at once, added, selected and put into name editing.
            manager.SaveSettings(tuple);
            copy.HasChanges = false; //copy profile is automatically saved 
            SettingProfiles.Add(copy);
            UseApplicationSettings = true;
            OnPropertyChanged(nameof(NotDeletedSettingProfiles));
            SelectedProfile = copy;
            await Task.Delay(1);
            SelectedProfile.NameEditingInProgress = true;
            CopySettingsResult = "Profile " + originalName + " copied to " + copy.Name;
        }

        /// <summary>
        /// Keeps a single default: whenever a profile raises this event, every profile whose name
        /// differs from the sender's loses its default flag.
        /// </summary>
        protected override void OnDefaultProfileChanged(object? sender, EventArgs e)
        {
            if (sender is not SettingsProfileViewmodel senderSettingsProfileViewmodel)
            {
                return;
            }

            var senderName = senderSettingsProfileViewmodel.Name;
            var previousNewDefaults = SettingProfiles.Where(p=>!p.Equals(senderSettingsProfileViewmodel) && p.IsDefault)
                .Select(prof=> prof.Name).ToList();
            foreach (var profile in SettingProfiles)
            {
                if (profile.Name != senderName)
                {
                    profile.IsDefault = false;
                }
            }
        }

        private void SaveSettings(List<(string Name, bool IsDefault, Bridgemate2Settings Bm2Settings)> bm2SettingTuples)
        {
            var manager = RegistryBridgemate2SettingsManager.Instance;
            // Hands the tuples to the registry manager unchanged.
            manager.SaveSettings(bm2SettingTuples);
        }

        protected override async Task PushSettingsToServer()
        {
            // With no selection, the push is refused with a message and the delegate is not
            // called.
            if (SelectedProfile == null)
            {
                PushSettingsResult = "No profile selected.";
                return;
            }

            try
            {
                // The stopwatch covers both the conversion and the push, and the total is logged
                // in milliseconds.
                var sw = new Stopwatch();
                sw.Start();
                var bm2SettingTuple = ConvertBridgemate2Settings(SelectedProfile.Name);
                // More than one match only logs a warning; the push still goes ahead with the last
                // matching tuple.
                if (bm2SettingTuple.Count != 1)
                {
                    CompositeErrorLogger.Warn($"There are {bm2SettingTuple.Count} profiles named '{SelectedProfile.Name}'.");
                }

                var pushResult = await _pushSettings(bm2SettingTuple.LastOrDefault().Bm2Settings);
                sw.Stop();

                Parent.AddToLog($"Time to push settings to the Bridgemates for {ServerType}: {sw.ElapsedMilliseconds}",
                    ServerType.ToSource());
                string resultText = "";
                // Success reports that the settings were pushed, reminding the user they were not
                // saved; failure asks them to retry.
                if (pushResult)
                {
                    resultText = "Settings profile '" + SelectedProfile.Name + "' was pushed to the Bridgemate 2 server." + Environment.NewLine;
                    resultText += "Mind: the settings were not saved.";
                }
                else
                {
                    resultText = "Pushing profile " + SelectedProfile.Name + " to the Bridgemate 2 server failed." + Environment.NewLine;
                    resultText += "Please try again.";
                }
                PushSettingsResult = resultText;
            }
            catch (Exception e)
            {
                PushSettingsResult = $"Push settings of profile:'{SelectedProfile.Name}' failed with message '{e.Message}'";
            }
        }

        protected override string RenameProfile(string oldProfileName, string newProfileName)
        {
            try
            {
                var manager = RegistryBridgemate2SettingsManager.Instance;
                // When the manager returns false, the server is flagged as having unsaved changes.
                var unsavedProfileName = manager.RenameProfile(oldProfileName, newProfileName);
                if (!unsavedProfileName)
                {
                    HasChanges = true;
                }
                return $"Profile '{oldProfileName}' renamed to '{newProfileName}'.";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public override async Task ResetAndRebootAsync()
        {
            // For Bridgemate 2, reset-and-reboot is only a soft reset.
            await SoftResetAsync();
        }

        private List<(string Name, bool IsDefault, Bridgemate2Settings Bm2Settings)>
            ConvertBridgemate2Settings(string? profileName = null)
        {
            // Deleted profiles are always excluded. A null name returns every remaining profile,
            // and otherwise only exact, case-sensitive name matches: with "A", "A" and "B",
            // passing "A" yields two tuples.
            var converter =
                new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance);
            return converter.CreateBridgemate2Settings(
                    SettingProfiles.Where(profile=>!profile.IsDeleted).Where(profile=>profileName is null ||
                 profile.Name == profileName));
        }

        protected override async Task CheckForServerUpdate()
        {
            // Server update checks and updates complete immediately without doing anything for
            // this server type.
            await Task.CompletedTask;
        }

        protected override async Task UpdateServer()
        {
            await Task.CompletedTask;
        }

        protected override bool CanGetRegistrationData()
        {
            // Registration data is never offered for Bridgemate 2.
            return false;
        }
    }
}
