using System.CodeDom.Compiler;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace BellaLin.BCS.UI.Controls
{
  public sealed partial class MainUI : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
  {
    private partial class MainUI_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IMainUI_Bindings
    {
        private partial class MainUI_obj1_BindingsTracking
        {
          /// <summary>
          /// These caches hold the one instance each handler is attached to. They are the only
          /// record of which source to detach from, so they must only be changed through the
          /// matching UpdateChildListeners method.
          /// </summary>
#if false // repeats the cache fields of MainUI_xaml.cs
          private global::BellaLin.BCS.UI.Viewmodels.Viewmodel cache_Viewmodel=null;
          private global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel cache_Viewmodel_SelectedResultBoardDetail=null;
          private global::BellaLin.Framework.WinUI.Commands.AsyncCommand cache_Viewmodel_UpdateActionCommand=null;
#endif
          /// <summary>
          /// Handles every change notification raised by the Viewmodel and routes it to the one
          /// matching binding update, or to all of them.
          /// </summary>
          public void PropertyChanged_Viewmodel(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
          {
            // If no binding object is returned, the event is dropped without touching any target.
            // An event that arrives then is lost, and nothing replays it later.
            MainUI_obj1_Bindings bindings = TryGetBindingObject();
            if(bindings != null)
            {
              string propName = e.PropertyName;
              // The sender is re-read as a Viewmodel rather than taken from cache_Viewmodel. A
              // sender of any other type leaves obj null, so no value is pushed, but the update is
              // still completed below.
              global::BellaLin.BCS.UI.Viewmodels.Viewmodel obj = sender as global::BellaLin.BCS.UI.Viewmodels.Viewmodel;
              // An empty or null property name means every property may have changed, so each
              // bound value is read again and pushed in one pass instead of only one.
              if(string.IsNullOrEmpty(propName))
              {
                if(obj != null)
                {
                  // Values are pushed in this fixed order during a full refresh. Each call reads
                  // the getter once, so getters with side effects run once per refresh.
                  bindings.Update_Viewmodel_ShowResultBoardDetail(obj.ShowResultBoardDetail, DATA_CHANGED);
                  // Pushing a new selected detail is what moves the nested subscription to that
                  // instance.
                  bindings.Update_Viewmodel_SelectedResultBoardDetail(obj.SelectedResultBoardDetail, DATA_CHANGED);
                  bindings.Update_Viewmodel_StatusText(obj.StatusText, DATA_CHANGED);
                  bindings.Update_Viewmodel_StatusBannerText(obj.StatusBannerText, DATA_CHANGED);
                  bindings.Update_Viewmodel_IsStatusBannerVisible(obj.IsStatusBannerVisible, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateNotificationTooltip(obj.UpdateNotificationTooltip, DATA_CHANGED);
                  bindings.Update_Viewmodel_CanNewVersionUpdateBeExecuted(obj.CanNewVersionUpdateBeExecuted, DATA_CHANGED);
                  bindings.Update_Viewmodel_IsUpdateNotificationVisible(obj.IsUpdateNotificationVisible, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateHasDownloaded(obj.UpdateHasDownloaded, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateNotificationBackgroundColor(obj.UpdateNotificationBackgroundColor, DATA_CHANGED);
                  bindings.Update_Viewmodel_IsUpdateRequired(obj.IsUpdateRequired, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateNotificationText(obj.UpdateNotificationText, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateDownloadLocationText(obj.UpdateDownloadLocationText, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasUpdateDownloadLocation(obj.HasUpdateDownloadLocation, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasReleaseNotes(obj.HasReleaseNotes, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasReleaseNotesUrl(obj.HasReleaseNotesUrl, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateNotificationButtonTooltip(obj.UpdateNotificationButtonTooltip, DATA_CHANGED);
                  // The command is pushed like any other value. Its own listener is then swapped
                  // through UpdateChildListeners_Viewmodel_UpdateActionCommand if the instance
                  // differs.
                  bindings.Update_Viewmodel_UpdateActionCommand(obj.UpdateActionCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_UpdateNotificationButtonText(obj.UpdateNotificationButtonText, DATA_CHANGED);
                  bindings.Update_Viewmodel_ImportExportHandrecordsVisible(obj.ImportExportHandrecordsVisible, DATA_CHANGED);
                  bindings.Update_Viewmodel_MainUIText(obj.MainUIText, DATA_CHANGED);
                  bindings.Update_Viewmodel_MainUITextInfoLevel(obj.MainUITextInfoLevel, DATA_CHANGED);
                  bindings.Update_Viewmodel_ImportHandrecordsVisible(obj.ImportHandrecordsVisible, DATA_CHANGED);
                  bindings.Update_Viewmodel_ExportHandrecordsVisible(obj.ExportHandrecordsVisible, DATA_CHANGED);
                  bindings.Update_Viewmodel_ExportHandrecordsViewModel(obj.ExportHandrecordsViewModel, DATA_CHANGED);
                  bindings.Update_Viewmodel_ImportHandrecordsViewModel(obj.ImportHandrecordsViewModel, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasAppServer(obj.HasAppServer, DATA_CHANGED);
                  bindings.Update_Viewmodel_AppServer(obj.AppServer, DATA_CHANGED);
                  bindings.Update_Viewmodel_Bridgemate2Server(obj.Bridgemate2Server, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasBridgemate2Server(obj.HasBridgemate2Server, DATA_CHANGED);
                  bindings.Update_Viewmodel_Bridgemate3Server(obj.Bridgemate3Server, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasBridgemate3Server(obj.HasBridgemate3Server, DATA_CHANGED);
                  bindings.Update_Viewmodel_ShowDebugTools(obj.ShowDebugTools, DATA_CHANGED);
                  bindings.Update_Viewmodel_VeldaNiaLogs(obj.VeldaNiaLogs, DATA_CHANGED);
                  bindings.Update_Viewmodel_SelectedLogRecord(obj.SelectedLogRecord, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnInfoPlus(obj.FilterOnInfoPlus, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnDebug(obj.FilterOnDebug, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnTrace(obj.FilterOnTrace, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnBCS(obj.FilterOnBCS, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnBM3(obj.FilterOnBM3, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnBM2(obj.FilterOnBM2, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnApp(obj.FilterOnApp, DATA_CHANGED);
                  bindings.Update_Viewmodel_FilterOnMock(obj.FilterOnMock, DATA_CHANGED);
                  bindings.Update_Viewmodel_IsMockServerActive(obj.IsMockServerActive, DATA_CHANGED);
                  bindings.Update_Viewmodel_SelectedEventqeueItem(obj.SelectedEventqeueItem, DATA_CHANGED);
                  bindings.Update_Viewmodel_BridgeTimerWrapperViewmodels(obj.BridgeTimerWrapperViewmodels, DATA_CHANGED);
                  bindings.Update_Viewmodel_AddBridgeTimerCommand(obj.AddBridgeTimerCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_StartBridgeTimersCommand(obj.StartBridgeTimersCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_PauseBridgeTimersCommand(obj.PauseBridgeTimersCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_ResetBridgeTimersCommand(obj.ResetBridgeTimersCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_AdjustTimeForAllBridgematesCommand(obj.AdjustTimeForAllBridgematesCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_DatabaseScoringGroups(obj.DatabaseScoringGroups, DATA_CHANGED);
                  bindings.Update_Viewmodel_DatabaseSessions(obj.DatabaseSessions, DATA_CHANGED);
                  bindings.Update_Viewmodel_RecalculateCommand(obj.RecalculateCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_PrintRankingsCommand(obj.PrintRankingsCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_ToggleLiveRankingsCommand(obj.ToggleLiveRankingsCommand, DATA_CHANGED);
                  bindings.Update_Viewmodel_IsLiveRankingsRunning(obj.IsLiveRankingsRunning, DATA_CHANGED);
                  bindings.Update_Viewmodel_LiveRankingsUrl(obj.LiveRankingsUrl, DATA_CHANGED);
                  bindings.Update_Viewmodel_LiveRankingsShareOverLan(obj.LiveRankingsShareOverLan, DATA_CHANGED);
                  bindings.Update_Viewmodel_LiveRankingsQrImage(obj.LiveRankingsQrImage, DATA_CHANGED);
                  bindings.Update_Viewmodel_LiveRankingsButtonText(obj.LiveRankingsButtonText, DATA_CHANGED);
                  bindings.Update_Viewmodel_PushToLaterRounds(obj.PushToLaterRounds, DATA_CHANGED);
                  bindings.Update_Viewmodel_PlayerRoundPills(obj.PlayerRoundPills, DATA_CHANGED);
                  bindings.Update_Viewmodel_BoardResultsOverview(obj.BoardResultsOverview, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasActiveTimers(obj.HasActiveTimers, DATA_CHANGED);
                  bindings.Update_Viewmodel_BridgeTimerViewmodels(obj.BridgeTimerViewmodels, DATA_CHANGED);
                  bindings.Update_Viewmodel_BridgematesViewmodel(obj.BridgematesViewmodel, DATA_CHANGED);
                  bindings.Update_Viewmodel_UseOfflineModeForBridgemates(obj.UseOfflineModeForBridgemates, DATA_CHANGED);
                  bindings.Update_Viewmodel_PagersViewmodel(obj.PagersViewmodel, DATA_CHANGED);
                  bindings.Update_Viewmodel_HasEventBeenLoaded(obj.HasEventBeenLoaded, DATA_CHANGED);
                  bindings.Update_Viewmodel_Servers(obj.Servers, DATA_CHANGED);
                }
              }
              else
              {
                // The case labels are compared ordinally and case-sensitively with the raised
                // name. If a property is renamed and its label is not, that binding silently stops
                // refreshing until a full refresh happens.
                switch(propName)
                {
                  case "ShowResultBoardDetail":
                  {
                    // Each case repeats the null check because the switch runs even when the
                    // sender is not a Viewmodel.
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ShowResultBoardDetail(obj.ShowResultBoardDetail, DATA_CHANGED);
                    }
                  }
                  break;
                  case "SelectedResultBoardDetail":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_SelectedResultBoardDetail(obj.SelectedResultBoardDetail, DATA_CHANGED);
                    }
                  }
                  break;
                  case "StatusText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_StatusText(obj.StatusText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "StatusBannerText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_StatusBannerText(obj.StatusBannerText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "IsStatusBannerVisible":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_IsStatusBannerVisible(obj.IsStatusBannerVisible, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateNotificationTooltip":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateNotificationTooltip(obj.UpdateNotificationTooltip, DATA_CHANGED);
                    }
                  }
                  break;
                  case "CanNewVersionUpdateBeExecuted":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_CanNewVersionUpdateBeExecuted(obj.CanNewVersionUpdateBeExecuted, DATA_CHANGED);
                    }
                  }
                  break;
                  case "IsUpdateNotificationVisible":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_IsUpdateNotificationVisible(obj.IsUpdateNotificationVisible, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateHasDownloaded":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateHasDownloaded(obj.UpdateHasDownloaded, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateNotificationBackgroundColor":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateNotificationBackgroundColor(obj.UpdateNotificationBackgroundColor, DATA_CHANGED);
                    }
                  }
                  break;
                  case "IsUpdateRequired":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_IsUpdateRequired(obj.IsUpdateRequired, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateNotificationText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateNotificationText(obj.UpdateNotificationText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateDownloadLocationText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateDownloadLocationText(obj.UpdateDownloadLocationText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasUpdateDownloadLocation":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasUpdateDownloadLocation(obj.HasUpdateDownloadLocation, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasReleaseNotes":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasReleaseNotes(obj.HasReleaseNotes, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasReleaseNotesUrl":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasReleaseNotesUrl(obj.HasReleaseNotesUrl, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateNotificationButtonTooltip":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateNotificationButtonTooltip(obj.UpdateNotificationButtonTooltip, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateActionCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateActionCommand(obj.UpdateActionCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UpdateNotificationButtonText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UpdateNotificationButtonText(obj.UpdateNotificationButtonText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ImportExportHandrecordsVisible":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ImportExportHandrecordsVisible(obj.ImportExportHandrecordsVisible, DATA_CHANGED);
                    }
                  }
                  break;
                  case "MainUIText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_MainUIText(obj.MainUIText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "MainUITextInfoLevel":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_MainUITextInfoLevel(obj.MainUITextInfoLevel, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ImportHandrecordsVisible":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ImportHandrecordsVisible(obj.ImportHandrecordsVisible, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ExportHandrecordsVisible":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ExportHandrecordsVisible(obj.ExportHandrecordsVisible, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ExportHandrecordsViewModel":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ExportHandrecordsViewModel(obj.ExportHandrecordsViewModel, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ImportHandrecordsViewModel":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ImportHandrecordsViewModel(obj.ImportHandrecordsViewModel, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasAppServer":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasAppServer(obj.HasAppServer, DATA_CHANGED);
                    }
                  }
                  break;
                  case "AppServer":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_AppServer(obj.AppServer, DATA_CHANGED);
                    }
                  }
                  break;
                  case "Bridgemate2Server":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_Bridgemate2Server(obj.Bridgemate2Server, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasBridgemate2Server":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasBridgemate2Server(obj.HasBridgemate2Server, DATA_CHANGED);
                    }
                  }
                  break;
                  case "Bridgemate3Server":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_Bridgemate3Server(obj.Bridgemate3Server, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasBridgemate3Server":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasBridgemate3Server(obj.HasBridgemate3Server, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ShowDebugTools":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ShowDebugTools(obj.ShowDebugTools, DATA_CHANGED);
                    }
                  }
                  break;
                  case "VeldaNiaLogs":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_VeldaNiaLogs(obj.VeldaNiaLogs, DATA_CHANGED);
                    }
                  }
                  break;
                  case "SelectedLogRecord":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_SelectedLogRecord(obj.SelectedLogRecord, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnInfoPlus":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnInfoPlus(obj.FilterOnInfoPlus, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnDebug":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnDebug(obj.FilterOnDebug, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnTrace":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnTrace(obj.FilterOnTrace, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnBCS":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnBCS(obj.FilterOnBCS, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnBM3":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnBM3(obj.FilterOnBM3, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnBM2":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnBM2(obj.FilterOnBM2, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnApp":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnApp(obj.FilterOnApp, DATA_CHANGED);
                    }
                  }
                  break;
                  case "FilterOnMock":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_FilterOnMock(obj.FilterOnMock, DATA_CHANGED);
                    }
                  }
                  break;
                  case "IsMockServerActive":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_IsMockServerActive(obj.IsMockServerActive, DATA_CHANGED);
                    }
                  }
                  break;
                  case "SelectedEventqeueItem":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_SelectedEventqeueItem(obj.SelectedEventqeueItem, DATA_CHANGED);
                    }
                  }
                  break;
                  case "BridgeTimerWrapperViewmodels":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_BridgeTimerWrapperViewmodels(obj.BridgeTimerWrapperViewmodels, DATA_CHANGED);
                    }
                  }
                  break;
                  case "AddBridgeTimerCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_AddBridgeTimerCommand(obj.AddBridgeTimerCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "StartBridgeTimersCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_StartBridgeTimersCommand(obj.StartBridgeTimersCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "PauseBridgeTimersCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_PauseBridgeTimersCommand(obj.PauseBridgeTimersCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ResetBridgeTimersCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ResetBridgeTimersCommand(obj.ResetBridgeTimersCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "AdjustTimeForAllBridgematesCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_AdjustTimeForAllBridgematesCommand(obj.AdjustTimeForAllBridgematesCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "DatabaseScoringGroups":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_DatabaseScoringGroups(obj.DatabaseScoringGroups, DATA_CHANGED);
                    }
                  }
                  break;
                  case "DatabaseSessions":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_DatabaseSessions(obj.DatabaseSessions, DATA_CHANGED);
                    }
                  }
                  break;
                  case "RecalculateCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_RecalculateCommand(obj.RecalculateCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "PrintRankingsCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_PrintRankingsCommand(obj.PrintRankingsCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "ToggleLiveRankingsCommand":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_ToggleLiveRankingsCommand(obj.ToggleLiveRankingsCommand, DATA_CHANGED);
                    }
                  }
                  break;
                  case "IsLiveRankingsRunning":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_IsLiveRankingsRunning(obj.IsLiveRankingsRunning, DATA_CHANGED);
                    }
                  }
                  break;
                  case "LiveRankingsUrl":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_LiveRankingsUrl(obj.LiveRankingsUrl, DATA_CHANGED);
                    }
                  }
                  break;
                  case "LiveRankingsShareOverLan":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_LiveRankingsShareOverLan(obj.LiveRankingsShareOverLan, DATA_CHANGED);
                    }
                  }
                  break;
                  case "LiveRankingsQrImage":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_LiveRankingsQrImage(obj.LiveRankingsQrImage, DATA_CHANGED);
                    }
                  }
                  break;
                  case "LiveRankingsButtonText":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_LiveRankingsButtonText(obj.LiveRankingsButtonText, DATA_CHANGED);
                    }
                  }
                  break;
                  case "PushToLaterRounds":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_PushToLaterRounds(obj.PushToLaterRounds, DATA_CHANGED);
                    }
                  }
                  break;
                  case "PlayerRoundPills":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_PlayerRoundPills(obj.PlayerRoundPills, DATA_CHANGED);
                    }
                  }
                  break;
                  case "BoardResultsOverview":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_BoardResultsOverview(obj.BoardResultsOverview, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasActiveTimers":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasActiveTimers(obj.HasActiveTimers, DATA_CHANGED);
                    }
                  }
                  break;
                  case "BridgeTimerViewmodels":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_BridgeTimerViewmodels(obj.BridgeTimerViewmodels, DATA_CHANGED);
                    }
                  }
                  break;
                  case "BridgematesViewmodel":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_BridgematesViewmodel(obj.BridgematesViewmodel, DATA_CHANGED);
                    }
                  }
                  break;
                  case "UseOfflineModeForBridgemates":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_UseOfflineModeForBridgemates(obj.UseOfflineModeForBridgemates, DATA_CHANGED);
                    }
                  }
                  break;
                  case "PagersViewmodel":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_PagersViewmodel(obj.PagersViewmodel, DATA_CHANGED);
                    }
                  }
                  break;
                  case "HasEventBeenLoaded":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_HasEventBeenLoaded(obj.HasEventBeenLoaded, DATA_CHANGED);
                    }
                  }
                  break;
                  case "Servers":
                  {
                    if(obj != null)
                    {
                      bindings.Update_Viewmodel_Servers(obj.Servers, DATA_CHANGED);
                    }
                  }
                  break;
                  // Properties with no binding on this control fall through here and cause no work
                  // beyond completing the update.
                  default:
                  break;
                }
              }
              // This runs once per event on both paths, including unknown names and a sender that
              // is not a Viewmodel, so pending updates are always completed even when nothing was
              // pushed.
              bindings.CompleteUpdate(DATA_CHANGED);
            }
          }
          /// <summary>
          /// Keeps exactly one PropertyChanged subscription, on the Viewmodel currently bound, or
          /// none when the Viewmodel is null.
          /// </summary>
          public void UpdateChildListeners_Viewmodel(global::BellaLin.BCS.UI.Viewmodels.Viewmodel obj)
          {
            // Passing the already cached instance does nothing. This keeps a repeated call from
            // attaching the handler twice, which would double every notification.
            if (obj != cache_Viewmodel)
            {
              // The old source is detached before the new one is attached. Without this, a
              // replaced Viewmodel would keep raising events into these bindings and stay
              // reachable through the handler.
              if(cache_Viewmodel != null)
              {
                ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel).PropertyChanged -= PropertyChanged_Viewmodel;
                // The cache is cleared first, so a null argument ends with no subscription and no
                // held reference.
                cache_Viewmodel = null;
              }
              if(obj != null)
              {
                cache_Viewmodel = obj;
                ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Viewmodel;
              }
            }
          }
          /// <summary>
          /// Changes inside the selected board detail push no individual value here. They only
          /// complete the pending update, so any per-property refresh of that object happens in the
          /// update step.
          /// </summary>
          public void PropertyChanged_Viewmodel_SelectedResultBoardDetail(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
          {
            MainUI_obj1_Bindings bindings = TryGetBindingObject();
            if(bindings != null)
            {
              // The event arguments are ignored, so every property of the board detail, including
              // an empty name, is handled the same way.
              bindings.CompleteUpdate(DATA_CHANGED);
            }
          }
          /// <summary>
          /// Like the Viewmodel listener, this swaps the subscription only when the selected board
          /// detail instance actually changes. A null selection detaches and clears the cache.
          /// </summary>
          public void UpdateChildListeners_Viewmodel_SelectedResultBoardDetail(global::BellaLin.BCS.UI.Viewmodels.BoardDetailViewModel obj)
          {
            if (obj != cache_Viewmodel_SelectedResultBoardDetail)
            {
              if(cache_Viewmodel_SelectedResultBoardDetail != null)
              {
                ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_SelectedResultBoardDetail).PropertyChanged -= PropertyChanged_Viewmodel_SelectedResultBoardDetail;
                // The cache is reset before any new instance is stored, so a failed attach never
                // leaves a stale detail cached.
                cache_Viewmodel_SelectedResultBoardDetail = null;
              }
              if(obj != null)
              {
                cache_Viewmodel_SelectedResultBoardDetail = obj;
                ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Viewmodel_SelectedResultBoardDetail;
              }
            }
          }
          /// <summary>
          /// The command's property notifications are passed on only as a completed update, with no
          /// value pushed from here.
          /// </summary>
          public void PropertyChanged_Viewmodel_UpdateActionCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
          {
            MainUI_obj1_Bindings bindings = TryGetBindingObject();
            if(bindings != null)
            {
              bindings.CompleteUpdate(DATA_CHANGED);
            }
          }
          /// <summary>
          /// Replacing UpdateActionCommand with a new instance must go through here. Otherwise the
          /// old command keeps its handler and the new one is never observed.
          /// </summary>
          public void UpdateChildListeners_Viewmodel_UpdateActionCommand(global::BellaLin.Framework.WinUI.Commands.AsyncCommand obj)
          {
            // The same command instance is ignored, so raising a change for UpdateActionCommand
            // with an unchanged object does not resubscribe.
            if (obj != cache_Viewmodel_UpdateActionCommand)
            {
              if(cache_Viewmodel_UpdateActionCommand != null)
              {
                ((global::System.ComponentModel.INotifyPropertyChanged)cache_Viewmodel_UpdateActionCommand).PropertyChanged -= PropertyChanged_Viewmodel_UpdateActionCommand;
                cache_Viewmodel_UpdateActionCommand = null;
              }
              if(obj != null)
              {
                cache_Viewmodel_UpdateActionCommand = obj;
                ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Viewmodel_UpdateActionCommand;
              }
            }
          }
        }
    }
  }
}
