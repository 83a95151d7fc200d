#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    partial class OptionsDialogControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {

        private partial class OptionsDialogControl_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IOptionsDialogControl_Bindings
        {
            /// <summary>
            /// Called once per connected element with its id. Each listed id casts the target to
            /// the element type and stores it in the matching objNN field. The Update_ methods
            /// later read these fields. Ids not named in the switch, such as 37 or 42, fall through
            /// to default and are ignored. Ids 28, 29, 33 and 34 also register a two-way listener
            /// for their radio button.
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                case 16:
                    // obj16, obj17, obj18, obj22, obj23 and obj24 are the six option controls that
                    // Update_Viewmodel hands the whole Viewmodel object to.
                    this.obj16 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.BridgemateAppOptionsControl>(target);
                    break;
                case 17:
                    this.obj17 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.GeneralOptionsControl>(target);
                    break;
                case 18:
                    this.obj18 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.DataConnectorOptionsControl>(target);
                    break;
                case 19:
                    // obj19, obj25 and obj30 are all StackedSettingsControl elements. Their
                    // Settings lists come from ScoreSettingsViewmodel, the Bridgemate3 selected
                    // profile and the Bridgemate2 selected profile.
                    this.obj19 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl>(target);
                    break;
                case 20:
                    this.obj20 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl>(target);
                    break;
                case 21:
                    this.obj21 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.PagersControl>(target);
                    break;
                case 22:
                    this.obj22 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl>(target);
                    break;
                case 23:
                    this.obj23 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.LiveResultsOptionsControl>(target);
                    break;
                case 24:
                    this.obj24 = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.ApplicationSettingsControl>(target);
                    break;
                case 25:
                    this.obj25 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl>(target);
                    break;
                case 26:
                    this.obj26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 27:
                    this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 28:
                    this.obj28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    // obj28 gets IsChecked from Bridgemate3Server.UseApplicationSettings. This
                    // hands the same element to bindingsTracking under listener 28, so the element
                    // is tracked as soon as it is connected.
                    this.bindingsTracking.RegisterTwoWayListener_28(this.obj28);
                    break;
                case 29:
                    this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    // obj29 is the paired radio button. It gets the NotConverter result of the
                    // same flag and its IsEnabled from HasEventBeenLoaded, and it is registered
                    // under listener 29.
                    this.bindingsTracking.RegisterTwoWayListener_29(this.obj29);
                    break;
                case 30:
                    this.obj30 = global::WinRT.CastExtensions.As<global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl>(target);
                    break;
                case 31:
                    this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 32:
                    this.obj32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 33:
                    this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    // obj33 and obj34 mirror obj28 and obj29 for Bridgemate2Server and use
                    // listeners 33 and 34.
                    this.bindingsTracking.RegisterTwoWayListener_33(this.obj33);
                    break;
                case 34:
                    this.obj34 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RadioButton>(target);
                    this.bindingsTracking.RegisterTwoWayListener_34(this.obj34);
                    break;
                case 35:
                    // obj35 and obj36 get their Visibility from HasBridgemate2Server and
                    // HasBridgemate3Server through BoolToVisConverter.
                    this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListViewItem>(target);
                    break;
                case 36:
                    this.obj36 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListViewItem>(target);
                    break;
                case 40:
                    // obj40 gets both ItemsSource and SelectedItem, from
                    // BridgeTimerWrapperViewmodels and SelectedRoundTimer.
                    this.obj40 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    break;
                case 41:
                    this.obj41 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 48:
                    // obj48 is the Bridgemate3 profile list. It gets ItemsSource from
                    // NotDeletedSettingProfiles and SelectedItem from SelectedProfile. obj66 plays
                    // the same part for Bridgemate2.
                    this.obj48 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    break;
                case 49:
                    this.obj49 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 50:
                    this.obj50 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 51:
                    // obj51 and obj69 are flyouts. Their OverlayInputPassThroughElement comes from
                    // the control's own Bm3ProfilesPanel and Bm2ProfilesPanel, not from the
                    // Viewmodel.
                    this.obj51 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                    break;
                case 52:
                    this.obj52 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 58:
                    this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                case 66:
                    this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    break;
                case 67:
                    this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 68:
                    this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                case 69:
                    this.obj69 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
                    break;
                case 70:
                    this.obj70 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 76:
                    this.obj76 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                // Any id not handled above leaves every field unchanged.
                default:
                    break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                // No id has its own connector, so the method returns null for every connectionId
                // and target.
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            /// <summary>
            /// Runs the full Update only while initialized is false. Activated and Loading both
            /// come through here, so repeated window or load events do not repeat the push until
            /// StopTracking clears the flag.
            /// </summary>
            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            public void Update()
            {
                // NOT_PHASED makes every phase test in the walk pass, so each element gets its
                // value. If dataRoot is still null, Update_ only refreshes root listeners with
                // null and sets nothing.
                this.Update_((global::BellaLin.BCS.UI.Controls.OptionsDialogControl) this.dataRoot, NOT_PHASED);
                // Set after the walk. It is set even when dataRoot was null, so a later Initialize
                // will not retry until StopTracking or another path resets it.
                this.initialized = true;
            }

            /// <summary>
            /// Drops every listener and clears initialized. The next Initialize then runs a full
            /// Update, which attaches listeners again through the UpdateChildListeners calls.
            /// </summary>
            public void StopTracking()
            {
                this.bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }

            public void DisconnectUnloadedObject(int connectionId)
            {
                // No element is marked as unloadable, so any id passed here is treated as a caller
                // error and throws ArgumentException.
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(object newDataRoot)
            {
                // Listeners are released before the root changes, so none stay attached to objects
                // reached through the old root.
                this.bindingsTracking.ReleaseAllListeners();
                // A null root returns false and keeps the previous dataRoot, but the listeners
                // released above are not restored until the next Update.
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::BellaLin.BCS.UI.Controls.OptionsDialogControl>(newDataRoot);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Window activation only triggers Initialize, so it pushes values the first time and
            /// does nothing after that while initialized stays true.
            /// </summary>
            public void Activated(object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                this.Initialize();
            }


            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                this.Initialize();
            }

            public void SetConverterLookupRoot(global::Microsoft.UI.Xaml.FrameworkElement rootElement)
            {
                // Held weakly so this helper does not keep the root element alive. LookupConverter
                // resolves it once and then drops it.
                this.converterLookupRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(rootElement);
            }

            /// <summary>
            /// Returns the converter for a resource key. The first call reads the Resources of the
            /// root element given to SetConverterLookupRoot and caches them in localResources.
            /// Every later call uses that cache.
            /// </summary>
            public global::Microsoft.UI.Xaml.Data.IValueConverter LookupConverter(string key)
            {
                if(this.localResources == null)
                {
                    this.converterLookupRoot.TryGetTarget(out global::Microsoft.UI.Xaml.FrameworkElement rootElement);
                    this.localResources = rootElement.Resources;
                    // The weak reference is cleared once the dictionary is cached, since the root
                    // is not consulted again.
                    this.converterLookupRoot = null;
                }
                // The root's own resources take priority. For example, "NotConverter" is read from
                // localResources when present there and from Application.Current.Resources
                // otherwise. The result is cast to IValueConverter.
                return this.localResources.ContainsKey(key)
                    ? (global::Microsoft.UI.Xaml.Data.IValueConverter)this.localResources[key]
                    : (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key];
            }

            /// <summary>
            /// Start of the walk. Listeners are refreshed for the root even when obj is null, and
            /// only then is obj checked before descending. The mask test passes when phase shares
            /// any bit with NOT_PHASED, DATA_CHANGED or 1 (bit 0). Update passes NOT_PHASED, so the
            /// test is nonzero and every child is visited.
            /// </summary>
            private void Update_(global::BellaLin.BCS.UI.Controls.OptionsDialogControl obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        // The Viewmodel subtree is pushed first, then the two panels. The panels
                        // are read from the control itself and feed only the flyouts obj51 and
                        // obj69.
                        this.Update_Viewmodel(obj.Viewmodel, phase);
                        this.Update_Bm3ProfilesPanel(obj.Bm3ProfilesPanel, phase);
                        this.Update_Bm2ProfilesPanel(obj.Bm2ProfilesPanel, phase);
                    }
                }
            }
            /// <summary>
            /// Descends into eleven Viewmodel properties only when obj is non-null. The six option
            /// controls are set outside that check, so a null Viewmodel clears their Viewmodel
            /// while the nested elements, such as obj19's Settings, keep whatever they last
            /// received.
            /// </summary>
            private void Update_Viewmodel(global::BellaLin.BCS.UI.Viewmodels.Viewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_ScoreSettingsViewmodel(obj.ScoreSettingsViewmodel, phase);
                        this.Update_Viewmodel_SuspicousContractSettingsViewmodel(obj.SuspicousContractSettingsViewmodel, phase);
                        this.Update_Viewmodel_PagersViewmodel(obj.PagersViewmodel, phase);
                        this.Update_Viewmodel_Bridgemate3Server(obj.Bridgemate3Server, phase);
                        this.Update_Viewmodel_HasEventBeenLoaded(obj.HasEventBeenLoaded, phase);
                        this.Update_Viewmodel_Bridgemate2Server(obj.Bridgemate2Server, phase);
                        this.Update_Viewmodel_HasBridgemate2Server(obj.HasBridgemate2Server, phase);
                        this.Update_Viewmodel_HasBridgemate3Server(obj.HasBridgemate3Server, phase);
                        // BridgeTimerWrapperViewmodels is set as obj40's ItemsSource before
                        // SelectedRoundTimer becomes its SelectedItem, so the list is in place
                        // when the selection is pushed.
                        this.Update_Viewmodel_BridgeTimerWrapperViewmodels(obj.BridgeTimerWrapperViewmodels, phase);
                        this.Update_Viewmodel_SelectedRoundTimer(obj.SelectedRoundTimer, phase);
                        this.Update_Viewmodel_AddBridgeTimerCommand(obj.AddBridgeTimerCommand, phase);
                    }
                }
                // All six controls receive the same Viewmodel reference, including null.
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BridgemateAppOptionsControl_Viewmodel(obj16, obj, null);
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_GeneralOptionsControl_Viewmodel(obj17, obj, null);
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_DataConnectorOptionsControl_Viewmodel(obj18, obj, null);
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_RoundTimersOptionsControl_Viewmodel(obj22, obj, null);
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_LiveResultsOptionsControl_Viewmodel(obj23, obj, null);
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_ApplicationSettingsControl_Viewmodel(obj24, obj, null);
                }
            }
            /// <summary>
            /// Has no setter of its own. It only forwards Settings to obj19, so a null
            /// ScoreSettingsViewmodel leaves obj19 untouched.
            /// </summary>
            private void Update_Viewmodel_ScoreSettingsViewmodel(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_ScoreSettingsViewmodel(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_ScoreSettingsViewmodel_Settings(obj.Settings, phase);
                    }
                }
            }
            /// <summary>
            /// No listener is refreshed for the List itself. The list reference goes straight into
            /// obj19.Settings, including null.
            /// </summary>
            private void Update_Viewmodel_ScoreSettingsViewmodel_Settings(global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_StackedSettingsControl_Settings(obj19, obj, null);
                }
            }
            /// <summary>
            /// Unlike the container steps, there is no null check here: obj20 receives the
            /// Viewmodel even when it is null.
            /// </summary>
            private void Update_Viewmodel_SuspicousContractSettingsViewmodel(global::BellaLin.BCS.Net.WinUI.Viewmodels.SuspicousContractSettingsViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_SuspicousContractSettingsViewmodel(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_SuspiciousContractSettingsControl_Viewmodel(obj20, obj, null);
                }
            }
            /// <summary>
            /// Pushes PagersViewmodel into obj21 as is, null included, after refreshing its
            /// listeners.
            /// </summary>
            private void Update_Viewmodel_PagersViewmodel(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_PagersViewmodel(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_PagersControl_Viewmodel(obj21, obj, null);
                }
            }
            /// <summary>
            /// Only fans out to seven server properties and sets nothing itself. When
            /// Bridgemate3Server is null, every Bridgemate3 element keeps its previous value.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server(global::BellaLin.BCS.UI.Viewmodels.ObservableServer obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_SelectedProfile(obj.SelectedProfile, phase);
                        this.Update_Viewmodel_Bridgemate3Server_PushSettingsToServerCommand(obj.PushSettingsToServerCommand, phase);
                        this.Update_Viewmodel_Bridgemate3Server_UseApplicationSettings(obj.UseApplicationSettings, phase);
                        this.Update_Viewmodel_Bridgemate3Server_NotDeletedSettingProfiles(obj.NotDeletedSettingProfiles, phase);
                        this.Update_Viewmodel_Bridgemate3Server_CopyProfileCommand(obj.CopyProfileCommand, phase);
                        this.Update_Viewmodel_Bridgemate3Server_ImportProfileCommand(obj.ImportProfileCommand, phase);
                        this.Update_Viewmodel_Bridgemate3Server_ExportProfileCommand(obj.ExportProfileCommand, phase);
                    }
                }
            }
            /// <summary>
            /// Two outputs: the profile's Settings go to obj25 when the profile is non-null, and
            /// the profile itself, possibly null, becomes obj48's SelectedItem. In a full walk this
            /// runs before NotDeletedSettingProfiles sets obj48's ItemsSource.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_SelectedProfile(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_SelectedProfile(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_SelectedProfile_Settings(obj.Settings, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedItem(obj48, obj, null);
                }
            }
            /// <summary>
            /// Gives the selected Bridgemate3 profile's Settings list to obj25.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_SelectedProfile_Settings(global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_StackedSettingsControl_Settings(obj25, obj, null);
                }
            }
            /// <summary>
            /// The command goes to button obj26 even when null. Its CurrentCommandDescription
            /// reaches TextBlock obj27 only when the command exists, so a null command leaves
            /// obj27's last text in place.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_PushSettingsToServerCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_PushSettingsToServerCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_PushSettingsToServerCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj26, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_PushSettingsToServerCommand_CurrentCommandDescription(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj27, obj, null);
                }
            }
            /// <summary>
            /// The same flag drives both radio buttons. For true, obj28 gets new bool?(true) and
            /// obj29 gets whatever NotConverter returns for true. That result is cast to bool?, so
            /// the converter must return a bool or null.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_UseApplicationSettings(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj28, new bool?(obj), null);
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj29, (global::System.Nullable<global::System.Boolean>)this.LookupConverter("NotConverter").Convert(obj, typeof(global::System.Nullable<global::System.Boolean>), default, default), null);
                }
            }
            /// <summary>
            /// Enables or disables only the second radio button of each pair, obj29 and obj34.
            /// obj28 and obj33 stay enabled whatever this flag is.
            /// </summary>
            private void Update_Viewmodel_HasEventBeenLoaded(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj29, obj);
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj34, obj);
                }
            }
            /// <summary>
            /// Mirror of the Bridgemate3Server step, targeting the Bridgemate2 elements: obj30 to
            /// obj34, obj66 to obj70 and obj76.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server(global::BellaLin.BCS.UI.Viewmodels.ObservableServer obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate2Server_SelectedProfile(obj.SelectedProfile, phase);
                        this.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(obj.PushSettingsToServerCommand, phase);
                        this.Update_Viewmodel_Bridgemate2Server_UseApplicationSettings(obj.UseApplicationSettings, phase);
                        this.Update_Viewmodel_Bridgemate2Server_NotDeletedSettingProfiles(obj.NotDeletedSettingProfiles, phase);
                        this.Update_Viewmodel_Bridgemate2Server_CopyProfileCommand(obj.CopyProfileCommand, phase);
                        this.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand(obj.ImportProfileCommand, phase);
                        this.Update_Viewmodel_Bridgemate2Server_ExportProfileCommand(obj.ExportProfileCommand, phase);
                    }
                }
            }
            /// <summary>
            /// The profile's Settings go to obj30, and the profile itself becomes obj66's
            /// SelectedItem, even when null.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_SelectedProfile(global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_SelectedProfile(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate2Server_SelectedProfile_Settings(obj.Settings, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedItem(obj66, obj, null);
                }
            }
            /// <summary>
            /// Gives the selected Bridgemate2 profile's Settings list to obj30.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_SelectedProfile_Settings(global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_StackedSettingsControl_Settings(obj30, obj, null);
                }
            }
            /// <summary>
            /// Button obj31 always gets the command. TextBlock obj32 gets its description only when
            /// the command is non-null.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj31, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate2Server_PushSettingsToServerCommand_CurrentCommandDescription(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj32, obj, null);
                }
            }
            /// <summary>
            /// obj33 gets the flag directly and obj34 gets the NotConverter result, cast to bool?
            /// as on the Bridgemate3 side.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_UseApplicationSettings(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj33, new bool?(obj), null);
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj34, (global::System.Nullable<global::System.Boolean>)this.LookupConverter("NotConverter").Convert(obj, typeof(global::System.Nullable<global::System.Boolean>), default, default), null);
                }
            }
            /// <summary>
            /// The converter output is unboxed to Visibility, so BoolToVisConverter must return a
            /// Visibility value for obj35.
            /// </summary>
            private void Update_Viewmodel_HasBridgemate2Server(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj35, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                }
            }
            /// <summary>
            /// Same conversion for obj36, driven by HasBridgemate3Server.
            /// </summary>
            private void Update_Viewmodel_HasBridgemate3Server(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj36, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BoolToVisConverter").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                }
            }
            /// <summary>
            /// Listeners are refreshed on the collection object before it is handed to obj40 as
            /// ItemsSource, null included.
            /// </summary>
            private void Update_Viewmodel_BridgeTimerWrapperViewmodels(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_BridgeTimerWrapperViewmodels(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj40, obj, null);
                }
            }
            /// <summary>
            /// The selected timer wrapper, possibly null, becomes obj40's SelectedItem.
            /// </summary>
            private void Update_Viewmodel_SelectedRoundTimer(global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_SelectedRoundTimer(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedItem(obj40, obj, null);
                }
            }
            /// <summary>
            /// Assigns the add-timer command to button obj41 after refreshing its listeners.
            /// </summary>
            private void Update_Viewmodel_AddBridgeTimerCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_AddBridgeTimerCommand(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj41, obj, null);
                }
            }
            /// <summary>
            /// No listener is refreshed for this List. The reference goes straight to obj48's
            /// ItemsSource.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_NotDeletedSettingProfiles(global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj48, obj, null);
                }
            }
            /// <summary>
            /// Only the command reaches button obj49. Its description is not shown anywhere.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_CopyProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_CopyProfileCommand(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj49, obj, null);
                }
            }
            /// <summary>
            /// The description reaches TextBlock obj52 only when the command exists, but button
            /// obj50 always receives the command, null included.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_ImportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_ImportProfileCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_ImportProfileCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj50, obj, null);
                }
            }
            /// <summary>
            /// The panel comes from the control, not the Viewmodel, and no listener is refreshed
            /// for it. It becomes flyout obj51's OverlayInputPassThroughElement.
            /// </summary>
            private void Update_Bm3ProfilesPanel(global::Microsoft.UI.Xaml.Controls.StackPanel obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj51, obj, null);
                }
            }
            /// <summary>
            /// Writes the import command's description, possibly null, into obj52.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_ImportProfileCommand_CurrentCommandDescription(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj52, obj, null);
                }
            }
            /// <summary>
            /// The command goes to menu item obj58 rather than a button, so it uses the
            /// MenuFlyoutItem Command setter.
            /// </summary>
            private void Update_Viewmodel_Bridgemate3Server_ExportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_ExportProfileCommand(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj58, obj, null);
                }
            }
            /// <summary>
            /// Sets obj66's ItemsSource to the Bridgemate2 profile list without a listener refresh.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_NotDeletedSettingProfiles(global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingsProfileViewmodel> obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj66, obj, null);
                }
            }
            /// <summary>
            /// Assigns Bridgemate2's copy command to obj67.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_CopyProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_CopyProfileCommand(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj67, obj, null);
                }
            }
            /// <summary>
            /// Same split as the Bridgemate3 import step: the description goes to obj70 only for a
            /// non-null command, and obj68 always gets the command.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_ImportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_ImportProfileCommand(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate2Server_ImportProfileCommand_CurrentCommandDescription(obj.CurrentCommandDescription, phase);
                    }
                }
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj68, obj, null);
                }
            }
            /// <summary>
            /// Bridgemate2 counterpart of the panel step, feeding flyout obj69.
            /// </summary>
            private void Update_Bm2ProfilesPanel(global::Microsoft.UI.Xaml.Controls.StackPanel obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj69, obj, null);
                }
            }
            /// <summary>
            /// Writes the Bridgemate2 import description into TextBlock obj70.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_ImportProfileCommand_CurrentCommandDescription(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj70, obj, null);
                }
            }
            /// <summary>
            /// Assigns the Bridgemate2 export command to menu item obj76 after refreshing its
            /// listeners.
            /// </summary>
            private void Update_Viewmodel_Bridgemate2Server_ExportProfileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_ExportProfileCommand(obj);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_MenuFlyoutItem_Command(obj76, obj, null);
                }
            }
        }
    }
}

#pragma warning restore 1591
