/*
 * A WinUI settings panel that exposes its viewmodel, font sizes, button sizes and a visibility
 * flag as dependency properties, so a host page can set, style or bind them. The confirm button
 * only raises SettingsConfirmed and applies nothing itself. The full-screen checkbox passes its
 * state straight to the viewmodel's PrepareFullScreenMode.
 */
namespace BridgeTimerControls
{
    using BellaLin.Framework.WinUI.Commands;
    using BridgeTimerControls.Viewmodels;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Media;
    using System;
    using Windows.Globalization;

    using static System.Net.Mime.MediaTypeNames;
    
    public sealed partial class SettingsControl : UserControl
    {
        // Using a DependencyProperty as the backing store for Viewmodel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewmodelProperty =
           DependencyProperty.Register("Viewmodel", typeof(BridgeTimerViewmodel), typeof(SettingsControl), new PropertyMetadata(null));

        /// <summary>
        /// Each size default here, such as 24 for labels, applies until a host sets or binds its
        /// own value.
        /// </summary>
        public static readonly DependencyProperty LabelFontsizeProperty =
            DependencyProperty.Register("LabelFontsize", typeof(int), typeof(SettingsControl), new PropertyMetadata(24));

        public static readonly DependencyProperty ComboBoxItemFontsizeProperty =
            DependencyProperty.Register("ComboBoxItemFontsize", typeof(int), typeof(SettingsControl), new PropertyMetadata(28));

        public static readonly DependencyProperty BlockButtonFontsizeProperty =
            DependencyProperty.Register("BlockButtonFontsize", typeof(int), typeof(SettingsControl), new PropertyMetadata(20));

        public static readonly DependencyProperty BlockButtonHeightProperty =
            DependencyProperty.Register("BlockButtonHeight", typeof(int), typeof(SettingsControl), new PropertyMetadata(100));

        public static readonly DependencyProperty BlockButtonWidthProperty =
            DependencyProperty.Register("BlockButtonWidth", typeof(int), typeof(SettingsControl), new PropertyMetadata(140));

        public static readonly DependencyProperty ShowMiscOptionsProperty =
            DependencyProperty.Register("ShowMiscOptions", typeof(bool), typeof(SettingsControl), new PropertyMetadata(true));

        public SettingsControl()
        {
            // Loads the control's XAML markup, so named child elements exist only after this call
            // returns.
            InitializeComponent();
        }

        public BridgeTimerViewmodel Viewmodel
        {
            // Reads go through the dependency property store, so a value supplied by a binding or
            // style is returned here as object and cast back.
            get => (BridgeTimerViewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }

        public int LabelFontsize
        {
            get => (int)GetValue(LabelFontsizeProperty);
            set => SetValue(LabelFontsizeProperty, value);
        }

        public int ComboBoxItemFontsize
        {
            get => (int)GetValue(ComboBoxItemFontsizeProperty);
            set => SetValue(ComboBoxItemFontsizeProperty, value);
        }

        public int BlockButtonFontsize
        {
            get => (int)GetValue(BlockButtonFontsizeProperty);
            set => SetValue(BlockButtonFontsizeProperty, value);
        }

        public int BlockButtonHeight
        {
            get => (int)GetValue(BlockButtonHeightProperty);
            set => SetValue(BlockButtonHeightProperty, value);
        }

        public int BlockButtonWidth
        {
            get => (int)GetValue(BlockButtonWidthProperty);
            set => SetValue(BlockButtonWidthProperty, value);
        }

        public bool ShowMiscOptions
        {
            get => (bool)GetValue(ShowMiscOptionsProperty);
            set => SetValue(ShowMiscOptionsProperty, value);
        }

        /// <summary>
        /// Raised with empty arguments from the confirm button, so subscribers must do any saving
        /// or closing themselves.
        /// </summary>
        public event EventHandler? SettingsConfirmed;

        #region Event handlers

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
            => SettingsConfirmed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Checking passes true and unchecking passes false. Both handlers use Viewmodel without a
        /// null check, so it must be assigned before the checkbox is toggled.
        /// </summary>
        private void cbFullScreen_Checked(object sender, RoutedEventArgs e)
            => this.Viewmodel.PrepareFullScreenMode(true);

        private void cbFullScreen_Unchecked(object sender, RoutedEventArgs e)
            => this.Viewmodel.PrepareFullScreenMode(false);
        #endregion
    }
}
