/*
 * A button for the ribbon whose look follows a size mode that the ribbon assigns through
 * IRibbonElement.ActiveSizeMode, shown as the SmallMode, NormalMode or LargeMode visual state.
 * Before a state is applied, the assigned mode is checked against the AllowedSizeModes flags and
 * moved to an allowed mode if needed. Visual states are applied only once the button is loaded;
 * the Loaded handler applies the first one. Clone copies the button's public read-write properties
 * by reflection into a new RibbonButton, rebuilding icons and binding some properties back to this
 * button instead of copying them.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Drawing;
using System.Reflection;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Data;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the button control to use in <see cref="SfRibbon"/>
    /// </summary>
    public class RibbonButton : Button, IRibbonElement, IRibbonItem
    {
        /// <summary>
        /// Identifies the <see cref="RibbonButton.Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(IconElement), typeof(RibbonButton), new PropertyMetadata(null));
        
        /// <summary>
        /// Identifies the <see cref="RibbonButton.DisplayOptions"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayOptionsProperty =
            DependencyProperty.Register("DisplayOptions", typeof(DisplayOptions), typeof(RibbonButton), new PropertyMetadata(DisplayOptions.Simplified));
        
        /// <summary>
        /// Identifies the <see cref="RibbonButton.AllowedSizeModes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowedSizeModesProperty =
            DependencyProperty.Register("AllowedSizeModes", typeof(RibbonElementSizeModes), typeof(RibbonButton),
            new PropertyMetadata(RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large, OnAllowedSizeModesChanged));
        
        /// <summary>
        /// Identifies the <see cref="RibbonButton.ScreenTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScreenTipProperty =
            DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonButton), new PropertyMetadata(null, OnScreenTipChanged));
        
        /// <summary>
        /// Backing value for IRibbonElement.ActiveSizeMode; it keeps the enum's default until the
        /// ribbon or ValidateActiveSizeMode assigns another mode.
        /// </summary>
        SizeMode activeSizeMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButton"/> class.
        /// </summary>
        public RibbonButton()
        {
            this.DefaultStyleKey = typeof(RibbonButton);
            // Every new button starts with a FontIcon holding a fixed glyph, so Icon is not null
            // unless a caller sets it to null.
            this.Icon = new FontIcon() { Glyph = "\uEA3A" };
            // A mode may be assigned before the button is loaded, when UpdateVisualState returns
            // early; the Loaded handler applies the pending state.
            this.Loaded += RibbonButtonLoaded;
        }

        /// <summary>
        /// Gets or sets the icon to use in the <see cref="RibbonButton"/>.
        /// </summary>
        public IconElement Icon
        {
            get => (IconElement)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="DisplayOptions"/> that will be used to format the content of this <see cref="RibbonButton"/>.
        /// </summary>
        public DisplayOptions DisplayOptions
        {
            get => (DisplayOptions)GetValue(DisplayOptionsProperty);
            set => SetValue(DisplayOptionsProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="RibbonElementSizeModes"/> as allowed size modes of this <see cref="RibbonButton"/>.
        /// </summary>
        public RibbonElementSizeModes AllowedSizeModes
        {
            get => (RibbonElementSizeModes)GetValue(AllowedSizeModesProperty);
            set => SetValue(AllowedSizeModesProperty, value);
        }

        /// <summary>
        /// Explicit interface member, so the size mode can only be set through an IRibbonElement
        /// reference and is not a public property of the button.
        /// </summary>
        SizeMode IRibbonElement.ActiveSizeMode
        {
            get
            {
                return activeSizeMode;
            }
            set
            {
                // Assigning the mode it already has does nothing; a real change re-runs validation
                // and the visual state update.
                if (activeSizeMode != value)
                {
                    activeSizeMode = value;
                    this.OnActiveSizeModePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ScreenTip"/> at this <see cref="RibbonButton"/>.
        /// </summary>
        public ScreenTip ScreenTip
        {
            get => (ScreenTip)GetValue(ScreenTipProperty);
            set => SetValue(ScreenTipProperty, value);
        }

        /// <inheritdoc/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonButtonAutomationPeer(this);
        }

        private void RibbonButtonLoaded(object sender, RoutedEventArgs e)
        {
            UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // Before Loaded the template may not be ready, so the state change is left for
            // RibbonButtonLoaded.
            if (!this.IsLoaded)
            {
                return;
            }

            // Validation runs first, so the state picked below is never a mode that
            // AllowedSizeModes rules out while an allowed one exists. If it changes the mode, the
            // setter re-enters this method with the new mode, and that inner call finds the mode
            // allowed and applies its state.
            this.ValidateActiveSizeMode();

            // Any SizeMode value other than these three changes no visual state.
            switch (activeSizeMode)
            {
                case SizeMode.Small:
                    {
                        VisualStateManager.GoToState(this, "SmallMode", false);
                        break;
                    }

                case SizeMode.Normal:
                    {
                        VisualStateManager.GoToState(this, "NormalMode", false);
                        break;
                    }

                case SizeMode.Large:
                    {
                        VisualStateManager.GoToState(this, "LargeMode", false);
                        break;
                    }
            }
        }

        private void OnActiveSizeModePropertyChanged()
        {
            this.UpdateVisualState();
        }

        /// <summary>
        /// Only validation is needed here: if the current mode is still allowed nothing changes,
        /// and if it is not, the setter moves it and updates the visual state itself.
        /// </summary>
        private static void OnAllowedSizeModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonButton ribbonButton = d as RibbonButton;
            ribbonButton.ValidateActiveSizeMode();
        }

        /// <summary>
        /// Moves a disallowed active mode to an allowed one. From Small, Large is tried before
        /// Normal; from Normal, Large before Small; from Large, Normal before Small. Example:
        /// active Small with AllowedSizeModes Normal | Large becomes Large, not Normal. If no flag
        /// is set, the mode stays as it is.
        /// </summary>
        private void ValidateActiveSizeMode()
        {
            IRibbonElement ribbonElement = this as IRibbonElement;
            if (ribbonElement.ActiveSizeMode == SizeMode.Small)
            {
                if ((!this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small)))
                {
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Large;
                    }
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Normal;
                    }
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Normal)
            {
                if ((!this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal)))
                {
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Large;
                    }
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Small;
                    }
                }
            }
            else if (ribbonElement.ActiveSizeMode == SizeMode.Large)
            {
                if ((!this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large)))
                {
                    // From Large the nearest smaller mode is preferred, so Large with Small |
                    // Normal allowed becomes Normal.
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Normal;
                    }
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                    {
                        ribbonElement.ActiveSizeMode = SizeMode.Small;
                    }
                }
            }
        }

        /// <summary>
        /// Only a non-null ScreenTip is handed to ToolTipService as the button's tooltip.
        /// </summary>
        private void OnScreenTipCalled()
        {
            if (this.ScreenTip != null)
            {
                ToolTipService.SetToolTip(this, this.ScreenTip);
            }
        }

        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonButton ribbonButton = d as RibbonButton;
            ribbonButton.OnScreenTipCalled();
        }

        /// <summary>
        /// Builds a new icon of the same kind as the button's Icon, because one UI element can have
        /// only one parent in the visual tree and so cannot be shared with a clone. Only
        /// SymbolIcon, FontIcon and BitmapIcon are recognised; any other icon type, or a null Icon,
        /// yields null.
        /// </summary>
        private static IconElement GetIcon(RibbonButton ribbonItem)
        {
            IconElement icon = null;
            SymbolIcon newIcon = ribbonItem.Icon as SymbolIcon;
            if (newIcon != null)
            {
                // Every rebuilt icon gets a fixed 20 by 20 size, whatever size the source icon
                // had.
                icon = new SymbolIcon(newIcon.Symbol) { Height = 20, Width = 20 };
            }
            else
            {
                FontIcon fonticon = ribbonItem.Icon as FontIcon;
                if (fonticon != null)
                {
                    icon = new FontIcon() { FontFamily = fonticon.FontFamily, Glyph = fonticon.Glyph, Height = 20, Width = 20 };
                }
                else
                {
                    BitmapIcon bitmapIcon = ribbonItem.Icon as BitmapIcon;
                    if (bitmapIcon != null)
                    {
                        icon = new BitmapIcon() { UriSource = bitmapIcon.UriSource, Height = 20, Width = 20 };
                    }
                }
            }

            return icon;
        }

        /// <inheritdoc/>
        FrameworkElement IRibbonItem.Clone()
        {
            // The clone is built through the normal constructor, so it has its own default icon
            // and Loaded handler before any property is copied.
            RibbonButton ribbonButton = new RibbonButton();
            // Only public instance properties of the runtime type are visited. Properties that a
            // derived type adds have no match on the plain RibbonButton, so the null check below
            // skips them.
            foreach (var propertyItem in this.GetType().GetProperties())
            {
                if (propertyItem.CanRead && propertyItem.CanWrite)
                {
                    var name = propertyItem.Name;
                    var value = propertyItem.GetValue(this);
                    var targetPropertyInfo = ribbonButton.GetType().GetProperty(name);
                    if (targetPropertyInfo != null && targetPropertyInfo.CanWrite)
                    {
                        // A setter that throws surfaces through reflection as
                        // TargetInvocationException; it is caught so that one failing property is
                        // skipped and copying goes on with the rest.
                        try
                        {
                            // These layout, transform and theme properties are left at the clone's
                            // defaults and never copied.
                            if (name == "RequestedTheme" || name == "Projection" || name == "RenderTransform" || name == "RenderTransformOrigin" || name == "Transform3D")
                            {
                                continue;
                            }

                            // A System.Drawing.Color value is unboxed and assigned to the clone.
                            if (propertyItem.PropertyType == typeof(Color))
                            {
                                targetPropertyInfo.SetValue(ribbonButton, (Color)value);
                            }
                            else if (propertyItem.PropertyType == typeof(IconElement))
                            {
                                // Every IconElement property gets a newly built icon from GetIcon
                                // instead of the original element, which would already have a
                                // parent.
                                targetPropertyInfo.SetValue(ribbonButton, GetIcon(this as RibbonButton));
                            }
                            else if (name == "Foreground")
                            {
                                // Foreground is bound two-way to this button instead of copied, so
                                // a later change to either button's Foreground reaches the other.
                                ribbonButton.SetBinding(Control.ForegroundProperty, new Binding() { Path = new PropertyPath(name), Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
                            }
                            else if (name == "Tag")
                            {
                                // The clone's Tag holds the original button, so code handling the
                                // clone can reach back to it; the source's own Tag value is not
                                // copied.
                                ribbonButton.Tag = this as RibbonButton;
                            }
                            else if (propertyItem.PropertyType == typeof(ResourceDictionary))
                            {
                                // A new dictionary is filled with the same keys and values, so the
                                // two buttons share the entries but not the dictionary itself.
                                ResourceDictionary valueDict = (ResourceDictionary)value;
                                ResourceDictionary newDict = new ResourceDictionary();
                                foreach (object key in valueDict.Keys)
                                {
                                    object val = valueDict[key];
                                    newDict.Add(key, val);
                                }

                                targetPropertyInfo.SetValue(ribbonButton, newDict);
                            }
                            else
                            {
                                // All remaining properties get the same value, so reference-type
                                // values are shared between the two buttons, not copied.
                                targetPropertyInfo.SetValue(ribbonButton, value);
                            }
                        }
                        catch (TargetInvocationException)
                        {
                        }
                    }
                }
            }

            return ribbonButton;
        }
    }
}
