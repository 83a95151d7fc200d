/*
 * A user control that takes an ObservableTableInRound viewmodel and two boolean switches as
 * dependency properties, so XAML bindings and code read and write the same stored values through
 * the CLR wrappers. Two event handlers serve its XAML: one creates the compact detail element the
 * first time its flyout opens, the other sets a hand cursor when the pointer enters the expand
 * button.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class BoardResultsStatusControl : UserControl
    {
        public BoardResultsStatusControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until a host sets or binds it, since the registered default is the type's default.
        /// </summary>
        public ObservableTableInRound Viewmodel
        {
            get { return (ObservableTableInRound)GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        /// <summary>
        /// Defaults to true, as does ShowColumnHeader, from the PropertyMetadata each is registered
        /// with below.
        /// </summary>
        public bool ShowCompact
        {
            get { return (bool)GetValue(ShowCompactProperty); }
            set { SetValue(ShowCompactProperty, value); }
        }

        public bool ShowColumnHeader
        {
            get { return (bool)GetValue(ShowColumnHeaderProperty); }
            set { SetValue(ShowColumnHeaderProperty, value); }
        }

        /// <summary>
        /// Viewmodel Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(Viewmodel), typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableTableInRound), typeof(global::BellaLin.BCS.UI.Controls.BoardResultsStatusControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::BellaLin.BCS.UI.Viewmodels.ObservableTableInRound)));

        /// <summary>
        /// ShowCompact Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ShowCompactProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(ShowCompact), typeof(global::System.Boolean), typeof(global::BellaLin.BCS.UI.Controls.BoardResultsStatusControl), new global::Microsoft.UI.Xaml.PropertyMetadata(true));

        /// <summary>
        /// ShowColumnHeader Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ShowColumnHeaderProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(ShowColumnHeader), typeof(global::System.Boolean), typeof(global::BellaLin.BCS.UI.Controls.BoardResultsStatusControl), new global::Microsoft.UI.Xaml.PropertyMetadata(true));

        private void CompactDetailFlyout_Opening(object sender, object e)
        {
            // The field stays null until the element is created, so FindName is asked to create it
            // by name before the flyout shows; once the field is set, later openings skip the
            // lookup.
            if (ctrCompactDetail == null)
            {
                FindName("ctrCompactDetail");
            }
        }

        private void btnExpand_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // The handler acts only when the sender is a PointerButton; for any other sender the
            // as cast yields null and nothing happens.
            PointerButton button = sender as PointerButton;
            if (button != null)
            {
                button.ChangeCursor(InputSystemCursor.Create(InputSystemCursorShape.Hand));
            }
        }
    }
}
