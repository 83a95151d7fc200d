/*
 * Defines a WinUI user control with three dependency properties: an ObservableTableInRound view
 * model and two flags, ShowCompact and ShowColumnHeader. The code-behind only loads the control's
 * markup and stores these values for bindings, with no change callbacks or other logic.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class DetailedBoardResultStatusControl : UserControl
    {
        #region Fields (3)

        /// <summary>
        /// The registered name "Viewmodel" must match the wrapper property so that bindings and
        /// markup resolve to this property.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register("Viewmodel", typeof(ObservableTableInRound), typeof(DetailedBoardResultStatusControl), new PropertyMetadata(default(ObservableTableInRound)));
        /// <summary>
        /// Defaults to true, so the control starts in compact mode unless a consumer sets it to
        /// false.
        /// </summary>
        public static readonly DependencyProperty ShowCompactProperty = DependencyProperty.Register("ShowCompact", typeof(bool), typeof(DetailedBoardResultStatusControl), new PropertyMetadata(true));
        /// <summary>
        /// Also defaults to true when not set.
        /// </summary>
        public static readonly DependencyProperty ShowColumnHeaderProperty = DependencyProperty.Register("ShowColumnHeader", typeof(bool), typeof(DetailedBoardResultStatusControl), new PropertyMetadata(true));

        #endregion Fields

        #region Constructors (1)

        public DetailedBoardResultStatusControl()
        {
            // Loads the control's markup-defined content. This must run before any named elements
            // from the markup are used.
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        ///   <i>Type:</i> <see cref="bool"/><br></br>Controls the ShowCompact component </summary>
        public bool ShowCompact
        {
            // The unboxing cast relies on the property being registered with type bool.
            get { return (bool) GetValue(ShowCompactProperty); }
            set { SetValue(ShowCompactProperty, value); }
        }

        /// <summary>
        ///  <i>Type:</i> <see cref="bool"/><br></br>Controls the show 
        ///  column header property
        ///  </summary>
        public bool ShowColumnHeader
        {
            get { return (bool) GetValue(ShowColumnHeaderProperty); }
            set { SetValue(ShowColumnHeaderProperty, value); }
        }

        /// <summary>
        ///   <i>Type:</i> <see cref="ObservableTableInRound"/><br></br>from this source
        ///  the result of each board is given.
        /// </summary>
        public ObservableTableInRound Viewmodel
        {
            // Reads through the dependency property system, so a value supplied by a binding is
            // returned here.
            get { return (ObservableTableInRound) GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        #endregion Properties
    }
}
