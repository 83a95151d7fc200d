/*
 * Keeps the MainUI control and its Viewmodel in step in both directions. The UpdateTwoWay methods
 * copy checkbox states and a list selection from named controls into Viewmodel properties, once
 * binding is initialized and a root control with a Viewmodel exists. The nested tracking class
 * holds only a weak reference to the bindings object. When that object has been collected, the
 * tracking class drops the reference and releases its listeners. It also registers change
 * callbacks for six of MainUI's own dependency properties, keeping the returned tokens so it can
 * unregister them from the old root before it attaches to a new one.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

using TextCommandBarFlyout = Microsoft.UI.Xaml.Controls.CommandBarFlyout;
using Syncfusion.UI.Xaml.Grids;
using Syncfusion.Core.WinUI;
using Syncfusion.Licensing;
using System.Collections.ObjectModel;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Windowing;
using System.Diagnostics;
using Microsoft.UI;
using WinUIEx;
using BellaLin.Framework.WinUI.Helpers;
using BridgeTimerControls.Viewmodels;
using BridgeTimerControls;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class MainUI : global::Microsoft.UI.Xaml.Controls.UserControl,
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class MainUI_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IMainUI_Bindings
        {
            /// <summary>
            /// Copies the checkbox state of obj83 into Viewmodel.FilterOnTrace. IsChecked is a
            /// nullable bool, so reading .Value requires the box to hold true or false. An
            /// indeterminate box has no value, and .Value then throws InvalidOperationException.
            /// </summary>
            private void UpdateTwoWay_83_IsChecked()
            {
                // The write happens only after initialized is set and when both dataRoot and its
                // Viewmodel exist. Before that, the checkbox state is not pushed into the
                // Viewmodel, and a missing root or Viewmodel makes the call a no-op rather than a
                // NullReferenceException.
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnTrace = obj83.IsChecked.Value;
                }
            }

            /// <summary>
            /// Same pattern as the other checkbox updaters: obj84's checked state goes into
            /// FilterOnBCS under the same initialized and null guards.
            /// </summary>
            private void UpdateTwoWay_84_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnBCS = obj84.IsChecked.Value;
                }
            }

            /// <summary>
            /// Writes obj85's checked state into FilterOnBM3. The Viewmodel property receives a
            /// plain bool, never null.
            /// </summary>
            private void UpdateTwoWay_85_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnBM3 = obj85.IsChecked.Value;
                }
            }

            /// <summary>
            /// Writes obj86's checked state into FilterOnBM2, guarded like the other filter
            /// checkboxes.
            /// </summary>
            private void UpdateTwoWay_86_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnBM2 = obj86.IsChecked.Value;
                }
            }

            /// <summary>
            /// Writes obj87's checked state into FilterOnApp, guarded like the other filter
            /// checkboxes.
            /// </summary>
            private void UpdateTwoWay_87_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnApp = obj87.IsChecked.Value;
                }
            }

            /// <summary>
            /// Writes obj88's checked state into FilterOnMock, guarded like the other filter
            /// checkboxes.
            /// </summary>
            private void UpdateTwoWay_88_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.FilterOnMock = obj88.IsChecked.Value;
                }
            }

            /// <summary>
            /// Pushes the selected item of obj92 into SelectedEventqeueItem. The explicit cast lets
            /// a null selection through as null, which clears the Viewmodel's selection. An item of
            /// any type other than ObservableEventQueueLogItem makes the cast throw
            /// InvalidCastException.
            /// </summary>
            private void UpdateTwoWay_92_SelectedItem()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.SelectedEventqeueItem = (global::BellaLin.BCS.UI.Viewmodels.ObservableEventQueueLogItem)obj92.SelectedItem;
                }
            }

            /// <summary>
            /// Writes obj185's checked state into PushToLaterRounds, with the same guards and the
            /// same requirement that IsChecked holds a value.
            /// </summary>
            private void UpdateTwoWay_185_IsChecked()
            {
                if (initialized && dataRoot != null && dataRoot.Viewmodel != null)
                {
                    dataRoot.Viewmodel.PushToLaterRounds = obj185.IsChecked.Value;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private partial class MainUI_obj1_BindingsTracking
            {
                /// <summary>
                /// A weak reference, so this tracker never keeps the bindings object alive.
                /// TryGetBindingObject sets it to null once the target is gone, and that null then
                /// marks the tracker as detached.
                /// </summary>
                private global::System.WeakReference<MainUI_obj1_Bindings> weakRefToBindingObj;

                /// <summary>
                /// Tokens returned by RegisterPropertyChangedCallback for each MainUI dependency
                /// property. UnregisterPropertyChangedCallback needs the matching token to remove a
                /// callback, so each one is overwritten whenever callbacks are registered on a
                /// root.
                /// </summary>
                private long tokenDPC_Viewmodel = 0;
                private long tokenDPC_SelectedRibbonTabIndex = 0;
                private long tokenDPC_IsNotificationVisible = 0;
                private long tokenDPC_ShowResultsGrid = 0;
                private long tokenDPC_ShowRankingsGrids = 0;
                private long tokenDPC_ShowPlayersGrid = 0;

                /// <summary>
                /// Cached objects along property paths starting at Viewmodel, each named by its
                /// path. For example, cache_Viewmodel_AppServer_BridgematePlayViewmodel corresponds
                /// to Viewmodel.AppServer.BridgematePlayViewmodel. Each field starts as null.
                /// </summary>
                private global::BellaLin.BCS.UI.Viewmodels.Viewmodel cache_Viewmodel = null;
                private global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel cache_Viewmodel_SelectedResultBoardDetail = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_UpdateActionCommand = null;
                private global::BellaLin.BCS.UI.Viewmodels.ExportHandrecordsViewmodel cache_Viewmodel_ExportHandrecordsViewModel = null;
                private global::BellaLin.BCS.UI.Viewmodels.ImportHandrecordsViewmodel cache_Viewmodel_ImportHandrecordsViewModel = null;
                private global::BellaLin.BCS.UI.Viewmodels.ObservableServer cache_Viewmodel_AppServer = null;
                private global::BellaLin.BCS.UI.Viewmodels.BridgematePlayViewmodel cache_Viewmodel_AppServer_BridgematePlayViewmodel = null;
                private global::BellaLin.BCS.UI.Viewmodels.ObservableServer cache_Viewmodel_Bridgemate2Server = null;
                private global::BellaLin.BCS.UI.Viewmodels.ObservableServer cache_Viewmodel_Bridgemate3Server = null;
                private global::BellaLin.BCS.UI.Viewmodels.PlayerExportViewmodel cache_Viewmodel_Bridgemate3Server_PlayerExportViewmodel = null;
                /// <summary>
                /// The player collections of Bridgemate3Server are cached alongside the commands
                /// that act on them: update, export and delete of selected players.
                /// </summary>
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservablePlayer> cache_Viewmodel_Bridgemate3Server_PlayerData = null;
                private global::System.Collections.ObjectModel.ObservableCollection<global::System.Object> cache_Viewmodel_Bridgemate3Server_SelectedPlayers = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.Net.Application.Common.Logging.VeldaNiaLogRecord> cache_Viewmodel_VeldaNiaLogs = null;
                private global::BellaLin.BCS.UI.Viewmodels.ObservableEventQueueLogItem cache_Viewmodel_SelectedEventqeueItem = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel> cache_Viewmodel_BridgeTimerWrapperViewmodels = null;
                private global::BellaLin.Framework.WinUI.Commands.UndoableCommand cache_Viewmodel_AddBridgeTimerCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_StartBridgeTimersCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_PauseBridgeTimersCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_ResetBridgeTimersCommand = null;
                /// <summary>
                /// The only cached command with a type argument; it is an AsyncCommand taking a
                /// string.
                /// </summary>
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::System.String> cache_Viewmodel_AdjustTimeForAllBridgematesCommand = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup> cache_Viewmodel_DatabaseScoringGroups = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableSession> cache_Viewmodel_DatabaseSessions = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_RecalculateCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_PrintRankingsCommand = null;
                private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_ToggleLiveRankingsCommand = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.PillItem> cache_Viewmodel_PlayerRoundPills = null;
                private global::BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel cache_Viewmodel_BoardResultsOverview = null;
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel> cache_Viewmodel_BridgeTimerViewmodels = null;
                private global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel cache_Viewmodel_BridgematesViewmodel = null;
                private global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel cache_Viewmodel_PagersViewmodel = null;
                private global::BellaLin.Framework.WinUI.Viewmodels.SortableObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableServer> cache_Viewmodel_Servers = null;
                /// <summary>
                /// Cached current TD call collection, reached through
                /// Viewmodel.PagersViewmodel.CurrentTdCalls.
                /// </summary>
                private global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.Bridgemate3.Infrastructure.Models.TDCallModel> cache_Viewmodel_PagersViewmodel_CurrentTdCalls = null;

                /// <summary>
                /// Wraps the bindings object in a weak reference right away, so creating a tracker
                /// adds no strong reference back to the bindings.
                /// </summary>
                public MainUI_obj1_BindingsTracking(MainUI_obj1_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<MainUI_obj1_Bindings>(obj);
                }

                /// <summary>
                /// Returns the live bindings object, or null if it has been collected or the
                /// tracker is already detached. On the first call that finds the target gone, it
                /// nulls the weak reference and releases all listeners. Every later call skips
                /// straight to returning null.
                /// </summary>
                public MainUI_obj1_Bindings TryGetBindingObject()
                {
                    MainUI_obj1_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        // TryGetTarget leaves bindingObject null when the target has been
                        // collected. The null check below relies on this.
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        if (bindingObject == null)
                        {
                            // The reference is cleared before ReleaseAllListeners runs. That call
                            // reaches UpdateChildListeners_, which calls back into this method;
                            // the nested call now sees a null reference and returns null at once
                            // instead of recursing.
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObject;
                }

                /// <summary>
                /// Passes null to every UpdateChildListeners method, starting with the root. For
                /// the root, null means unregister the six callbacks from the current dataRoot and
                /// register nothing new. This only has effect while the bindings object is still
                /// reachable, because UpdateChildListeners_ does nothing when TryGetBindingObject
                /// returns null.
                /// </summary>
                public void ReleaseAllListeners()
                {
                    UpdateChildListeners_(null);
                    UpdateChildListeners_Viewmodel(null);
                    UpdateChildListeners_Viewmodel_SelectedResultBoardDetail(null);
                    UpdateChildListeners_Viewmodel_UpdateActionCommand(null);
                    UpdateChildListeners_Viewmodel_ExportHandrecordsViewModel(null);
                    UpdateChildListeners_Viewmodel_ImportHandrecordsViewModel(null);
                    UpdateChildListeners_Viewmodel_AppServer(null);
                    UpdateChildListeners_Viewmodel_AppServer_BridgematePlayViewmodel(null);
                    UpdateChildListeners_Viewmodel_Bridgemate2Server(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_PlayerExportViewmodel(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_PlayerData(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_SelectedPlayers(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_UpdatePlayersInOtherServersCommand(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_ExportSelectedPlayersCommand(null);
                    UpdateChildListeners_Viewmodel_Bridgemate3Server_DeleteSelectedPlayersCommand(null);
                    UpdateChildListeners_Viewmodel_VeldaNiaLogs(null);
                    UpdateChildListeners_Viewmodel_SelectedEventqeueItem(null);
                    UpdateChildListeners_Viewmodel_BridgeTimerWrapperViewmodels(null);
                    UpdateChildListeners_Viewmodel_AddBridgeTimerCommand(null);
                    UpdateChildListeners_Viewmodel_StartBridgeTimersCommand(null);
                    UpdateChildListeners_Viewmodel_PauseBridgeTimersCommand(null);
                    UpdateChildListeners_Viewmodel_ResetBridgeTimersCommand(null);
                    UpdateChildListeners_Viewmodel_AdjustTimeForAllBridgematesCommand(null);
                    UpdateChildListeners_Viewmodel_DatabaseScoringGroups(null);
                    UpdateChildListeners_Viewmodel_DatabaseSessions(null);
                    UpdateChildListeners_Viewmodel_RecalculateCommand(null);
                    UpdateChildListeners_Viewmodel_PrintRankingsCommand(null);
                    UpdateChildListeners_Viewmodel_ToggleLiveRankingsCommand(null);
                    UpdateChildListeners_Viewmodel_PlayerRoundPills(null);
                    UpdateChildListeners_Viewmodel_BoardResultsOverview(null);
                    UpdateChildListeners_Viewmodel_BridgeTimerViewmodels(null);
                    UpdateChildListeners_Viewmodel_BridgematesViewmodel(null);
                    UpdateChildListeners_Viewmodel_PagersViewmodel(null);
                    UpdateChildListeners_Viewmodel_Servers(null);
                    UpdateChildListeners_Viewmodel_PagersViewmodel_CurrentTdCalls(null);
                }

                /// <summary>
                /// Runs when MainUI.Viewmodel changes. If the bindings object is gone, nothing
                /// happens. Otherwise the new Viewmodel is handed to Update_Viewmodel, and
                /// CompleteUpdate(DATA_CHANGED) always follows.
                /// </summary>
                public void DependencyPropertyChanged_Viewmodel(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        // The sender is cast with as, so a sender of another type yields null. In
                        // that case the property update is skipped, but CompleteUpdate below still
                        // runs.
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_Viewmodel(obj.Viewmodel, DATA_CHANGED);
                        }
                        // CompleteUpdate runs whether or not sender was a MainUI. This keeps every
                        // callback ending with the same DATA_CHANGED phase.
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Forwards a new SelectedRibbonTabIndex to the bindings, then completes the
                /// update. It follows the same guard and cast pattern as the Viewmodel callback.
                /// </summary>
                public void DependencyPropertyChanged_SelectedRibbonTabIndex(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_SelectedRibbonTabIndex(obj.SelectedRibbonTabIndex, DATA_CHANGED);
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Forwards a new IsNotificationVisible value, in the same sequence: look up the
                /// bindings, cast the sender, update, complete.
                /// </summary>
                public void DependencyPropertyChanged_IsNotificationVisible(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_IsNotificationVisible(obj.IsNotificationVisible, DATA_CHANGED);
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Forwards a new ShowResultsGrid value. It does nothing at all if the bindings
                /// object has been collected.
                /// </summary>
                public void DependencyPropertyChanged_ShowResultsGrid(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_ShowResultsGrid(obj.ShowResultsGrid, DATA_CHANGED);
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Forwards a new ShowRankingsGrids value, then completes the update.
                /// </summary>
                public void DependencyPropertyChanged_ShowRankingsGrids(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_ShowRankingsGrids(obj.ShowRankingsGrids, DATA_CHANGED);
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Forwards a new ShowPlayersGrid value. This is the last of the six per-property
                /// callbacks registered in UpdateChildListeners_.
                /// </summary>
                public void DependencyPropertyChanged_ShowPlayersGrid(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty prop)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        MainUI obj = sender as MainUI;
                        if (obj != null)
                        {
                            bindings.Update_ShowPlayersGrid(obj.ShowPlayersGrid, DATA_CHANGED);
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }

                /// <summary>
                /// Moves the six property-change callbacks from the previous root control to obj.
                /// Old registrations are removed first, so one control never carries two callbacks
                /// for the same property. When obj is null, only the removal happens, and dataRoot
                /// and the tokens keep their previous values.
                /// </summary>
                public void UpdateChildListeners_(MainUI obj)
                {
                    MainUI_obj1_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        // A null dataRoot means callbacks were never registered on any root, so
                        // there is nothing to remove.
                        if (bindings.dataRoot != null)
                        {
                            // Each unregister call pairs a dependency property with the token
                            // stored when it was registered. A token that does not match the
                            // property would leave the old callback attached.
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ViewmodelProperty, tokenDPC_Viewmodel);
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.SelectedRibbonTabIndexProperty, tokenDPC_SelectedRibbonTabIndex);
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.IsNotificationVisibleProperty, tokenDPC_IsNotificationVisible);
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowResultsGridProperty, tokenDPC_ShowResultsGrid);
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowRankingsGridsProperty, tokenDPC_ShowRankingsGrids);
                            bindings.dataRoot.UnregisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowPlayersGridProperty, tokenDPC_ShowPlayersGrid);
                        }
                        if (obj != null)
                        {
                            // dataRoot is the root that the UpdateTwoWay methods read, so it is
                            // set here, before registering callbacks on the same control.
                            bindings.dataRoot = obj;
                            // The returned token replaces the stored one. A later call with a
                            // different root, or with null, uses it to detach this callback.
                            tokenDPC_Viewmodel = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ViewmodelProperty, DependencyPropertyChanged_Viewmodel);
                            tokenDPC_SelectedRibbonTabIndex = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.SelectedRibbonTabIndexProperty, DependencyPropertyChanged_SelectedRibbonTabIndex);
                            tokenDPC_IsNotificationVisible = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.IsNotificationVisibleProperty, DependencyPropertyChanged_IsNotificationVisible);
                            tokenDPC_ShowResultsGrid = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowResultsGridProperty, DependencyPropertyChanged_ShowResultsGrid);
                            tokenDPC_ShowRankingsGrids = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowRankingsGridsProperty, DependencyPropertyChanged_ShowRankingsGrids);
                            tokenDPC_ShowPlayersGrid = obj.RegisterPropertyChangedCallback(global::BellaLin.BCS.UI.Controls.MainUI.ShowPlayersGridProperty, DependencyPropertyChanged_ShowPlayersGrid);
                        }
                    }
                }
            }
        }
    }
}
