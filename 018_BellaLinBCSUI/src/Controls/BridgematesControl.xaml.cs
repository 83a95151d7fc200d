/*
 * Handles user actions for a view bound to a BridgematesViewmodel, exposed as the Viewmodel
 * dependency property alongside three boolean flags. Header click handlers flip expansion flags on
 * the session or section node bound to the clicked button, or the TdCallsExpanded flag on the
 * Viewmodel. Offline clicks send either one BridgemateViewmodel or every table of a section to the
 * Viewmodel's ToggleOfflineModeAsync. The offline menu recomputes each item's enabled state each
 * time it opens. The TD calls and offline handlers do nothing until the host has set Viewmodel.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class BridgematesControl : UserControl
    {
        /// <summary>
        /// The default is null, so every handler that uses Viewmodel checks for null first.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register(nameof(Viewmodel), typeof(BridgematesViewmodel), typeof(BridgematesControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CanUseBridgematesInOfflineModeProperty =
            DependencyProperty.Register(nameof(CanUseBridgematesInOfflineMode), typeof(bool), typeof(BridgematesControl),
                new PropertyMetadata(false));

        /// <summary>
        /// This flag defaults to true, while the other two flags default to false.
        /// </summary>
        public static readonly DependencyProperty CannotActivatePagerCallsProperty =
            DependencyProperty.Register(nameof(CannotActivatePagerCalls), typeof(bool), typeof(BridgematesControl),
                new PropertyMetadata(true));

        public static readonly DependencyProperty CanSelectAllProperty =
            DependencyProperty.Register(nameof(CanSelectAll), typeof(bool), typeof(BridgematesControl),
                new PropertyMetadata(false));

        public BridgematesControl()
        {
            InitializeComponent();
        }

        public BridgematesViewmodel Viewmodel
        {
            get => (BridgematesViewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }

        public bool CanUseBridgematesInOfflineMode
        {
            get => (bool)GetValue(CanUseBridgematesInOfflineModeProperty);
            set => SetValue(CanUseBridgematesInOfflineModeProperty, value);
        }

        public bool CannotActivatePagerCalls
        {
            get => (bool)GetValue(CannotActivatePagerCallsProperty);
            set => SetValue(CannotActivatePagerCallsProperty, value);
        }

        public bool CanSelectAll
        {
            get => (bool)GetValue(CanSelectAllProperty);
            set => SetValue(CanSelectAllProperty, value);
        }

        private void SessionHeader_Click(object sender, RoutedEventArgs e)
        {
            // The node comes from the button's DataContext, so a click on a button bound to
            // anything other than a session node is ignored.
            if (sender is Button btn && btn.DataContext is BridgemateSessionNode node)
            {
                node.IsExpanded = !node.IsExpanded;
            }
        }

        private void SectionHeader_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.DataContext is BridgemateSectionNode node)
            {
                node.IsExpanded = !node.IsExpanded;
            }
        }

        private void TdCallsHeader_Click(object sender, RoutedEventArgs e)
        {
            // There is no node here: the TD calls group keeps its expansion state on the Viewmodel
            // itself.
            if (Viewmodel != null)
                Viewmodel.TdCallsExpanded = !Viewmodel.TdCallsExpanded;
        }

        /// <summary>
        /// The handler is async void because event handlers must return void, so an exception from
        /// the awaited toggle surfaces on the UI thread's context.
        /// </summary>
        private async void BridgemateOffline_Click(object sender, RoutedEventArgs e)
        {
            if (Viewmodel == null) return;

            if (sender is FrameworkElement fe && fe.DataContext is BridgemateViewmodel bm)
            {
                // The single item is wrapped in a one-element array so that items and whole
                // sections share the same ToggleOfflineModeAsync call.
                await Viewmodel.ToggleOfflineModeAsync(new[] { bm });
            }
        }

        private async void SectionOffline_Click(object sender, RoutedEventArgs e)
        {
            if (Viewmodel == null) return;

            if (sender is FrameworkElement fe && fe.DataContext is BridgemateSectionNode section)
            {
                // The section's whole Tables collection is passed in a single call, so all its
                // entries are toggled together.
                await Viewmodel.ToggleOfflineModeAsync(section.Tables);
            }
        }

        private void OfflineMenu_Opening(object sender, object e)
        {
            if (sender is not MenuFlyout flyout) return;

            foreach (var item in flyout.Items)
            {
                // Only items tagged "offline" are touched; all other items keep whatever enabled
                // state they already have.
                if (item is not MenuFlyoutItem menuItem || menuItem.Tag as string != "offline")
                    continue;

                // The enabled state depends on what the item is bound to. A BridgemateViewmodel
                // uses its own CanUseOfflineMode, and a section uses CanToggleOffline. Anything
                // else falls back to the Viewmodel's flag, which gives false when Viewmodel is
                // null.
                menuItem.IsEnabled = menuItem.DataContext switch
                {
                    BridgemateViewmodel bm => bm.CanUseOfflineMode,
                    BridgemateSectionNode section => section.CanToggleOffline,
                    _ => Viewmodel?.CanUseOfflineMode ?? false
                };
            }
        }
    }
}
