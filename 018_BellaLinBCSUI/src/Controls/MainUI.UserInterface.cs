using BCS.UI.Viewmodels;
using BCS.UI.Windows;
using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.BoardAndBidding.Enums;
using BellaLin.BCS.UI.BoardAndBidding.Models;
using BellaLin.BCS.UI.BoardAndBidding.ScoreCalculation;
using BellaLin.BCS.UI.BoardAndBidding.Viewmodels;
using BellaLin.BCS.UI.Bridgemate.Models;
using BellaLin.BCS.UI.BridgemateData.Enums;
using BellaLin.BCS.UI.Common.Controls.Dialogs;
using BellaLin.BCS.UI.Common.Models;
using BellaLin.BCS.UI.Common.Models.Interfaces;
using BellaLin.BCS.UI.Common.ScoringGroupParsing;
using BellaLin.BCS.UI.Common.Viewmodels;
using BellaLin.BCS.UI.Contracts.ApplicationOperation;
using BellaLin.BCS.UI.Controls.Dialogs;
using BellaLin.BCS.UI.Controls.Support;
using BellaLin.BCS.UI.Halfday.Models;
using BellaLin.BCS.UI.Halfday.Viewmodels;
using BellaLin.BCS.UI.Models;
using BellaLin.BCS.UI.Output;
using BellaLin.BCS.UI.Pairs.Models;
using BellaLin.BCS.UI.Pairs.Viewmodels;
using BellaLin.BCS.UI.Players.Models;
using BellaLin.BCS.UI.Players.Viewmodels;
using BellaLin.BCS.UI.Results.Enums;
using BellaLin.BCS.UI.Results.Viewmodels;
using BellaLin.BCS.UI.RoundResults.Models;
using BellaLin.BCS.UI.RoundResults.Viewmodels;
using BellaLin.BCS.UI.Scoring.Models;
using BellaLin.BCS.UI.Scoring.Support;
using BellaLin.BCS.UI.Session.Viewmodels;
using BellaLin.BCS.UI.Settings.Enums;
using BellaLin.BCS.UI.Settings.Models;
using BellaLin.BCS.UI.Settings.Viewmodels;
using BellaLin.BCS.UI.Team.Models;
using BellaLin.BCS.UI.Team.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.BCS.UI.Windows.NetBridgemate2;
using BellaLin.Framework.Net.Controls;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Grids;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using DispatcherQueueHandler = Microsoft.UI.Dispatching.DispatcherQueueHandler;
using Page = Microsoft.UI.Xaml.Controls.Page;
using Point = System.Drawing.Point;
using SettingsData = BellaLin.BCS.UI.Settings.Viewmodels.SettingsData;
using UIElement = Microsoft.UI.Xaml.UIElement;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
}
