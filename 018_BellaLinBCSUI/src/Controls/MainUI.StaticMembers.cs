/*
 * Declares the static state shared by every MainUI instance: named loggers, the dependency
 * properties that back the control's bindable settings, and the column-name lists for the
 * board-result and player grids. Five properties are registered with a change callback, so setting
 * them from code or a binding runs a static handler. The rest only hold values for bindings.
 * RankComparer orders ranking items so that unranked entries fall to the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.WinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.UI;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class MainUI
    {
        /// <summary>
        /// Both loggers are looked up once per type by name and shared by all MainUI instances.
        /// </summary>
        private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");

        /// <summary>
        /// Wraps the two loggers above in one CompositeLogger. Static field initializers run in
        /// textual order, so this must stay below DebugLogger and ErrorLogger or it would receive
        /// null references.
        /// </summary>
        private static readonly ILoggingService CompositeErrorLogger =
            new CompositeLogger(DebugLogger, ErrorLogger);


        /// <summary>
        /// Defaults to false. Every change in value is routed to OnShowTableMonitorChanged.
        /// </summary>
        public static readonly DependencyProperty ShowTableMonitorProperty =
            DependencyProperty.Register(nameof(ShowTableMonitor), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false, OnShowTableMonitorChanged));


        public static readonly DependencyProperty ShowPairResultsProperty =
            DependencyProperty.Register(nameof(ShowPairResults), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false, OnShowPairResultsChanged));


        /// <summary>
        /// Defaults to null. A newly assigned view model reaches OnViewModelChanged, where the
        /// control can react to the swap.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register(nameof(Viewmodel), typeof(Viewmodel), typeof(MainUI),
                new PropertyMetadata(null, OnViewModelChanged));

        public static readonly DependencyProperty AnimateUITextProperty =
            DependencyProperty.Register(nameof(AnimateUIText), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false, OnAnimateUITextChanged));

        /// <summary>
        /// Has no change callback, so it is plain bindable state starting as an empty string.
        /// </summary>
        public static readonly DependencyProperty NotificationTextProperty =
            DependencyProperty.Register(nameof(NotificationText), typeof(string), typeof(MainUI),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsNotificationVisibleProperty =
            DependencyProperty.Register(nameof(IsNotificationVisible), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false));
        
        /// <summary>
        /// Starts at 0, the first tab. Index changes go through OnSelectedRibbonIndexChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedRibbonTabIndexProperty =
            DependencyProperty.Register(nameof(SelectedRibbonTabIndex), typeof(int), typeof(MainUI),
                new PropertyMetadata(0, OnSelectedRibbonIndexChanged));

        public static readonly DependencyProperty ShowResultsGridProperty =
            DependencyProperty.Register(nameof(ShowResultsGrid), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false));

        public static readonly DependencyProperty ShowRankingsGridsProperty =
            DependencyProperty.Register(nameof(ShowRankingsGrids), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false));

        /// <summary>
        /// Property names of the board results (ObservableEventQueueLogItem), taken with nameof so a rename of a member stays
        /// in step with the grid columns.
        /// </summary>
        private static readonly string[] BoardResultColumns =
        [
            nameof(ObservableEventQueueLogItem.BoardNumber),
            nameof(ObservableEventQueueLogItem.PairNS),
            nameof(ObservableEventQueueLogItem.PairEW),
            nameof(ObservableEventQueueLogItem.Contract),
            nameof(ObservableEventQueueLogItem.Contract.DeclarerOrDeclaringSide),
            nameof(ObservableEventQueueLogItem.HasSuspiciousResult),
            nameof(ObservableEventQueueLogItem.Lead),
        ];

        /// <summary>
        /// Orders ObservablePair items or raw int ranks by rank ascending, with rank 0 treated as
        /// "no rank" and sorted last. A single shared Instance is enough because the comparer holds
        /// no state.
        /// </summary>
        private sealed class RankComparer : IComparer<object?>
        {
            public static readonly RankComparer Instance = new();
            public int Compare(object? x, object? y) => Key(x).CompareTo(Key(y));

            /// <summary>
            /// Maps an item to its sort key, and anything that is neither a pair nor an int also
            /// gets int.MaxValue. For example, ranks 3, 0 and 1 give keys 3, MaxValue and 1, so
            /// they sort as 1, 3, 0.
            /// </summary>
            private static int Key(object? item) =>
                item switch
                {
                    ObservablePair o => o.Rank == 0 ? int.MaxValue : o.Rank,
                    int i => i == 0 ? int.MaxValue : i,
                    _ => int.MaxValue,
                };
        }

        /// <summary>
        /// Simple mutable row holding a text and a number, usable as an item in a list or grid.
        /// </summary>
        private sealed class WarmUpRow
        {
            public string? Text { get; set; }
            public int Number { get; set; }
        }

        /// <summary>
        /// Property names of the player records (ObservableEventQueueLogItem) for the player grid; nameof keeps them tied to
        /// the members.
        /// </summary>
        private static readonly string[] PlayerColumns =
        [
            nameof(ObservableEventQueueLogItem.PlayerPositionDescription),
            nameof(ObservableEventQueueLogItem.PlayerNumber),
            nameof(ObservableEventQueueLogItem.PlayerName),
            nameof(ObservableEventQueueLogItem.ScopeDescription),
        ];

        /// <summary>
        /// Like ShowResultsGrid and ShowRankingsGrids, it defaults to false and has no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty ShowPlayersGridProperty =
            DependencyProperty.Register(nameof(ShowPlayersGrid), typeof(bool), typeof(MainUI),
                new PropertyMetadata(false));
    }
}
