/*
 * Keeps a scoring-group list box and an import viewmodel in step. Each selection change pushes the
 * full set of selected groups into the viewmodel. When all sections are not selected, the first
 * group is picked if nothing is selected yet. That check runs on load, when the specific-sections
 * option is checked, and after the viewmodel reports new ScoringGroups.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.ComponentModel;
using System.Linq;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class HandrecordImportControl : UserControl
    {
        private ImportHandrecordsViewmodel _viewmodel;

        public HandrecordImportControl()
        {
            InitializeComponent();
            Loaded += (_, _) => SelectFirstScoringGroupIfNone();
        }

        public ImportHandrecordsViewmodel Viewmodel
        {
            get => _viewmodel;
            set
            {
                // Unsubscribing from the replaced viewmodel stops its change notifications from
                // reaching this control.
                if (_viewmodel != null) _viewmodel.PropertyChanged -= Viewmodel_PropertyChanged;
                _viewmodel = value;
                if (_viewmodel != null) _viewmodel.PropertyChanged += Viewmodel_PropertyChanged;
            }
        }

        private void Viewmodel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The selection check is queued on the dispatcher rather than run inside the change
            // notification.
            if (e.PropertyName == nameof(ImportHandrecordsViewmodel.ScoringGroups))
                DispatcherQueue.TryEnqueue(SelectFirstScoringGroupIfNone);
        }

        private void lbScoringGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not ListBox lb) return;
            var selectedGroups = lb.SelectedItems.Cast<ObservableScoringGroup>().ToList();
            // Replaces the whole list each time, so clearing the selection gives an empty list.
            Viewmodel.SelectedScoringGroups = selectedGroups;
        }

        private void rbSpecificSections_Checked(object sender, RoutedEventArgs e)
        {
            SelectFirstScoringGroupIfNone();
        }

        private void SelectFirstScoringGroupIfNone()
        {
            // With all sections selected, no group is forced into the selection.
            if (Viewmodel == null || Viewmodel.SelectAllSections) return;
            if (lbScoringGroups.SelectedItems.Count == 0 && lbScoringGroups.Items.Count > 0)
                lbScoringGroups.SelectedIndex = 0;
        }
    }
}
