/*
 * Code-behind for a WinUI control that edits a bridge timer through a wrapper viewmodel held in a
 * dependency property. Assigning a non-null viewmodel subscribes to its FilePickerClosed event so
 * the flyout attached to the timer display is shown again. A settings request from a display
 * control opens that control's attached flyout, and closing the flyout calls CloseSettings on the
 * inner timer viewmodel. The section range text box is kept in upper case.
 */
using BellaLin.Framework.WinUI.Controls;
using BellaLin.BCS.UI.Viewmodels;
using BridgeTimerControls;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// An editor control for a Bridgetimer.
    /// </summary>
    public sealed partial class BridgeTimerEditControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BridgeTimerEditControl"/> class.
        /// </summary>
        public BridgeTimerEditControl()
        {
            InitializeComponent();
        }



        public BridgeTimerWrapperViewmodel Viewmodel
        {
            get { return (BridgeTimerWrapperViewmodel)GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Viewmodel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register("Viewmodel", typeof(BridgeTimerWrapperViewmodel), typeof(BridgeTimerEditControl), new PropertyMetadata(null, OnViewmodelChanged));

        private static void OnViewmodelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as BridgeTimerEditControl;
            // Returns without subscribing when the viewmodel is cleared to null or the sender is
            // not this control type.
            if (control?.Viewmodel is null)
            {
                return;
            }

            // A new handler is added each time a non-null viewmodel is assigned.
            control.Viewmodel.FilePickerClosed += (s, a) =>
            {
                FlyoutBase.ShowAttachedFlyout(control.ctlBridgeTimerDisplay);
            };
        }

        private void SettingsControl_SettingsConfirmed(object sender, System.EventArgs e)
        {
        }

        private void DisplayControl_SettingsRequested(object sender, System.EventArgs e)
        {
            DisplayControl ctl = sender as DisplayControl;

            // Opens the flyout attached to whichever display control raised the request.
            FlyoutBase.ShowAttachedFlyout(ctl);
        }

        private void tbSectionRange_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox t = sender as TextBox;
            if (t != null)
            {
                // Replacing Text moves the caret, so its position is saved and restored; for
                // example, "1a-3" with the caret at 2 becomes "1A-3" with the caret still at 2.
                int cursorPosition = t.SelectionStart;
                t.Text = t.Text.ToUpper();
                t.SelectionStart = cursorPosition;
            }
        }

        private void CloseableFlyout_Closed(object sender, object e)
        {
            // Closing the flyout by any means ends the settings session on the wrapped timer
            // viewmodel.
            Viewmodel.BridgeTimerViewmodel.CloseSettings();
        }
    }
}
