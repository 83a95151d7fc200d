using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Syncfusion.Core.WinUI;
using Syncfusion.Licensing;
using Syncfusion.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using System.Windows.Input;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>
    /// Represents a drop-down color picker control that requires user input.
    /// </summary>
    /// <remarks>
    /// <para> A drop-down color picker is a <see cref="T:Microsoft.UI.Xaml.Controls.ContentControl" /> that invokes and opens a flyout (drop-down) when clicked by users.
    /// </para>
    /// <para>SfDropDownColorPalette displays a <see cref="T:Microsoft.UI.Xaml.Controls.Button" /> which allows users to pick a color from the <see cref="SfColorPalette.SfColorPalette"/> control.
    /// </para>
    /// <para>It also displays a chevron-down glyph, which gives users a hint regarding the drop-down in the SfDropDownColorPalette. When the <see cref="SfDropDownBase.ShowDropDownButton"/> property is set to <b>false</b>, then the drop-down button is hidden.
    /// </para>
    /// <para>You can also customize the drop-down button using the <see cref="SfDropDownBase.DropDownButtonTemplate"/> property.
    /// </para>
    /// <para>The drop-down color palette supports the following modes:
    /// <list type="bullet"><item><description><see cref="F:Syncfusion.UI.Xaml.Editors.DropDownMode.DropDown"/>: In this mode, the drop-down button is displayed inside the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.Content" /> area. Choosing on drop-down button raises the <see cref="E:Syncfusion.UI.Xaml.Editors.SfDropDownBase.DropDownOpened" /> event and opens the drop-down flyout.</description></item>
    /// <item><description><see cref="F:Syncfusion.UI.Xaml.Editors.DropDownMode.Split"/>: In this mode, two separate clickable areas are displayed. The primary area which displays the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.Content" /> and the secondary area which displays the drop-down button. Choosing the primary area raises the <see cref="M:Syncfusion.UI.Xaml.Editors.SfDropDownBase.OnPrimaryButtonClicked" /> event, and choosing on drop-down button raises the <see cref="E:Syncfusion.UI.Xaml.Editors.SfDropDownBase.DropDownOpened" /> event and opens the drop-down flyout.</description></item></list></para>
    /// <para>The <see cref="SelectedBrush" /> property is used to get or set the selected color.  The <see cref="SelectedBrushChanged" /> event is raised when the selected color is changed.  The <see cref="Command" /> property is used to bind a command to the  <see cref="SelectedBrushChanged" /> event.</para>
    /// </remarks>
    /// 
    public class SfDropDownColorPalette : SfDropDownBase
    {
        #region Fields

        /// <summary>
        /// The flyout object
        /// </summary>
        DropDownFlyout flyout;
        /// <summary>
        /// This is the palette found in the flyout content at the last opening. It is null until
        /// the first opening.
        /// </summary>
        private SfColorPalette colorPalette;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfDropDownColorPalette"/> class.
        /// </summary>
        public SfDropDownColorPalette()
        {
            // This style key replaces the one set by the base constructor, so this control uses
            // its own template.
            this.DefaultStyleKey = typeof(SfDropDownColorPalette);
            // The flyout is attached in the constructor so that the base OnApplyTemplate finds it.
            AttachFlyout();

            // Content is bound to SelectedBrush, so the button area always shows the current
            // brush.
            Binding binding = new Binding();
            binding.Path = new PropertyPath("SelectedBrush");
            binding.Source = this;
            this.SetBinding(ContentProperty, binding);

            this.Loaded += this.OnDropDownColorPickerLoaded;
            this.Unloaded += this.OnDropDownColorPickerUnloaded;
        }

        #endregion

        #region Events

        /// <summary>
        /// Represents the method that handles the selected color change.
        /// </summary>
        /// <include file='..\..\Common\SfDropDownBase/Documentation/SfDropDownColorPalette.xml' path='Events/SelectedBrushChanged[@name="Description"]'/>
        public event EventHandler<SelectedBrushChangedEventArgs>? SelectedBrushChanged;

        #endregion

        #region Dependency Property Definitions

        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Command"/> dependency property.
        /// </value>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(SfDropDownColorPalette), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SelectedBrush" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="SelectedBrush" /> dependency property.
        /// </value>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(SfDropDownColorPalette),
                new PropertyMetadata(new SolidColorBrush(Microsoft.UI.Colors.Black), OnSelectedBrushChanged));

        #endregion

        #region Dependency Property CLR Accessors

        /// <summary>
        /// Gets or sets the command to be invoked when the selected color changed.
        /// </summary>
        /// <value>
        /// The command to be invoked when the selected color changed.
        /// The default value is <c>null</c>.
        /// </value>
        /// <include file='..\..\Common\SfDropDownBase/Documentation/SfDropDownColorPalette.xml' path='SfDropDownColorPalette/Properties/Command/*'/>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected color for the drop-down content.
        /// </summary>
        /// <value>
        /// The current color.
        /// </value>
        /// <include file='..\..\Common\SfDropDownBase/Documentation/SfDropDownColorPalette.xml' path='SfDropDownColorPalette/Properties/SelectedBrush/*'/>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        #endregion

        #region Dependency Property Methods

        /// <summary>
        /// Called when [selected brush changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnSelectedBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dropDownColor = d as SfDropDownColorPalette;

            if (dropDownColor != null)
            {
                // Listeners are notified first, then the command runs if it accepts the arguments.
                // Each receives its own argument instance holding the old and new brush.
                if (dropDownColor.SelectedBrushChanged != null)
                {
                    var args = new SelectedBrushChangedEventArgs((Brush)e.OldValue, (Brush)e.NewValue);
                    dropDownColor.SelectedBrushChanged(dropDownColor, args);
                }

                if (dropDownColor.Command != null)
                {
                    var args = new SelectedBrushChangedEventArgs((Brush)e.OldValue, (Brush)e.NewValue);
                    if (dropDownColor.Command.CanExecute(args))
                    {
                        dropDownColor.Command.Execute(args);
                    }
                }

                // Every change closes the drop-down, including one made in code while it is
                // closed. In that case CloseDropDown only sets IsOpen to false.
                dropDownColor.CloseDropDown();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FrameworkElement.Loaded" /> event.        
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnDropDownColorPickerLoaded(object? sender, RoutedEventArgs e)
        {
            // The license check runs at each load, using this control's XamlRoot.
            LicenseHelper.ValidateLicense(this.XamlRoot, true, Platform.WinUI);
            // This class keeps its own reference to the same attached flyout to subscribe to
            // Opening alongside the base handlers.
            flyout = FlyoutBase.GetAttachedFlyout((FrameworkElement)this) as DropDownFlyout;

            if (flyout != null)
            {
                flyout.Opening += OnFlyoutOpening;
            }
        }


        /// <summary>
        /// Called when [flyout opening].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="object" /> instance containing the event data.</param>
        private void OnFlyoutOpening(object? sender, object e)
        {
            if (flyout.Content == null)
            {
                return;
            }

            // The palette is looked up again on every opening, so replacing the flyout content
            // between openings is picked up.
            this.colorPalette = flyout.Content as SfColorPalette;

            // If the palette is nested inside other content, the first SfColorPalette found in
            // that content's visual tree is used.
            if (this.colorPalette == null && flyout.Content is DependencyObject)
            {
                this.colorPalette = VisualTree.FindDescendant<SfColorPalette>(flyout.Content as DependencyObject);
            }

            if (this.colorPalette != null)
            {
                // The palette is synced to the current brush before it shows, so a brush set in
                // code appears as selected.
                if (this.colorPalette.SelectedBrush != this.SelectedBrush)
                {
                    this.colorPalette.SelectedBrush = this.SelectedBrush;
                }

                // Keyboard focus moves into the palette so the user can pick a color with the
                // arrow keys right away.
                this.colorPalette.Focus(FocusState.Keyboard);

                // Removing before adding keeps exactly one subscription across repeated openings.
                this.colorPalette.SelectedBrushChanged -= this.ColorPalette_SelectedBrushChanged;
                this.colorPalette.SelectedBrushChanged += this.ColorPalette_SelectedBrushChanged;
            }
        }

        private void ColorPalette_SelectedBrushChanged(object? sender, SelectedBrushChangedEventArgs e)
        {
            // A null brush from the palette is ignored, so SelectedBrush never becomes null
            // through the palette.
            if (e.NewBrush != null)
            {
                SelectedBrush = e.NewBrush;
            }
        }

        private void OnDropDownColorPickerUnloaded(object? sender, RoutedEventArgs e)
        {
            if (flyout != null)
            {
                flyout.Opening -= this.OnFlyoutOpening;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.colorPalette != null)
                {
                    this.colorPalette.SelectedBrushChanged -= this.ColorPalette_SelectedBrushChanged;
                    // The palette is disposed here along with this control, not left to the
                    // flyout.
                    this.colorPalette.Dispose();
                    this.colorPalette = null;
                }

                if (Command != null)
                {
                    Command = null;
                }

                if (this.flyout != null)
                {
                    if (flyout.Content != null)
                    {
                        // Clearing the content releases the palette instance built in
                        // AttachFlyout.
                        this.flyout.Content = null;
                    }

                    this.flyout.Opening -= this.OnFlyoutOpening;
                    this.flyout = null;
                }

                this.Loaded -= OnDropDownColorPickerLoaded;
                this.Unloaded -= this.OnDropDownColorPickerUnloaded;
            }

            // The base cleanup runs last because it still needs the base flyout and button fields.
            // Those are cleared only there.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the primary button is clicked.
        /// </summary>
        protected override void OnPrimaryButtonClicked()
        {
            base.OnPrimaryButtonClicked();
            // In Split mode the primary area re-applies the current brush through the command with
            // a null old brush. SelectedBrushChanged is not raised.
            if (DropDownMode == DropDownMode.Split && Command != null)
            {
                var args = new SelectedBrushChangedEventArgs(null, SelectedBrush);
                if (Command.CanExecute(args))
                {
                    Command.Execute(args);
                }
            }
        }

        /// <summary>
        /// Returns class-specific System.Windows.Automation.Peers.AutomationPeer subclass
        /// to associate with the SfDropDownColorPalette.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // This peer exposes the control to UI Automation.
            return new DropDownColorPaletteAutomationPeer(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Attaches the flyout.
        /// </summary>
        /// <returns></returns>
        private void AttachFlyout()
        {
            // A fresh flyout and palette are created per instance, so controls never share
            // drop-down content. The palette is borderless and 340 wide.
            var flyout = new DropDownFlyout();
            flyout.Content = new SfColorPalette()
            {
                BorderThickness = new Thickness(0),
                Width = 340
            };
            FlyoutBase.SetAttachedFlyout(this, flyout);
        }
        #endregion
    }
}
