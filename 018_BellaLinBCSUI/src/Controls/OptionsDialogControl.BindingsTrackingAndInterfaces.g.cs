#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // assigned but not used variable
#pragma warning disable 414 // private property assigned but not used.
#pragma warning disable CS0169 // The field '%'is never used
#pragma warning disable CS0649 // Field '%' is never assigned to, and will always have its default value 'object'
#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously
#pragma warning disable CS8305 // Experimental SDK API usage (WinUI XAML Islands)
#pragma warning disable CS8795 // Experimental SDK API usage (InteractiveExperiences.ShouldUsePackageArchitecture)
#pragma warning disable CS8600 // Converting null literal or possible null value to non-nullable type
#pragma warning disable CS8618 // Non-nullable variable must contain a non-null value when exiting constructor. Consider declaring it as nullable.
namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// OptionsDialogControl.
    /// </summary>
    public sealed partial class OptionsDialogControl : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
#if false // the obj1 binding class: its tracking class lacks its core (constructor, TryGetBindingObject, the cache fields, the Viewmodel listeners), which only the XAML compiler writes and no file of the repo holds
        private partial class OptionsDialogControl_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IOptionsDialogControl_Bindings
        {
            private partial class OptionsDialogControl_obj1_BindingsTracking
            {
                public void PropertyChanged_Viewmodel_Bridgemate2Server(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.BCS.UI.Viewmodels.ObservableServer typedSender = sender as global::BellaLin.BCS.UI.Viewmodels.ObservableServer;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                            if (typedSender != null)
                            {
                                bindings.Update_Viewmodel_Bridgemate2Server_SelectedProfile(typedSender.SelectedProfile, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(typedSender.PushSettingsToServerCommand, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_UseApplicationSettings(typedSender.UseApplicationSettings, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_NotDeletedSettingProfiles(typedSender.NotDeletedSettingProfiles, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_CopyProfileCommand(typedSender.CopyProfileCommand, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand(typedSender.ImportProfileCommand, DATA_CHANGED);
                                bindings.Update_Viewmodel_Bridgemate2Server_ExportProfileCommand(typedSender.ExportProfileCommand, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propertyName)
                            {
                                case "SelectedProfile":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_SelectedProfile(typedSender.SelectedProfile, DATA_CHANGED);
                                    }
                                    break;
                                case "PushSettingsToServerCommand":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(typedSender.PushSettingsToServerCommand, DATA_CHANGED);
                                    }
                                    break;
                                case "UseApplicationSettings":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_UseApplicationSettings(typedSender.UseApplicationSettings, DATA_CHANGED);
                                    }
                                    break;
                                case "NotDeletedSettingProfiles":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_NotDeletedSettingProfiles(typedSender.NotDeletedSettingProfiles, DATA_CHANGED);
                                    }
                                    break;
                                case "CopyProfileCommand":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_CopyProfileCommand(typedSender.CopyProfileCommand, DATA_CHANGED);
                                    }
                                    break;
                                case "ImportProfileCommand":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand(typedSender.ImportProfileCommand, DATA_CHANGED);
                                    }
                                    break;
                                case "ExportProfileCommand":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_ExportProfileCommand(typedSender.ExportProfileCommand, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server(global::BellaLin.BCS.UI.Viewmodels.ObservableServer obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server)
                    {
                        if (cache_Viewmodel_Bridgemate2Server != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server;
                            cache_Viewmodel_Bridgemate2Server = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate2Server_SelectedProfile(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel typedSender = sender as global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                            if (typedSender != null)
                            {
                                bindings.Update_Viewmodel_Bridgemate2Server_SelectedProfile_Settings(typedSender.Settings, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propertyName)
                            {
                                case "Settings":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_SelectedProfile_Settings(typedSender.Settings, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server_SelectedProfile(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server_SelectedProfile)
                    {
                        if (cache_Viewmodel_Bridgemate2Server_SelectedProfile != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server_SelectedProfile).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server_SelectedProfile;
                            cache_Viewmodel_Bridgemate2Server_SelectedProfile = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server_SelectedProfile = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server_SelectedProfile;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                            if (typedSender != null)
                            {
                                bindings.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propertyName)
                            {
                                case "CurrentCommandDescription":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand)
                    {
                        if (cache_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand;
                            cache_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_BridgeTimerWrapperViewmodels(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> typedSender = sender as global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel>;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void CollectionChanged_Viewmodel_BridgeTimerWrapperViewmodels(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> sendCollection = sender as global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel>;
                    }
                }
                public void UpdateChildListeners_Viewmodel_BridgeTimerWrapperViewmodels(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> obj)
                {
                    if (obj != cache_Viewmodel_BridgeTimerWrapperViewmodels)
                    {
                        if (cache_Viewmodel_BridgeTimerWrapperViewmodels != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_BridgeTimerWrapperViewmodels).PropertyChanged -= this.PropertyChanged_Viewmodel_BridgeTimerWrapperViewmodels;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)cache_Viewmodel_BridgeTimerWrapperViewmodels).CollectionChanged -= this.CollectionChanged_Viewmodel_BridgeTimerWrapperViewmodels;
                            cache_Viewmodel_BridgeTimerWrapperViewmodels = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_BridgeTimerWrapperViewmodels = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_BridgeTimerWrapperViewmodels;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)obj).CollectionChanged += this.CollectionChanged_Viewmodel_BridgeTimerWrapperViewmodels;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_SelectedRoundTimer(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel typedSender = sender as global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_SelectedRoundTimer(global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel obj)
                {
                    if (obj != cache_Viewmodel_SelectedRoundTimer)
                    {
                        if (cache_Viewmodel_SelectedRoundTimer != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_SelectedRoundTimer).PropertyChanged -= this.PropertyChanged_Viewmodel_SelectedRoundTimer;
                            cache_Viewmodel_SelectedRoundTimer = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_SelectedRoundTimer = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_SelectedRoundTimer;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_AddBridgeTimerCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.UndoableCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.UndoableCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_AddBridgeTimerCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj)
                {
                    if (obj != cache_Viewmodel_AddBridgeTimerCommand)
                    {
                        if (cache_Viewmodel_AddBridgeTimerCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_AddBridgeTimerCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_AddBridgeTimerCommand;
                            cache_Viewmodel_AddBridgeTimerCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_AddBridgeTimerCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_AddBridgeTimerCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate3Server_CopyProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate3Server_CopyProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate3Server_CopyProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate3Server_CopyProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate3Server_CopyProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate3Server_CopyProfileCommand;
                            cache_Viewmodel_Bridgemate3Server_CopyProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate3Server_CopyProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate3Server_CopyProfileCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate3Server_ImportProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                            if (typedSender != null)
                            {
                                bindings.Update_Viewmodel_Bridgemate3Server_ImportProfileCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propertyName)
                            {
                                case "CurrentCommandDescription":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate3Server_ImportProfileCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate3Server_ImportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate3Server_ImportProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate3Server_ImportProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate3Server_ImportProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate3Server_ImportProfileCommand;
                            cache_Viewmodel_Bridgemate3Server_ImportProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate3Server_ImportProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate3Server_ImportProfileCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate3Server_ExportProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate3Server_ExportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate3Server_ExportProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate3Server_ExportProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate3Server_ExportProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate3Server_ExportProfileCommand;
                            cache_Viewmodel_Bridgemate3Server_ExportProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate3Server_ExportProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate3Server_ExportProfileCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate2Server_CopyProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server_CopyProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server_CopyProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate2Server_CopyProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server_CopyProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server_CopyProfileCommand;
                            cache_Viewmodel_Bridgemate2Server_CopyProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server_CopyProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server_CopyProfileCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate2Server_ImportProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                            if (typedSender != null)
                            {
                                bindings.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propertyName)
                            {
                                case "CurrentCommandDescription":
                                    if (typedSender != null)
                                    {
                                        bindings.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand_CurrentCommandDescription(typedSender.CurrentCommandDescription, DATA_CHANGED);
                                    }
                                    break;
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server_ImportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server_ImportProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate2Server_ImportProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server_ImportProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server_ImportProfileCommand;
                            cache_Viewmodel_Bridgemate2Server_ImportProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server_ImportProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server_ImportProfileCommand;
                        }
                    }
                }
                public void PropertyChanged_Viewmodel_Bridgemate2Server_ExportProfileCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                    if (bindings != null)
                    {
                        string propertyName = e.PropertyName;
                        global::BellaLin.Framework.WinUI.Commands.AsyncCommand typedSender = sender as global::BellaLin.Framework.WinUI.Commands.AsyncCommand;
                        if (global::System.String.IsNullOrEmpty(propertyName))
                        {
                        }
                        else
                        {
                            switch (propertyName)
                            {
                            }
                        }
                    }
                }
                public void UpdateChildListeners_Viewmodel_Bridgemate2Server_ExportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
                {
                    if (obj != cache_Viewmodel_Bridgemate2Server_ExportProfileCommand)
                    {
                        if (cache_Viewmodel_Bridgemate2Server_ExportProfileCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_Bridgemate2Server_ExportProfileCommand).PropertyChanged -= this.PropertyChanged_Viewmodel_Bridgemate2Server_ExportProfileCommand;
                            cache_Viewmodel_Bridgemate2Server_ExportProfileCommand = null;
                        }

                        if (obj != null)
                        {
                            cache_Viewmodel_Bridgemate2Server_ExportProfileCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_Viewmodel_Bridgemate2Server_ExportProfileCommand;
                        }
                    }
                }
                public void RegisterTwoWayListener_28(global::Microsoft.UI.Xaml.Controls.RadioButton sourceObject)
                {
                    ((global::Microsoft.UI.Xaml.DependencyObject)sourceObject).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, (global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop) => {
                        global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_28_IsChecked();
                        }
                    });
                }
                public void RegisterTwoWayListener_29(global::Microsoft.UI.Xaml.Controls.RadioButton sourceObject)
                {
                    ((global::Microsoft.UI.Xaml.DependencyObject)sourceObject).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, (global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop) => {
                        global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_29_IsChecked();
                        }
                    });
                }
                public void RegisterTwoWayListener_33(global::Microsoft.UI.Xaml.Controls.RadioButton sourceObject)
                {
                    ((global::Microsoft.UI.Xaml.DependencyObject)sourceObject).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, (global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop) => {
                        global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_33_IsChecked();
                        }
                    });
                }
                public void RegisterTwoWayListener_34(global::Microsoft.UI.Xaml.Controls.RadioButton sourceObject)
                {
                    ((global::Microsoft.UI.Xaml.DependencyObject)sourceObject).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, (global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop) => {
                        global::BellaLin.BCS.UI.Controls.OptionsDialogControl.OptionsDialogControl_obj1_Bindings bindings = this.TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_34_IsChecked();
                        }
                    });
                }
            }
        }
#endif
    }
}

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class OptionsDialogControl : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private interface IOptionsDialogControl_Bindings
        {
            void Initialize();
            void Update();
            void StopTracking();
            void DisconnectUnloadedObject(int connectionId);
        }

        private interface IOptionsDialogControl_BindingsScopeConnector
        {
            global::System.WeakReference Parent { get; set; }
            bool ContainsElement(int connectionId);
            void RegisterForElementConnection(int connectionId, global::Microsoft.UI.Xaml.Markup.IComponentConnector connector);
        }
    }
}
