/*
 * A WinUI user control that exposes its viewmodel as a dependency property and switches between a
 * busy indicator and its body content. ShowDeferred shows the busy bar and hides the body, reveals
 * the body after a 50 ms timer, then hides the busy bar in a low-priority dispatcher step.
 * CollapseBody hides only the body.
 */
using System;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class BoardResultsOverviewControl : UserControl
    {
        public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(
            "Viewmodel", typeof(BoardResultsOverviewViewmodel), typeof(BoardResultsOverviewControl),
            new PropertyMetadata(default(BoardResultsOverviewViewmodel)));

        public BoardResultsOverviewControl()
        {
            InitializeComponent();
        }

        public BoardResultsOverviewViewmodel Viewmodel
        {
            get => (BoardResultsOverviewViewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }

        public void ShowDeferred()
        {
            // If either named element is null, nothing changes.
            if (pbBoardResultsBusy == null || bodyHost == null)
                return;

            pbBoardResultsBusy.Visibility = Visibility.Visible;
            bodyHost.Visibility = Visibility.Collapsed;

            RunAfterPaint(() =>
            {
                bodyHost.Visibility = Visibility.Visible;
                // Low priority lets higher-priority work from showing the body run before the busy
                // bar disappears.
                DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () =>
                {
                    if (pbBoardResultsBusy != null)
                        pbBoardResultsBusy.Visibility = Visibility.Collapsed;
                });
            });
        }

        public void CollapseBody()
        {
            if (bodyHost != null)
                bodyHost.Visibility = Visibility.Collapsed;
        }

        private void RunAfterPaint(Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            // The timer stops on its first tick, so the action runs once.
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
