/*
 * Copies values from a Viewmodel object, and from the servers and commands it holds, onto the
 * ribbon's elements, each of which sits in a numbered obj field of the nested
 * BcsRibbon_obj1_Bindings class. Update_Viewmodel starts the chain: it hands the view model to
 * bindingsTracking and, when the phase test passes, reads each property and passes it to its own
 * Update_Viewmodel_* method. Those methods also pass object values to bindingsTracking, then write
 * through the static XamlBindingSetters helpers, sometimes after running a converter found with
 * LookupConverter. Objects such as AppServer and Bridgemate2Server fan out one level deeper in the
 * same way. Update_RibbonRoot does not depend on the view model; it points many flyouts at the
 * root grid.
 */
using CommunityToolkit.WinUI;
using Microsoft.Extensions.Configuration;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppNotifications;
using System.Text.Json;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework;
using BellaLin.BCS.Net.Application.Common;
using Microsoft.UI.Xaml.Media;
using WinRT;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon: UserControl
{
    private partial class BcsRibbon_obj1_Bindings: global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBcsRibbon_Bindings
    {
        /// <summary>
        /// Spreads one Viewmodel across its per-property update methods. bindingsTracking gets the
        /// object before the guard, so it sees every new value on every phase, null included. When
        /// obj is null the whole block is skipped, so no child method runs and each bound element
        /// keeps what it last received instead of being reset. Call order matters only where two
        /// calls write to the same element: obj43, for example, gets its Visibility from
        /// UseDataConnector before its Command from SelectMockEventqueuDatabaseCommand.
        /// </summary>
        void Update_Viewmodel(global::BellaLin.BCS.UI.Viewmodels.Viewmodel obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel(obj);
            // The mask joins bit 0 with bits 30 and 31, which is 0xC0000001 as an int because 1 <<
            // 31 is int.MinValue. A phase of 1 passes (1 & mask = 1) and a phase of 2 fails (2 &
            // mask = 0). A phase of 1 << 31 also passes even though it is negative, because the
            // test is bitwise and not a comparison. Every method below uses this same test, so a
            // phase with none of the three bits leaves all targets untouched.
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // These two commands go only to the Command of obj41 and obj42. Unlike obj43
                // through obj48, these buttons get no Visibility from UseDataConnector.
                Update_Viewmodel_AddMockServerCommand(obj.AddMockServerCommand, phase);
                Update_Viewmodel_RemoveMockServerCommand(obj.RemoveMockServerCommand, phase);
                Update_Viewmodel_UseDataConnector(obj.UseDataConnector, phase);
                Update_Viewmodel_SelectMockEventqueuDatabaseCommand(obj.SelectMockEventqueuDatabaseCommand, phase);
                Update_Viewmodel_IsMockServerActive(obj.IsMockServerActive, phase);
                Update_Viewmodel_CreateMockFromBwsFileCommand(obj.CreateMockFromBwsFileCommand, phase);
                Update_Viewmodel_FillInMockEventCommand(obj.FillInMockEventCommand, phase);
                Update_Viewmodel_ResumeMockCommand(obj.ResumeMockCommand, phase);
                Update_Viewmodel_IsOneEventQueueItemsSelected(obj.IsOneEventQueueItemsSelected, phase);
                Update_Viewmodel_IsTenEventQueueItemsSelected(obj.IsTenEventQueueItemsSelected, phase);
                Update_Viewmodel_IsFiftyEventQueueItemsSelected(obj.IsFiftyEventQueueItemsSelected, phase);
                Update_Viewmodel_UploadExternalPlayerDataCommand(obj.UploadExternalPlayerDataCommand, phase);
                Update_Viewmodel_MockFillEventSelectionViewmodel(obj.MockFillEventSelectionViewmodel, phase);
                Update_Viewmodel_MockFillPlayers(obj.MockFillPlayers, phase);
                Update_Viewmodel_MockFillHandRecords(obj.MockFillHandRecords, phase);
                Update_Viewmodel_MockFillBoardResults(obj.MockFillBoardResults, phase);
                Update_Viewmodel_FillMockEventCommand(obj.FillMockEventCommand, phase);
                Update_Viewmodel_MockEventSelectionViewmodel(obj.MockEventSelectionViewmodel, phase);
                Update_Viewmodel_DoByteLogging(obj.DoByteLogging, phase);
                // AppServer and Bridgemate2Server are objects whose own methods read further
                // properties. A null server skips those nested reads but is still passed to
                // bindingsTracking.
                Update_Viewmodel_AppServer(obj.AppServer, phase);
                Update_Viewmodel_CanBridgematePlayBeConfigured(obj.CanBridgematePlayBeConfigured, phase);
                Update_Viewmodel_Bridgemate2Server(obj.Bridgemate2Server, phase);
                Update_Viewmodel_CanBridgemate2BeUpdated(obj.CanBridgemate2BeUpdated, phase);
                Update_Viewmodel_ShowDebugTools(obj.ShowDebugTools, phase);
                Update_Viewmodel_IsNotMonitoring(obj.IsNotMonitoring, phase);
                Update_Viewmodel_Bridgemate3Server(obj.Bridgemate3Server, phase);
                Update_Viewmodel_HasBridgemate3Server(obj.HasBridgemate3Server, phase);
                Update_Viewmodel_HasBridgemate2Server(obj.HasBridgemate2Server, phase);
                Update_Viewmodel_UseAppServer(obj.UseAppServer, phase);
                Update_Viewmodel_CanShowSessionInApp(obj.CanShowSessionInApp, phase);
                Update_Viewmodel_ShowSessionsInApp(obj.ShowSessionsInApp, phase);
                Update_Viewmodel_IsMonitoring(obj.IsMonitoring, phase);
                Update_Viewmodel_AcceptBackupScores(obj.AcceptBackupScores, phase);
                Update_Viewmodel_PushBackupScoresToServer(obj.PushBackupScoresToServer, phase);
                Update_Viewmodel_DataConnectorViewmodel(obj.DataConnectorViewmodel, phase);
                Update_Viewmodel_ChangeDataExchangeConfigurationCommand(obj.ChangeDataExchangeConfigurationCommand, phase);
                Update_Viewmodel_PollInitDataCommand(obj.PollInitDataCommand, phase);
                Update_Viewmodel_PollContinueDataCommand(obj.PollContinueDataCommand, phase);
                Update_Viewmodel_ShowDataConnectorSwitch(obj.ShowDataConnectorSwitch, phase);
                Update_Viewmodel_AboutProductDescription(obj.AboutProductDescription, phase);
                Update_Viewmodel_AboutCopyrightDescription(obj.AboutCopyrightDescription, phase);
                Update_Viewmodel_InitializeServersCommand(obj.InitializeServersCommand, phase);
                Update_Viewmodel_RebootServersCommand(obj.RebootServersCommand, phase);
                // This top-level EnableMTP is a different property from
                // Bridgemate2Server.EnableMTP, which is the one that becomes obj73's
                // CommandParameter further down.
                Update_Viewmodel_EnableMTP(obj.EnableMTP, phase);
                Update_Viewmodel_HasEventBeenLoaded(obj.HasEventBeenLoaded, phase);
                Update_Viewmodel_ImportHandrecordsVisible(obj.ImportHandrecordsVisible, phase);
                Update_Viewmodel_ExportHandrecordsVisible(obj.ExportHandrecordsVisible, phase);
                Update_Viewmodel_DeleteHandrecordsCommand(obj.DeleteHandrecordsCommand, phase);
                Update_Viewmodel_MonitoringIndicatorToolTip(obj.MonitoringIndicatorToolTip, phase);
                Update_Viewmodel_StartMonitoringCommand(obj.StartMonitoringCommand, phase);
                Update_Viewmodel_StopMonitoringCommand(obj.StopMonitoringCommand, phase);
                Update_Viewmodel_MonitoringIndicatorStatus(obj.MonitoringIndicatorStatus, phase);
                Update_Viewmodel_MonitoringErrors(obj.MonitoringErrors, phase);
                Update_Viewmodel_MonitoringStatusDescription(obj.MonitoringStatusDescription, phase);
                Update_Viewmodel_CloseEventCommand(obj.CloseEventCommand, phase);
                Update_Viewmodel_OpenUserGuideCommand(obj.OpenUserGuideCommand, phase);
                Update_Viewmodel_ShowAlternativeScoringDatabaseNotice(obj.ShowAlternativeScoringDatabaseNotice, phase);
                Update_Viewmodel_ScoringDatabaseLocation(obj.ScoringDatabaseLocation, phase);
                Update_Viewmodel_EventSelectionViewmodel(obj.EventSelectionViewmodel, phase);
                Update_Viewmodel_SelectEventCommand(obj.SelectEventCommand, phase);
                Update_Viewmodel_HasAppServer(obj.HasAppServer, phase);
            }
        }
        /// <summary>
        /// Writes the command object to obj41's ButtonBase.Command. There is no null check before
        /// the setter, so a null command is written as well and replaces the previous one.
        /// </summary>
        void Update_Viewmodel_AddMockServerCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_AddMockServerCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj41, obj, default);
            }
        }
        /// <summary>
        /// Follows the AddMockServerCommand pattern, but the value is an UndoableCommand rather
        /// than an AsyncCommand; the same Command setter takes both.
        /// </summary>
        void Update_Viewmodel_RemoveMockServerCommand(global::BellaLin.Framework.WinUI.Commands.UndoableCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_RemoveMockServerCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj42, obj, default);
            }
        }
        /// <summary>
        /// One boolean drives a whole group of elements. obj43 and obj204 get the BVP converter's
        /// result with the parameter "inverted", while obj44–obj48, obj136, obj138 and obj139 get
        /// it with no parameter, so the two groups can differ only through how BVP treats that
        /// parameter. obj137's IsActive and the IsCommandAvailable of obj140 and obj141 take the
        /// raw value. obj202 goes through NotConverter instead.
        /// </summary>
        void Update_Viewmodel_UseDataConnector(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // Each converter result is cast to Visibility, so a converter that returned any
                // other type would throw InvalidCastException here. The converter is looked up
                // again on each line and is not kept in a local.
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj43, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), "inverted", default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj44, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj45, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj46, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj47, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj48, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj136, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                // IsActive takes the flag as it is, without any converter.
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_IsActive(obj137, obj);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj138, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj139, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonToggleButton_IsCommandAvailable(obj140, obj);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonToggleButton_IsCommandAvailable(obj141, obj);
                // The converter result is unboxed to bool for ShowFilenameColumn. A non-bool
                // result would throw InvalidCastException, and a null result would throw
                // NullReferenceException.
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_EventsOverviewControl_ShowFilenameColumn(obj202, (global::System.Boolean)this.LookupConverter("NotConverter").Convert(obj, typeof(global::System.Boolean), default, default));
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj204, (global::Microsoft.UI.Xaml.Visibility)this.LookupConverter("BVP").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), "inverted", default));
            }
        }
        /// <summary>
        /// obj43 is the element whose Visibility was set from UseDataConnector; this call gives the
        /// same button its Command.
        /// </summary>
        void Update_Viewmodel_SelectMockEventqueuDatabaseCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_SelectMockEventqueuDatabaseCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj43, obj, default);
            }
        }
        /// <summary>
        /// IsMockServerActive sets the availability of obj44 and obj46 only. obj45, obj47 and obj48
        /// share their Visibility with those two, but this property gives them no availability
        /// flag.
        /// </summary>
        void Update_Viewmodel_IsMockServerActive(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_IsCommandAvailable(obj44, obj);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_IsCommandAvailable(obj46, obj);
            }
        }
        /// <summary>
        /// Binds the command to obj45, one of the buttons whose Visibility comes from
        /// UseDataConnector without the "inverted" parameter.
        /// </summary>
        void Update_Viewmodel_CreateMockFromBwsFileCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_CreateMockFromBwsFileCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj45, obj, default);
            }
        }
        /// <summary>
        /// Targets obj47. The null check applies only to the Viewmodel passed to Update_Viewmodel,
        /// so a null command still reaches the setter.
        /// </summary>
        void Update_Viewmodel_FillInMockEventCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_FillInMockEventCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj47, obj, default);
            }
        }
        /// <summary>
        /// Targets obj48, which completes the commands for the elements obj43–obj48 that
        /// UseDataConnector shows or hides.
        /// </summary>
        void Update_Viewmodel_ResumeMockCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_ResumeMockCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj48, obj, default);
            }
        }
        /// <summary>
        /// The three toggles obj49, obj50 and obj51 each mirror their own flag. Nothing here makes
        /// them exclusive, so if more than one flag is true, more than one toggle shows as checked.
        /// </summary>
        void Update_Viewmodel_IsOneEventQueueItemsSelected(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj49, obj, default);
            }
        }
        
        /// <summary>
        /// Same rule as the other two selection toggles, here for obj50.
        /// </summary>
        void Update_Viewmodel_IsTenEventQueueItemsSelected(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj50, obj, default);
            }
        }
        
        /// <summary>
        /// Same rule for obj51; the view model decides which of the three flags are set.
        /// </summary>
        void Update_Viewmodel_IsFiftyEventQueueItemsSelected(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj51, obj, default);
            }
        }
        /// <summary>
        /// The command is an AsyncCommand&lt;string&gt;. This method sets only obj52's Command and
        /// does not write its CommandParameter.
        /// </summary>
        void Update_Viewmodel_UploadExternalPlayerDataCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand<global::System.String> obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_UploadExternalPlayerDataCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj52, obj, default);
            }
        }
        /// <summary>
        /// Passes the root Grid to FlyoutBase.OverlayInputPassThroughElement on nineteen flyout
        /// fields, so pointer input over the grid can still reach its elements while one of those
        /// flyouts shows its overlay. The grid is not checked for null, so a null grid is written
        /// to all nineteen. Unlike the view-model setters, these calls pass null rather than
        /// default as the last argument.
        /// </summary>
        void Update_RibbonRoot(global::Microsoft.UI.Xaml.Controls.Grid obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // Each of the following lines does the same thing for one flyout; a new flyout on
                // the ribbon needs its own line here to get the same pass-through behaviour.
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj53, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj60, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj67, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj75, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj77, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj91, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj97, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj99, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj101, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj107, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj112, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj114, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj116, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj128, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj142, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj165, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj171, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj197, obj, null);
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_FlyoutBase_OverlayInputPassThroughElement(obj199, obj, null);
            }
        }
        /// <summary>
        /// Two separate EventSelectionViewmodel properties feed two overview controls. This one
        /// goes to obj55 and MockEventSelectionViewmodel goes to obj62, so mixing them up would
        /// show the wrong event list in each control.
        /// </summary>
        void Update_Viewmodel_MockFillEventSelectionViewmodel(global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_MockFillEventSelectionViewmodel(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // Sets the Viewmodel property of an EventsOverviewControl directly, passing the
                // selection view model object without conversion.
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_EventsOverviewControl_Viewmodel(obj55, obj, default);
            }
        }
        /// <summary>
        /// obj56, obj57 and obj58 mirror the three MockFill* flags one to one, each a plain bool
        /// written to IsChecked.
        /// </summary>
        void Update_Viewmodel_MockFillPlayers(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj56, obj, default);
            }
        }
        void Update_Viewmodel_MockFillHandRecords(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj57, obj, default);
            }
        }
        void Update_Viewmodel_MockFillBoardResults(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj58, obj, default);
            }
        }
        /// <summary>
        /// The command that acts on those three fill options goes to obj59. It reads nothing from
        /// the toggles here; they only reflect the view model's flags.
        /// </summary>
        void Update_Viewmodel_FillMockEventCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_FillMockEventCommand(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj59, obj, default);
            }
        }
        /// <summary>
        /// Supplies obj62's overview control with the second selection view model, separate from
        /// the mock-fill one.
        /// </summary>
        void Update_Viewmodel_MockEventSelectionViewmodel(global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_MockEventSelectionViewmodel(obj);
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_BCS_UI_Controls_EventsOverviewControl_Viewmodel(obj62, obj, default);
            }
        }
        
        /// <summary>
        /// Reflects DoByteLogging in obj64's checked state.
        /// </summary>
        void Update_Viewmodel_DoByteLogging(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj64, obj, default);
            }
        }
        /// <summary>
        /// Same fan-out pattern as Update_Viewmodel, one level down. The null check stops only the
        /// nested reads; bindingsTracking has already received the server.
        /// </summary>
        void Update_Viewmodel_AppServer(global::BellaLin.BCS.UI.Viewmodels.ObservableServer obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_AppServer(obj);
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                Update_Viewmodel_AppServer_InitializeCommand(obj.InitializeCommand, phase);
                Update_Viewmodel_AppServer_ShowBridgematePlayControl(obj.ShowBridgematePlayControl, phase);
            }
        }
        /// <summary>
        /// Runs in two steps. The first step needs a non-null command and reads AwaitsConfirmation
        /// and CurrentCommandDescription through the UICommandBase type. The second step writes the
        /// command itself without a null check. When the command becomes null, obj65's Command is
        /// cleared, but its AwaitsConfirmation and obj68's text keep their last values.
        /// </summary>
        void Update_Viewmodel_AppServer_InitializeCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_AppServer_InitializeCommand(obj);
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // The cast to UICommandBase is how these two members are read from an
                // AsyncCommand; both come from that base type.
                Update_Viewmodel_AppServer_InitializeCommand_AwaitsConfirmation(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).AwaitsConfirmation, phase);
                Update_Viewmodel_AppServer_InitializeCommand_CurrentCommandDescription(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).CurrentCommandDescription, phase);
            }
            // This setter comes after the nested reads, so on each pass obj65 gets its
            // confirmation state before its new Command.
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj65, obj, default);
            }
        }
        /// <summary>
        /// obj65 is the same button that takes InitializeCommand, so the confirmation flag and the
        /// command always come from the same command object.
        /// </summary>
        void Update_Viewmodel_AppServer_InitializeCommand_AwaitsConfirmation(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_AwaitsConfirmation(obj65, obj);
            }
        }
        /// <summary>
        /// Reads a Viewmodel-level flag but writes obj66, the toggle whose IsChecked comes from
        /// AppServer.ShowBridgematePlayControl. When AppServer is null, obj66's availability is
        /// still refreshed but its checked state is not.
        /// </summary>
        void Update_Viewmodel_CanBridgematePlayBeConfigured(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonToggleButton_IsCommandAvailable(obj66, obj);
            }
        }
        /// <summary>
        /// Reached only through Update_Viewmodel_AppServer, so this value changes only when
        /// AppServer is non-null.
        /// </summary>
        void Update_Viewmodel_AppServer_ShowBridgematePlayControl(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj66, obj, default);
            }
        }
        /// <summary>
        /// Writes the command's description to obj68's Text, a TextBlock that is not the button
        /// itself; a null string is passed on as it is.
        /// </summary>
        void Update_Viewmodel_AppServer_InitializeCommand_CurrentCommandDescription(global::System.String obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj68, obj, default);
            }
        }
        /// <summary>
        /// Nine properties of this server feed obj69 through obj73. Its InitializeCommand and
        /// ResetAndRebootCommand follow the same two-step pattern as AppServer.InitializeCommand.
        /// CanBridgemate2BeUpdated, by contrast, is read from the Viewmodel itself.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server(global::BellaLin.BCS.UI.Viewmodels.ObservableServer obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server(obj);
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                Update_Viewmodel_Bridgemate2Server_ShowResultsPerTable(obj.ShowResultsPerTable, phase);
                Update_Viewmodel_Bridgemate2Server_ShowHandrecords(obj.ShowHandrecords, phase);
                Update_Viewmodel_Bridgemate2Server_ShowChannelControl(obj.ShowChannelControl, phase);
                Update_Viewmodel_Bridgemate2Server_InitializeCommand(obj.InitializeCommand, phase);
                Update_Viewmodel_Bridgemate2Server_ResetAndRebootCommand(obj.ResetAndRebootCommand, phase);
                Update_Viewmodel_Bridgemate2Server_EnableMTP(obj.EnableMTP, phase);
                Update_Viewmodel_Bridgemate2Server_ShowDeviceFirmwareUpdateControl(obj.ShowDeviceFirmwareUpdateControl, phase);
                Update_Viewmodel_Bridgemate2Server_ResetNetworkCommand(obj.ResetNetworkCommand, phase);
                Update_Viewmodel_Bridgemate2Server_RefreshServerContentCommand(obj.RefreshServerContentCommand, phase);
            }
        }
        /// <summary>
        /// obj69, obj70 and obj71 each mirror one of the server's Show* flags through IsChecked.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_ShowResultsPerTable(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj69, obj, default);
            }
        }
        void Update_Viewmodel_Bridgemate2Server_ShowHandrecords(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj70, obj, default);
            }
        }
        void Update_Viewmodel_Bridgemate2Server_ShowChannelControl(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ToggleButton_IsChecked(obj71, obj, default);
            }
        }
        /// <summary>
        /// Same two-step rule as AppServer's InitializeCommand, but the target button is obj72.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_InitializeCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_InitializeCommand(obj);
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                Update_Viewmodel_Bridgemate2Server_InitializeCommand_AwaitsConfirmation(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).AwaitsConfirmation, phase);
                Update_Viewmodel_Bridgemate2Server_InitializeCommand_CurrentCommandDescription(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).CurrentCommandDescription, phase);
            }
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj72, obj, default);
            }
        }
        /// <summary>
        /// Gives obj72 the confirmation flag from the same command object that its Command was
        /// bound to.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_InitializeCommand_AwaitsConfirmation(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_AwaitsConfirmation(obj72, obj);
            }
        }
        /// <summary>
        /// obj73 gets its Command here and its CommandParameter from this server's EnableMTP. In
        /// the server's fan-out the command call comes before the EnableMTP call, so on each pass
        /// the new command is in place before its parameter is updated.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_ResetAndRebootCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj, int phase)
        {
            bindingsTracking.UpdateChildListeners_Viewmodel_Bridgemate2Server_ResetAndRebootCommand(obj);
            if (obj != null && (phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                // Like the other commands, these two reads happen only for a non-null command; a
                // null command leaves obj73's confirmation state as it was.
                Update_Viewmodel_Bridgemate2Server_ResetAndRebootCommand_AwaitsConfirmation(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).AwaitsConfirmation, phase);
                Update_Viewmodel_Bridgemate2Server_ResetAndRebootCommand_CurrentCommandDescription(((global::BellaLin.Framework.WinUI.Commands.UICommandBase)obj).CurrentCommandDescription, phase);
            }
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_Command(obj73, obj, default);
            }
        }
        
        /// <summary>
        /// The bool is written to CommandParameter as an object, so whatever runs the reset command
        /// gets true or false as its parameter, taken from the server and not from the top-level
        /// EnableMTP.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_EnableMTP(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_ButtonBase_CommandParameter(obj73, obj, default);
            }
        }
        /// <summary>
        /// Third value on obj73: its confirmation flag, which comes from the ResetAndRebootCommand
        /// object whose Command it also holds.
        /// </summary>
        void Update_Viewmodel_Bridgemate2Server_ResetAndRebootCommand_AwaitsConfirmation(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonButton_AwaitsConfirmation(obj73, obj);
            }
        }
        
        /// <summary>
        /// Read from the Viewmodel and not from Bridgemate2Server, so obj74's availability is
        /// refreshed even when that server is null.
        /// </summary>
        void Update_Viewmodel_CanBridgemate2BeUpdated(bool obj, int phase)
        {
            if ((phase & (1 | (1 << 30) | (1 << 31))) != 0)
            {
                global::BellaLin.BCS.UI.Controls.BcsRibbon.XamlBindingSetters.Set_BellaLin_Framework_WinUI_Controls_RibbonToggleButton_IsCommandAvailable(obj74, obj);
            }
        }
    }
}
