/*
 * Keeps the scoring-group list box and its viewmodel in step: list selections are copied into the
 * viewmodel's SelectedScoringGroups, and when specific sections are in use with nothing picked,
 * the first group is selected automatically. Setting the Viewmodel dependency property moves the
 * PropertyChanged subscription from the old viewmodel to the new one, so the auto-selection
 * re-runs when ScoringGroups is replaced. Auto-selection also runs on load and when the
 * specific-sections option is checked.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System.Linq;

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// Export handrecords control.
    /// </summary>
    public sealed partial class HandrecordExportControl : UserControl
    {
        #region Properties
        /// <summary>
        /// Gets or sets the viewmodel.
        /// </summary>
        /// <value>The viewmodel.</value>
        public ExportHandrecordsViewmodel Viewmodel
        {
            get { return (ExportHandrecordsViewmodel)GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        /// <summary>
        /// Identifies the Viewmodel dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register(nameof(Viewmodel), typeof(ExportHandrecordsViewmodel),
            typeof(HandrecordExportControl), new PropertyMetadata(null, OnViewmodelChanged));
        #endregion Properties
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HandrecordExportControl"/> class.
        /// </summary>
        public HandrecordExportControl()
        {
            InitializeComponent();
            // Deferred to Loaded because the list box may have no items yet while the constructor
            // runs.
            Loaded += (_, _) => SelectFirstScoringGroupIfNone();
        }
        #endregion Constructors
        #region Methods
        static void OnViewmodelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (HandrecordExportControl)d;
            // Unsubscribing stops a replaced viewmodel from still driving this control.
            if (e.OldValue is ExportHandrecordsViewmodel oldVm)
                oldVm.PropertyChanged -= control.Viewmodel_PropertyChanged;
            if (e.NewValue is ExportHandrecordsViewmodel newVm)
                newVm.PropertyChanged += control.Viewmodel_PropertyChanged;
        }

        void Viewmodel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The selection is queued on the dispatcher so it runs after the current work, giving
            // the list box a chance to pick up the new collection before its items are counted.
            if (e.PropertyName == nameof(ExportHandrecordsViewmodel.ScoringGroups))
                DispatcherQueue.TryEnqueue(SelectFirstScoringGroupIfNone);
        }

        void lbScoringGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not ListBox lb)
                return;
            // Builds a new list, so the viewmodel gets its own collection of the current
            // selection.
            var selected = lb.SelectedItems.Cast<ObservableScoringGroup>().ToList();
            Viewmodel.SelectedScoringGroups = selected;
        }

        void rbSpecificSections_Checked(object sender, RoutedEventArgs e)
        {
            SelectFirstScoringGroupIfNone();
        }

        void SelectFirstScoringGroupIfNone()
        {
            // Returns while no viewmodel is set or all sections are chosen. Otherwise setting
            // SelectedIndex to 0 raises SelectionChanged, which pushes that one group into the
            // viewmodel.
            if (Viewmodel == null || Viewmodel.SelectAllSections)
                return;
            // Nothing selected: select first item so user can export without choosing
            if (lbScoringGroups.SelectedItems.Count == 0 && lbScoringGroups.Items.Count > 0)
                lbScoringGroups.SelectedIndex = 0;
        }
        #endregion Methods
    }
}
