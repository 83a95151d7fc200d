#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// MainUI
    /// </summary>
    public sealed partial class MainUI : 
        global::Microsoft.UI.Xaml.Controls.UserControl, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class MainUI_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IMainUI_Bindings
        {
            // Update methods.
            // ---------------

            private void Update_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand(obj);

                // Update the value of the property HasBeenExecuted
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand_HasBeenExecuted((obj).HasBeenExecuted, phase);
                    }
                }

                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj60, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand_HasBeenExecuted(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(obj60, obj);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand(obj);

                // Update the value of the property HasBeenExecuted
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand_HasBeenExecuted((obj).HasBeenExecuted, phase);
                    }
                }

                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj61, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand_HasBeenExecuted(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(obj61, obj);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand(obj);

                // Update the value of the property HasBeenExecuted
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_HasBeenExecuted((obj).HasBeenExecuted, phase);
                    }
                }

                // Update the value of the property ConfirmationDescription
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_ConfirmationDescription((obj).ConfirmationDescription, phase);
                    }
                }

                // Update the value of the property AwaitsConfirmation
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_AwaitsConfirmation((obj).AwaitsConfirmation, phase);
                    }
                }

                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj62, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_HasBeenExecuted(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_AnimatedButton_CommandHasExecuted(obj62, obj);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_ConfirmationDescription(string obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj63, obj, null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand_AwaitsConfirmation(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Media_SolidColorBrush_Color(obj64, ((global::Windows.UI.Color)((this.LookupConverter("BoolToColorConverter")).Convert(obj, typeof(global::Windows.UI.Color), null, null))));
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_NumberOfPlayers(int obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj65, (obj).ToString(), null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_NumberOfSelectedPlayers(int obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj66, (obj).ToString(), null);
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_CanUpdateInOtherServers(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Opacity(obj67, ((double)((this.LookupConverter("BoolToOpacityConverter")).Convert(obj, typeof(double), null, null))));
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Opacity(obj68, ((double)((this.LookupConverter("BoolToOpacityConverter")).Convert(obj, typeof(double), null, null))));
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_UpdatedPlayers(global::System.Collections.Generic.List<global::BellaLin.Bridgemate3.Infrastructure.Models.PlayerModel> obj, int phase)
            {
                // Update the value of the property Count
                if(obj != default(global::System.Collections.Generic.List<global::BellaLin.Bridgemate3.Infrastructure.Models.PlayerModel>))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_Bridgemate3Server_UpdatedPlayers_Count((obj).Count, phase);
                    }
                }
            }
            private void Update_Viewmodel_Bridgemate3Server_UpdatedPlayers_Count(int obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj68, (obj).ToString(), null);
                }
            }
            private void Update_Viewmodel_ShowDebugTools(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj75, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BVP")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_Viewmodel_VeldaNiaLogs(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.Net.Application.Common.Logging.VeldaNiaLogRecord> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_VeldaNiaLogs(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Syncfusion_UI_Xaml_DataGrid_SfDataGrid_ItemsSource(obj76, obj, null);
                }
            }
            private void Update_Viewmodel_SelectedLogRecord(global::BellaLin.BCS.Net.Application.Common.Logging.VeldaNiaLogRecord obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Syncfusion_UI_Xaml_Grids_SfGridBase_SelectedItem(obj76, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnInfoPlus(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj81, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnDebug(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj82, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnTrace(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj83, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnBCS(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj84, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnBM3(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj85, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnBM2(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj86, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnApp(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj87, obj, null);
                }
            }
            private void Update_Viewmodel_FilterOnMock(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj88, obj, null);
                }
            }
            private void Update_Viewmodel_IsMockServerActive(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj88, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BoolToVisConverter")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_grdResults(global::BellaLin.BCS.UI.Controls.FilteringDataGrid obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_FilterChipBar_Source(obj90, obj, null);
                }
            }
            private void Update_ShowResultsGrid(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    this.obj92LoadDeferredValue = obj;
                    if(obj)
                    {
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.dataRoot).FindName("grdResults");
                    }
                    else
                    {
                        this.dataRoot.UnloadObject(obj92);
                    }
                }
            }
            private void Update_Viewmodel_SelectedEventqeueItem(global::BellaLin.BCS.UI.Viewmodels.ObservableEventQueueLogItem obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_SelectedEventqeueItem(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    if(this.obj92!= default(global::Microsoft.UI.Xaml.Controls.Control))
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Syncfusion_UI_Xaml_Grids_SfGridBase_SelectedItem(obj92, obj, null);
                    }
                    else
                    {
                        this.obj92SelectedItemDeferredValue = obj;
                    }
                }
            }
            private void Update_Viewmodel_BridgeTimerWrapperViewmodels(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_BridgeTimerWrapperViewmodels(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj109, obj, null);
                }
            }
            private void Update_Viewmodel_AddBridgeTimerCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_AddBridgeTimerCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj112, obj, null);
                }
            }
            private void Update_Viewmodel_StartBridgeTimersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_StartBridgeTimersCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj113, obj, null);
                }
            }
            private void Update_Viewmodel_PauseBridgeTimersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_PauseBridgeTimersCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj114, obj, null);
                }
            }
            private void Update_Viewmodel_ResetBridgeTimersCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_ResetBridgeTimersCommand(obj);

                // Update the value of the property ConfirmationDescription
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_ResetBridgeTimersCommand_ConfirmationDescription((obj).ConfirmationDescription, phase);
                    }
                }

                // Update the value of the property AwaitsConfirmation
                if(obj != default(global::BellaLin.Framework.WinUI.Commands.AsyncCommand))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_ResetBridgeTimersCommand_AwaitsConfirmation((obj).AwaitsConfirmation, phase);
                    }
                }

                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj115, obj, null);
                }
            }
            private void Update_Viewmodel_AdjustTimeForAllBridgematesCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand<string> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_AdjustTimeForAllBridgematesCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj116, obj, null);
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj117, obj, null);
                }
            }
            private void Update_Viewmodel_ResetBridgeTimersCommand_ConfirmationDescription(string obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj118, obj, null);
                }
            }
            private void Update_Viewmodel_ResetBridgeTimersCommand_AwaitsConfirmation(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Media_SolidColorBrush_Color(obj119, ((global::Windows.UI.Color)((this.LookupConverter("BoolToColorConverter")).Convert(obj, typeof(global::Windows.UI.Color), null, null))));
                }
            }
            private void Update_Viewmodel_DatabaseScoringGroups(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_DatabaseScoringGroups(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_HandrecordsControl_ScoringGroups(obj120, obj, null);
                }
            }
            private void Update_ShowRankingsGrids(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    this.obj160LoadDeferredValue = obj;
                    if(obj)
                    {
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.dataRoot).FindName("icRankingSessions");
                    }
                    else
                    {
                        this.dataRoot.UnloadObject(obj160);
                    }
                }
            }
            private void Update_Viewmodel_DatabaseSessions(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableSession> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_DatabaseSessions(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    if(this.obj160!= default(global::Microsoft.UI.Xaml.Controls.ItemsControl))
                    {
                        global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj160, obj, null);
                    }
                    else
                    {
                        this.obj160ItemsSourceDeferredValue = obj;
                    }
                }
            }
            private void Update_Viewmodel_RecalculateCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_RecalculateCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj161, obj, null);
                }
            }
            private void Update_Viewmodel_PrintRankingsCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_PrintRankingsCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj162, obj, null);
                }
            }
            private void Update_Viewmodel_ToggleLiveRankingsCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_ToggleLiveRankingsCommand(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj163, obj, null);
                }
            }
            private void Update_Viewmodel_IsLiveRankingsRunning(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj164, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BoolToVisConverter")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_Viewmodel_LiveRankingsUrl(string obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj165, obj, null);
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj170, obj, null);
                }
            }
            private void Update_Viewmodel_LiveRankingsShareOverLan(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj168, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BoolToVisConverter")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_Viewmodel_LiveRankingsQrImage(global::Microsoft.UI.Xaml.Media.ImageSource obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Image_Source(obj169, obj, null);
                }
            }
            private void Update_Viewmodel_LiveRankingsButtonText(string obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj171, obj, null);
                }
            }
            private void Update_ShowPlayersGrid(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    this.obj173LoadDeferredValue = obj;
                    if(obj)
                    {
                        ((global::Microsoft.UI.Xaml.FrameworkElement)this.dataRoot).FindName("dgEventPlayers");
                    }
                    else
                    {
                        this.dataRoot.UnloadObject(obj173);
                    }
                }
            }
            private void Update_Viewmodel_PushToLaterRounds(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj185, obj, null);
                }
            }
            private void Update_Viewmodel_PlayerRoundPills(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.PillItem> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_PlayerRoundPills(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_PillBar_ItemsSource(obj186, obj, null);
                }
            }
            private void Update_Viewmodel_BoardResultsOverview(global::BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_BoardResultsOverview(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BoardResultsOverviewControl_Viewmodel(obj187, obj, null);
                }
            }
            private void Update_Viewmodel_HasActiveTimers(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj190, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BVP")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_Viewmodel_BridgeTimerViewmodels(global::System.Collections.ObjectModel.RangeObservableCollection<global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_BridgeTimerViewmodels(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj191, obj, null);
                }
            }
            private void Update_Viewmodel_BridgematesViewmodel(global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_BridgematesViewmodel(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BridgematesControl_Viewmodel(obj194, obj, null);
                }
            }
            private void Update_Viewmodel_UseOfflineModeForBridgemates(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BridgematesControl_CanUseBridgematesInOfflineMode(obj194, obj);
                }
            }
            private void Update_Viewmodel_PagersViewmodel(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_PagersViewmodel(obj);

                // Update the value of the property UsePagers
                if(obj != default(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_PagersViewmodel_UsePagers((obj).UsePagers, phase);
                    }
                }

                // Update the value of the property HasCalls
                if(obj != default(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_PagersViewmodel_HasCalls((obj).HasCalls, phase);
                    }
                }

                // Update the value of the property Activity
                if(obj != default(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_PagersViewmodel_Activity((obj).Activity, phase);
                    }
                }

                // Update the value of the property CurrentTdCalls
                if(obj != default(global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel))
                {
                    if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                    {
                        this.Update_Viewmodel_PagersViewmodel_CurrentTdCalls((obj).CurrentTdCalls, phase);
                    }
                }
            }
            private void Update_Viewmodel_PagersViewmodel_UsePagers(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BridgematesControl_CannotActivatePagerCalls(obj194, ((bool)((this.LookupConverter("NotConverter")).Convert(obj, typeof(global::System.Boolean), null, null))));
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj196, ((global::Microsoft.UI.Xaml.Visibility)((this.LookupConverter("BVP")).Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null))));
                }
            }
            private void Update_Viewmodel_HasEventBeenLoaded(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_BridgematesControl_CanSelectAll(obj194, obj);
                }
            }
            private void Update_Viewmodel_Servers(global::BellaLin.Framework.WinUI.Viewmodels.SortableObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableServer> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_Servers(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj195, obj, null);
                }
            }
            private void Update_Viewmodel_PagersViewmodel_HasCalls(bool obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_IsEnabled(obj196, obj);
                }
            }
            private void Update_Viewmodel_PagersViewmodel_Activity(global::BellaLin.BCS.UI.Controls.LED.LEDStatus obj, int phase)
            {
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_StatusDot_Status(obj197, obj);
                }
            }
            private void Update_Viewmodel_PagersViewmodel_CurrentTdCalls(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel> obj, int phase)
            {
                (this).bindingsTracking.UpdateChildListeners_Viewmodel_PagersViewmodel_CurrentTdCalls(obj);
                if ((phase & ((int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase1 | (int)global::Microsoft.UI.Xaml.Data.BindingValuesUpdatedPhases.DataLoadedInPhase2)) != 0)
                {
                    global::BellaLin.BCS.UI.Controls.MainUI.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(obj198, obj, null);
                }
            }
            // Update two-way bound values to its backing field.
            private void UpdateTwoWay_10_SelectedTabIndex()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.SelectedRibbonTabIndex = this.obj10.SelectedTabIndex;
                }
            }

            // Update two-way bound values to its backing field.
            private void UpdateTwoWay_76_SelectedItem()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    if (this.dataRoot.Viewmodel != null)
                    {
                        this.dataRoot.Viewmodel.SelectedLogRecord = (global::BellaLin.BCS.Net.Application.Common.Logging.VeldaNiaLogRecord)(((global::Syncfusion.UI.Xaml.Grids.SfGridBase)this.obj76).SelectedItem);
                    }
                }
            }

            // Update two-way bound values to its backing field.
            private void UpdateTwoWay_81_IsChecked()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    if (this.dataRoot.Viewmodel != null)
                    {
                        this.dataRoot.Viewmodel.FilterOnInfoPlus = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)this.obj81).IsChecked.Value;
                    }
                }
            }

            // Update two-way bound values to its backing field.
            private void UpdateTwoWay_82_IsChecked()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    if (this.dataRoot.Viewmodel != null)
                    {
                        this.dataRoot.Viewmodel.FilterOnDebug = ((global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton)this.obj82).IsChecked.Value;
                    }
                }
            }
        }
    }
}
