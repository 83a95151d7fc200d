/*
 * A pill strip for choosing one scoring group, or every group together, whose hand records are
 * published through SelectedHandrecords. Setting ScoringGroups hooks its CollectionChanged event
 * and each group's PropertyChanged event. Any later change to the collection, or to a group's
 * ObservableHandrecords, rebuilds the pills and keeps the previous selection where it can. A
 * tapped pill is highlighted at once, and its records are swapped in only after a short timer,
 * with a busy indicator in between. The eye pill toggles IsRevealed on the shown records; its
 * background depends on RevealAll and on the hover flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Controls
{
    [SuppressMessage("Maintainability", "CA1515:Consider making public types internal", Justification = "Gets used in XAML")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1601:Elements should be documented", Justification = "Ignore")]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1642:Constructor summary documentation should begin with standard text", Justification = "Ignore")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Ignore")]
    public sealed partial class HandrecordsControl : UserControl
    {
        /// <summary>
        /// Replacing the whole collection fires OnScoringGroupsChanged. Adding or removing items
        /// inside it is caught separately through its CollectionChanged event. The default is null.
        /// </summary>
        public static readonly DependencyProperty ScoringGroupsProperty =
            DependencyProperty.Register(
                nameof(ScoringGroups),
                typeof(RangeObservableCollection<ObservableScoringGroup>),
                typeof(HandrecordsControl),
                new PropertyMetadata(null, OnScoringGroupsChanged));

        /// <summary>
        /// No change callback is registered. The control itself writes this value in RebuildPills
        /// and ApplyGroupContent, and bound consumers read it.
        /// </summary>
        public static readonly DependencyProperty SelectedHandrecordsProperty =
            DependencyProperty.Register(
                nameof(SelectedHandrecords),
                typeof(IEnumerable<ObservableHandrecord>),
                typeof(HandrecordsControl),
                new PropertyMetadata(new List<ObservableHandrecord>()));

        /// <summary>
        /// Set by the eye pill and read when content changes. It has no change callback, so setting
        /// it from outside does not repaint the eye pill until the next tap or hover.
        /// </summary>
        public static readonly DependencyProperty RevealAllProperty =
            DependencyProperty.Register(
                nameof(RevealAll),
                typeof(bool),
                typeof(HandrecordsControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty HideDoubleDummyProperty =
            DependencyProperty.Register(
                nameof(HideDoubleDummy),
                typeof(bool),
                typeof(HandrecordsControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Cleared and refilled in place rather than replaced, so anything bound to this instance
        /// sees each rebuild.
        /// </summary>
        public ObservableCollection<ScoringGroupPill> Pills { get; } = [];

        /// <summary>
        /// True between PointerEntered and PointerExited on the eye pill. It matters only while
        /// RevealAll is false.
        /// </summary>
        private bool _eyeHovered;
        /// <summary>
        /// The groups that currently hold OnScoringGroupPropertyChanged. Keeping them here lets the
        /// handler be removed even after ScoringGroups has changed or been replaced.
        /// </summary>
        private readonly List<ObservableScoringGroup> _subscribedGroups = [];

        public HandrecordsControl()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent so that eyeRevealPill exists. With the defaults
            // (RevealAll false, not hovered) the background resolves to null.
            UpdateEyeRevealBackground();
        }

        public RangeObservableCollection<ObservableScoringGroup> ScoringGroups
        {
            get => (RangeObservableCollection<ObservableScoringGroup>)GetValue(ScoringGroupsProperty);
            set => this.SetValue(ScoringGroupsProperty, value);
        }

        public IEnumerable<ObservableHandrecord> SelectedHandrecords
        {
            get => (IEnumerable<ObservableHandrecord>)GetValue(SelectedHandrecordsProperty);
            set => SetValue(SelectedHandrecordsProperty, value);
        }

        public bool RevealAll
        {
            get => (bool)GetValue(RevealAllProperty);
            set => SetValue(RevealAllProperty, value);
        }

        public bool HideDoubleDummy
        {
            get => (bool)GetValue(HideDoubleDummyProperty);
            set => SetValue(HideDoubleDummyProperty, value);
        }

        private static void OnScoringGroupsChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is not HandrecordsControl control)
            {
                return;
            }

            // The handler moves from the old collection to the new one, so only the current
            // collection triggers rebuilds. A null or non-observable new value leaves nothing
            // subscribed.
            if (e.OldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= control.OnScoringGroupsCollectionChanged;
            }

            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += control.OnScoringGroupsCollectionChanged;
            }

            // Groups are resubscribed before the pills are rebuilt, so the new set of groups is
            // already being watched.
            control.SubscribeToGroupChanges();
            control.RebuildPills();
        }

        private void OnScoringGroupsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Every kind of collection change (add, remove, reset) resubscribes the whole set
            // instead of inspecting e.
            this.SubscribeToGroupChanges();
            this.RebuildPills();
        }

        private void SubscribeToGroupChanges()
        {
            // Unsubscribe from the old groups.
            foreach (ObservableScoringGroup group in _subscribedGroups)
            {
                // Removing every handler first means a group present both before and after is
                // never subscribed twice.
                group.PropertyChanged -= OnScoringGroupPropertyChanged;
            }

            _subscribedGroups.Clear();

            // Subscribe to ScoringGroups.
            foreach (ObservableScoringGroup group in ScoringGroups ?? Enumerable.Empty<ObservableScoringGroup>())
            {
                group.PropertyChanged += OnScoringGroupPropertyChanged;
                _subscribedGroups.Add(group);
            }
        }

        private void OnScoringGroupPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only this property is handled, because it can change HasHandrecords and therefore
            // whether the group gets a pill at all.
            if (e.PropertyName == nameof(ObservableScoringGroup.ObservableHandrecords))
            {
                this.RebuildPills();
            }
        }

        private void RebuildPills()
        {
            // Remember the current selection plus whether "All" was selected,
            // before we tear the pills down.
            ScoringGroupPill? previousSelected = Pills.FirstOrDefault(p => p.IsSelected);
            // Captured before Pills.Clear, which discards the old pills and their IsSelected
            // state.
            ObservableScoringGroup? previousGroup = previousSelected?.Group;
            bool previousWasAll = previousSelected?.IsAll ?? false;

            Pills.Clear();

            // Groups without records get no pill. Example: three groups, one of them empty, give
            // the all pill plus two group pills.
            List<ObservableScoringGroup> groups = ScoringGroups?
                .Where(g => g.HasHandrecords)
                .ToList() ?? new List<ObservableScoringGroup>();

            // Add the "all groups" pill first whenever data is available.
            if (groups.Count > 0)
            {
                // Added only when at least one group has records, so with no data the strip is
                // empty.
                Pills.Add(new ScoringGroupPill(null));
            }

            foreach (ObservableScoringGroup group in groups)
            {
                Pills.Add(new ScoringGroupPill(group));
            }

            // Auto-select priority:
            //   1. The "all" pill when it was previously selected.
            //   2. The pill whose group matched the previously selected group.
            //   3. The first pill (which is the "all" pill whenever it exists).
            ScoringGroupPill? selectedPill = null;
            if (previousWasAll)
            {
                selectedPill = Pills.FirstOrDefault(p => p.IsAll);
            }
            else if (previousGroup != null)
            {
                // Matches the remembered group with ==. If that group now has no records, no pill
                // matches.
                selectedPill = Pills.FirstOrDefault(p => p.Group == previousGroup);
            }

            // Fallback, reached for example when the previous group vanished or nothing was
            // selected before. The result is the first pill, which is the all pill added above.
            selectedPill ??= Pills.FirstOrDefault();

            if (selectedPill != null)
            {
                SelectGroup(selectedPill);
            }
            else
            {
                // Still update SelectedHandrecords so hand renderings clear.
                SelectedHandrecords = new List<ObservableHandrecord>();
            }
        }

        private void SelectGroup(ScoringGroupPill pill)
        {
            // Runs synchronously with no busy indicator, unlike the tap path.
            SelectGroupVisual(pill);
            ApplyGroupContent(pill);
        }

        /// <summary>
        /// Instantly update the pill visuals so the source group is visible before
        /// the (possibly expensive) GridView content swap is performed.
        /// </summary>
        private void SelectGroupVisual(ScoringGroupPill pill)
        {
            foreach (ScoringGroupPill p in Pills)
            {
                p.IsSelected = ReferenceEquals(p, pill);
            }
        }

        private void ApplyGroupContent(ScoringGroupPill pill)
        {
            // The all pill flattens every group's records into a new list. Example: groups with 2
            // and 3 records give a list of 5. A single group's own ObservableHandrecords
            // collection is assigned directly instead.
            SelectedHandrecords = pill.IsAll
                ? ScoringGroups?.SelectMany(g => g.ObservableHandrecords).ToList() ?? []
                : pill.Group!.ObservableHandrecords;

            // If reveal all is active we must apply it now that records change
            if (RevealAll)
            {
                // This only reveals. With RevealAll false, the records keep whatever IsRevealed
                // state they already had.
                foreach (ObservableHandrecord r in SelectedHandrecords!)
                {
                    r.IsRevealed = true;
                }
            }
        }

        private void GroupPill_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The tapped element's DataContext is the pill it renders. Any other sender is
            // ignored.
            if ((sender as FrameworkElement)?.DataContext is not ScoringGroupPill pill)
            {
                return;
            }

            // Visual feedback first.
            this.SelectGroupVisual(pill);

            // Show busy indicator before the costly content swap.
            this.SetBusy(true);

            // Wait for the next paint to ensure the ProgressBar is rendered before we regenerate the GridView content.
            this.RunAfterPaint(() =>
            {
                // Runs on the timer tick, after the busy state has had a chance to render.
                // Clearing busy is queued at low priority, so it runs after other pending UI work
                // such as layout of the new content.
                this.ApplyGroupContent(pill);

                // Re‑enable the GridView after the new content is in place.
                this.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, () => this.SetBusy(false));
            });
        }

        private void SetBusy(bool busy)
        {
            // Both named elements are checked for null before use.
            if (this.pbBusy != null)
            {
                this.pbBusy.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
            }

            if (this.gvHandrecords != null)
            {
                // The grid is dimmed rather than hidden, so the old content stays visible until
                // the swap.
                this.gvHandrecords.Opacity = busy ? 0.55 : 1.0;
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> after the UI has painted at least once.
        /// </summary>
        private void RunAfterPaint(Action action)
        {
            // One‑shot dispatcher timer fires after the next render pass.
            DispatcherTimer timer = new()
            {
                Interval = TimeSpan.FromMilliseconds(50),
            };
            // The timer stops before the action runs, so the action fires only once. The 50 ms
            // interval is a timer delay, not a render callback.
            timer.Tick += (_, __) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }

        private void RevealAllPill_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // Snapshotted to a list so the records are enumerated once for both the check and the
            // loop.
            List<ObservableHandrecord> records = this.SelectedHandrecords?.ToList() ?? [];
            if (records.Count == 0)
            {
                return;
            }

            // If no handrecord is revealed, reveal all handrecords; otherwise hide all.
            bool shouldReveal = !records.Any(h => h.IsRevealed);
            // Example: three records, one of them revealed, so shouldReveal is false and all three
            // are hidden. If none were revealed, all three would be revealed.
            foreach (ObservableHandrecord h in records)
            {
                h.IsRevealed = shouldReveal;
            }

            // Remembered so that later group switches in ApplyGroupContent reveal the new records
            // as well.
            this.RevealAll = shouldReveal;
            this.UpdateEyeRevealBackground();
        }

        private void RevealAllPill_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // Hover only colours the eye pill while RevealAll is false.
            _eyeHovered = true;
            this.UpdateEyeRevealBackground();
        }

        private void RevealAllPill_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            _eyeHovered = false;
            this.UpdateEyeRevealBackground();
        }

        private void UpdateEyeRevealBackground()
        {
            // The pill may not exist yet; with no pill there is nothing to paint.
            if (eyeRevealPill == null)
            {
                return;
            }

            // RevealAll takes precedence over hover. With neither set, the key is null and the
            // background is cleared.
            string? key = RevealAll
                ? "BcsNavyBrush"
                : _eyeHovered ? "BcsTreeHoverBackgroundBrush" : null;
            // A key missing from the application resources, or a resource that is not a Brush,
            // also yields a null background.
            eyeRevealPill.Background = key != null && Application.Current.Resources.TryGetValue(key, out object? brush)
                ? brush as Brush
                : null;
        }
    }
}
