using BellaLin.BCS.UI;
using BellaLin.BCS.UI.Converters;
using BellaLin.Framework.WinUI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Syncfusion.UI.Xaml.DataGrid;
using Syncfusion.UI.Xaml.Grids;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.System;
using Windows.UI.ViewManagement;
using WinRT.Interop;
using WinUIEx;
using g = Microsoft.UI;
using points = Microsoft.UI.Input.PointerPoint;
using UC = Microsoft.UI.Xaml.Controls;
using Visibility = Microsoft.UI.Xaml.Visibility;
using runtime = Microsoft.UI.Xaml.Media.SolidColorBrush;
using checkBox = Microsoft.UI.Xaml.Controls.CheckBox;
using Microsoft.UI.Xaml.Input;
using Windows.Graphics.Printing.OptionDetails;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using BellaLin.BCS.UI.Viewmodels;
using Datagrid = Syncfusion.UI.Xaml.DataGrid;
using WinRT;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : Microsoft.UI.Xaml.Controls.UserControl, 
    global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void Connect(int connectionId, object target)
    {
        switch(connectionId)
        {
        case 1:
            {
                this.MainRoot = target.As<Microsoft.UI.Xaml.Controls.UserControl>();
                ((Microsoft.UI.Xaml.UIElement)this.MainRoot).KeyDown += this.MainRoot_KeyDown;
                ((Microsoft.UI.Xaml.UIElement)this.MainRoot).KeyUp += this.MainRoot_KeyUp;
                ((Microsoft.UI.Xaml.UIElement)this.MainRoot).GotFocus += this.MainRoot_GotFocus;
                ((Microsoft.UI.Xaml.FrameworkElement)this.MainRoot).Loaded += this.MainRoot_Loaded;
            }
            break;
        case 9:
            {
                this.grdMain = target.As<Microsoft.UI.Xaml.Controls.Grid>();
                ((Microsoft.UI.Xaml.UIElement)this.grdMain).KeyDown += this.grdMain_KeyDown;
                ((Microsoft.UI.Xaml.UIElement)this.grdMain).KeyUp += this.grdMain_KeyUp;
            }
            break;
        case 10:
            {
                this.bcsRibbon = target.As<global::BellaLin.BCS.UI.Controls.BcsRibbon>();
            }
            break;
        case 11:
            {
                this.grdOverviews = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 12:
            {
                this.grdLayers = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 13:
            {
                this.grdStatusBar = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 14:
            {
                this.resultBoardDetailOverlay = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 15:
            {
                global::Microsoft.UI.Xaml.Controls.Button element15 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element15.Click += this.ResultBoardDetailClose_Click;
            }
            break;
        case 16:
            {
                global::BellaLin.BCS.UI.Controls.BoardDetailControl element16 = target.As<global::BellaLin.BCS.UI.Controls.BoardDetailControl>();
                element16.CloseRequested += this.ResultBoardDetail_CloseRequested;
            }
            break;
        case 19:
            {
                this.UpdateNotificationButton = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
            }
            break;
        case 21:
            {
                this.UpdateNotificationFlyout = target.As<global::Microsoft.UI.Xaml.Controls.Flyout>();
                ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)this.UpdateNotificationFlyout).Opened += this.UpdateNotificationFlyout_Opened;
            }
            break;
        case 26:
            {
                this.ReleaseNotesWebView = target.As<Microsoft.UI.Xaml.Controls.WebView2>();
            }
            break;
        case 27:
            {
                this.ReleaseNotesLink = target.As<global::Microsoft.UI.Xaml.Controls.HyperlinkButton>();
                this.ReleaseNotesLink.Click += this.ReleaseNotesLink_Click;
            }
            break;
        case 28:
            {
                global::Microsoft.UI.Xaml.Controls.Button element28 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element28.Click += this.UpdateActionButton_Click;
            }
            break;
        case 30:
            {
                global::Microsoft.UI.Xaml.Controls.Button element30 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element30.Click += this.OpenDownloadFolderButton_Click;
            }
            break;
        case 32:
            {
                this.grdData = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 33:
            {
                this.grdBM3 = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 34:
            {
                this.grdBM2 = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 35:
            {
                this.grdApp = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 36:
            {
                this.grdImportExport = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 37:
            {
                this.ctMainUIText = target.As<global::BellaLin.Framework.WinUI.Controls.IsBusyControl>();
            }
            break;
        case 40:
            {
                global::Microsoft.UI.Xaml.Controls.Button element40 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element40.Click += this.PanelClose_Click;
            }
            break;
        case 46:
            {
                global::Microsoft.UI.Xaml.Controls.Button element46 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element46.Click += this.PanelClose_Click;
            }
            break;
        case 48:
            {
                this.grdPlayers = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 51:
            {
                this.dgPlayers = target.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>();
                this.dgPlayers.RowValidated += this.dgPlayers_RowValidated;
            }
            break;
        case 54:
            {
                global::Microsoft.UI.Xaml.Controls.CheckBox element54 = target.As<global::Microsoft.UI.Xaml.Controls.CheckBox>();
                element54.Checked += this.chkAll_Checked;
                element54.Unchecked += this.chkAll_Unchecked;
            }
            break;
        case 58:
            {
                this.sbBm3Players = target.As<global::BellaLin.BCS.UI.Controls.SearchBox>();
                this.sbBm3Players.SearchChanged += this.Bm3PlayerSearch_Changed;
            }
            break;
        case 69:
            {
                this.tvData = target.As<Microsoft.UI.Xaml.Controls.TabView>();
                this.tvData.SelectionChanged += this.tvData_SelectionChanged;
            }
            break;
        case 70:
            {
                this.tvTableMonitor = target.As<Microsoft.UI.Xaml.Controls.TabViewItem>();
            }
            break;
        case 71:
            {
                this.tviPlayers = target.As<Microsoft.UI.Xaml.Controls.TabViewItem>();
            }
            break;
        case 72:
            {
                this.tviRankings = target.As<Microsoft.UI.Xaml.Controls.TabViewItem>();
            }
            break;
        case 73:
            {
                this.tviTimers = target.As<Microsoft.UI.Xaml.Controls.TabViewItem>();
            }
            break;
        case 74:
            {
                this.tviResults = target.As<Microsoft.UI.Xaml.Controls.TabViewItem>();
            }
            break;
        case 76:
            {
                this.dgLogs = target.As<Syncfusion.UI.Xaml.DataGrid.SfDataGrid>();
                this.dgLogs.SelectionChanged += this.dgLogs_SelectionChanged;
            }
            break;
        case 81:
            {
                this.btnInfoFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 82:
            {
                this.btnDebugFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 83:
            {
                this.btnTraceFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 84:
            {
                this.btnBcsFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 85:
            {
                this.btnBm3Filter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 86:
            {
                this.btnBm2Filter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 87:
            {
                this.btnAppFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 88:
            {
                this.btnMockFilter = target.As<Microsoft.UI.Xaml.Controls.AppBarToggleButton>();
            }
            break;
        case 91:
            {
                this.pbResultsBusy = target.As<Microsoft.UI.Xaml.Controls.ProgressBar>();
            }
            break;
        case 92:
            {
                this.grdResults = target.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.grdResults).Loaded += this.grdResults_Loaded;
                this.grdResults.CellDoubleTapped += this.grdResults_CellDoubleTapped;
                this.grdResults.SelectionChanged += this.grResults_SelectionChanged;
            }
            break;
        case 107:
            {
                this.pbResultsSections = target.As<global::BellaLin.BCS.UI.Controls.PillBar>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.pbResultsSections).Loaded += this.ResultsSectionsPillBar_Loaded;
                this.pbResultsSections.SelectionChanged += this.ResultsSection_SelectionChanged;
            }
            break;
        case 108:
            {
                this.pbResultsTypes = target.As<global::BellaLin.BCS.UI.Controls.PillBar>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.pbResultsTypes).Loaded += this.ResultsTypesPillBar_Loaded;
                this.pbResultsTypes.SelectionChanged += this.ResultsSection_SelectionChanged;
            }
            break;
        case 125:
            {
                global::BellaLin.BCS.UI.Controls.PillBar element125 = target.As<global::BellaLin.BCS.UI.Controls.PillBar>();
                element125.SelectionChanged += this.ScoringGroupPill_SelectionChanged;
            }
            break;
        case 126:
            {
                global::BellaLin.BCS.UI.Controls.SearchBox element126 = target.As<global::BellaLin.BCS.UI.Controls.SearchBox>();
                element126.SearchChanged += this.RankingSearch_Changed;
            }
            break;
        case 129:
            {
                global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid element129 = target.As<global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid>();
                ((Microsoft.UI.Xaml.FrameworkElement)element129).Loaded += this.RankingGrid_Loaded;
                ((Microsoft.UI.Xaml.FrameworkElement)element129).Unloaded += this.RankingGrid_Unloaded;
            }
            break;
        case 158:
            {
                this.pbRankingSessions = target.As<global::BellaLin.BCS.UI.Controls.PillBar>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.pbRankingSessions).Loaded += this.RankingSessionsPillBar_Loaded;
                this.pbRankingSessions.SelectionChanged += this.RankingSession_SelectionChanged;
            }
            break;
        case 159:
            {
                this.pbRankingsBusy = target.As<Microsoft.UI.Xaml.Controls.ProgressBar>();
            }
            break;
        case 160:
            {
                this.icRankingSessions = target.As<Microsoft.UI.Xaml.Controls.ItemsControl>();
            }
            break;
        case 166:
            {
                global::Microsoft.UI.Xaml.Controls.Button element166 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element166.Click += this.OpenLiveUrl_Click;
            }
            break;
        case 167:
            {
                global::Microsoft.UI.Xaml.Controls.Button element167 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element167.Click += this.CopyLiveUrl_Click;
            }
            break;
        case 172:
            {
                this.pbPlayersBusy = target.As<global::Microsoft.UI.Xaml.Controls.ProgressBar>();
            }
            break;
        case 173:
            {
                this.dgEventPlayers = target.As<global::BellaLin.BCS.UI.Controls.FilteringDataGrid>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.dgEventPlayers).Loaded += this.PlayersGrid_Loaded;
                ((Microsoft.UI.Xaml.UIElement)this.dgEventPlayers).PreviewKeyDown += this.EventPlayersGrid_PreviewKeyDown;
                this.dgEventPlayers.CurrentCellBeginEdit += this.EventPlayersGrid_CurrentCellBeginEdit;
                this.dgEventPlayers.RowValidated += this.dgEventPlayers_RowValidated;
            }
            break;
        case 179:
            {
                global::Microsoft.UI.Xaml.Controls.Button element179 = target.As<global::Microsoft.UI.Xaml.Controls.Button>();
                element179.Click += this.EditPlayerNumber_Click;
            }
            break;
        case 183:
            {
                this.pbPlayerSections = target.As<global::BellaLin.BCS.UI.Controls.PillBar>();
                ((Microsoft.UI.Xaml.FrameworkElement)this.pbPlayerSections).Loaded += this.PlayerSectionsPillBar_Loaded;
                this.pbPlayerSections.SelectionChanged += this.PlayerSection_SelectionChanged;
            }
            break;
        case 184:
            {
                this.sbPlayers = target.As<global::BellaLin.BCS.UI.Controls.SearchBox>();
                this.sbPlayers.SearchChanged += this.PlayerSearch_Changed;
            }
            break;
        case 187:
            {
                this.ctBoardResultsOverview = target.As<global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl>();
            }
            break;
        case 188:
            {
                this.grdConnections = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 189:
            {
                this.grdBridgematesZone = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        case 190:
            {
                this.grdTimers = target.As<Microsoft.UI.Xaml.Controls.Grid>();
            }
            break;
        default:
            break;
        }
        this._contentLoaded = true;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2606")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private void DisconnectUnloadedObject(int connectionId)
    {
        switch (connectionId)
        {
            case 14:
                {
                    this.Bindings.DisconnectUnloadedObject(16);
                    this.Bindings.DisconnectUnloadedObject(14);
                    this.resultBoardDetailOverlay = null;
                }
                break;
            case 15:
                break;
            case 16:
                {
                    this.Bindings.DisconnectUnloadedObject(16);
                }
                break;
            case 92:
                {
                    this.Bindings.DisconnectUnloadedObject(92);
                    this.grdResults = null;
                }
                break;
            case 160:
                {
                    this.Bindings.DisconnectUnloadedObject(160);
                    this.icRankingSessions = null;
                }
                break;
            case 173:
                {
                    this.Bindings.DisconnectUnloadedObject(173);
                    this.dgEventPlayers = null;
                }
                break;
            case 179:
                {
                    this.Bindings.DisconnectUnloadedObject(179);
                }
                break;
            default:
                throw new global::System.ArgumentException("Invalid connectionId.");
        }
    }
}
