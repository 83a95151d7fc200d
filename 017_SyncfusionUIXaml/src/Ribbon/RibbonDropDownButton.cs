/*
 * Implements a ribbon button whose dropdown is its Flyout, switching visual states to match the
 * size mode the ribbon assigns and to show whether the flyout is open. The ribbon writes
 * ActiveSizeMode through the explicit IRibbonElement property. Each change runs UpdateVisualState,
 * which first moves the mode to an allowed one via ValidateActiveSizeMode and then enters
 * SmallMode, NormalMode or LargeMode. Nothing visual happens before the control is loaded, so the
 * Loaded handler attached in OnApplyTemplate applies the state and wires the flyout. Clone copies
 * public writable properties onto a new instance by reflection, and Dispose removes the flyout and
 * Loaded handlers.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Automation.Peers;
using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// RibbonDropDownButton control which has similar functionality as  button with additional drop down.
    /// </summary>
    public class RibbonDropDownButton : Button, IRibbonElement, IRibbonItem, IDisposable
    {
        /// <summary>
        /// Defines the Icon dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                nameof(Icon),
                typeof(IconElement),
                typeof(RibbonDropDownButton),
                new PropertyMetadata(null));

        /// <summary>
        /// Defines the DisplayOptions property
        /// </summary>
        public static readonly DependencyProperty DisplayOptionsProperty =
            DependencyProperty.Register(
                nameof(DisplayOptions),
                typeof(DisplayOptions),
                typeof(RibbonDropDownButton),
                new PropertyMetadata(Ribbon.DisplayOptions.Simplified));

        /// <summary>
        /// Defines the AllowedSizeModes property
        /// </summary>
        public static readonly DependencyProperty AllowedSizeModesProperty =
            DependencyProperty.Register(
                nameof(AllowedSizeModes),
                typeof(RibbonElementSizeModes),
                typeof(RibbonDropDownButton),
                new PropertyMetadata((RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large), OnAllowedSizeModesChanged));

        /// <summary>
        /// Defines the ScreenTip property.
        /// </summary>
        public static readonly DependencyProperty ScreenTipProperty =
            DependencyProperty.Register(
                nameof(ScreenTip),
                typeof(ScreenTip),
                typeof(RibbonDropDownButton),
                new PropertyMetadata(null, OnScreenTipChanged));

        /// <summary>
        /// Holds the enum's default value until the ribbon assigns one; only the explicit
        /// ActiveSizeMode setter changes it.
        /// </summary>
        private SizeMode activeSizeMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonDropDownButton" /> class.
        /// </summary>
        public RibbonDropDownButton()
        {
            // Makes the control pick up the style and template keyed by this type instead of the
            // plain Button style.
            this.DefaultStyleKey = typeof(RibbonDropDownButton);
            // Every new instance, including each one Clone creates, starts with this FontIcon
            // until Icon is assigned.
            Icon = new FontIcon() { Glyph = "\uEA3A" };
        }

        /// <summary>
        /// Gets or sets the Icon for the RibbonDropDownButton.
        /// </summary>
        public IconElement? Icon
        {
            get => (IconElement?)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets the DisplayOptions property for deciding to show he icon and text for small and normal sizemode.
        /// </summary>
        public DisplayOptions DisplayOptions
        {
            get => (DisplayOptions)GetValue(DisplayOptionsProperty);
            set => SetValue(DisplayOptionsProperty, value);
        }

        /// <summary>
        /// Gets or sets the sizing property for deciding the displaying size mode of RibbonDropDownButton.
        /// </summary>
        public RibbonElementSizeModes AllowedSizeModes
        {
            get => (RibbonElementSizeModes)GetValue(AllowedSizeModesProperty);
            set => SetValue(AllowedSizeModesProperty, value);
        }

        /// <summary>
        /// Only a real change updates state, and the setter can re-enter itself. With
        /// AllowedSizeModes = Small|Normal, assigning Large stores Large and calls
        /// UpdateVisualState. Validation then assigns Normal, whose nested call enters NormalMode.
        /// The outer switch then reads Normal as well.
        /// </summary>
        SizeMode IRibbonElement.ActiveSizeMode
        {
            get => activeSizeMode;
            set
            {
                if (activeSizeMode != value)
                {
                    activeSizeMode = value;
                    OnActiveSizeModePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the screentip shown for the RibbonDropDownButton.
        /// </summary>
        public ScreenTip ScreenTip
        {
            get => (ScreenTip)GetValue(ScreenTipProperty);
            set => SetValue(ScreenTipProperty, value);
        }

        #region public properties and methods

        ///<inheritdoc/>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonDropDownButtonAutomationPeer(this);
        }

        ///<inheritdoc/>
        protected override void OnApplyTemplate()
        {
            // UpdateVisualState does nothing until IsLoaded is true, so the size state and flyout
            // wiring are deferred to the Loaded event.
            Loaded += RibbonDropDownButtonLoaded;
            base.OnApplyTemplate();
        }

        private void RibbonDropDownButtonLoaded(object sender, RoutedEventArgs e)
        {
            // Applies the size mode the ribbon may have assigned before the control finished
            // loading.
            UpdateVisualState();
            // The flyout is read once at load; a Flyout assigned later gets neither bottom
            // placement nor the open and close state handlers from here.
            if (Flyout != null)
            {
                Flyout.Placement = Microsoft.UI.Xaml.Controls.Primitives.FlyoutPlacementMode.Bottom;
                Flyout.Opening += FlyoutOpening;
                Flyout.Closing += FlyoutClosing;
            }
        }

        private void FlyoutClosing(Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase sender, Microsoft.UI.Xaml.Controls.Primitives.FlyoutBaseClosingEventArgs args)
        {
            // Uses no transition; the template must define a FlyoutClose state, otherwise
            // GoToState just returns false.
            VisualStateManager.GoToState(this, "FlyoutClose", false);
        }

        private void FlyoutOpening(object? sender, object e)
        {
            // Uses no transition; the template must define a FlyoutOpen state for the open look.
            VisualStateManager.GoToState(this, "FlyoutOpen", false);
        }

        private void UpdateVisualState()
        {
            // Before load the call is a no-op; the Loaded handler repeats it once the element is
            // in the tree.
            if (IsLoaded)
            {
                // Validation may reassign ActiveSizeMode, so the switch below reads the field only
                // after that correction.
                ValidateActiveSizeMode();

                switch (activeSizeMode)
                {
                    case SizeMode.Small:

                        VisualStateManager.GoToState(this, "SmallMode", false);
                        break;
                    case SizeMode.Normal:

                        VisualStateManager.GoToState(this, "NormalMode", false);
                        break;
                    case SizeMode.Large:

                        VisualStateManager.GoToState(this, "LargeMode", false);
                        break;
                    // Any other SizeMode value leaves the current visual state untouched.
                    default:

                        break;
                }
            }
        }

        private void OnActiveSizeModePropertyChanged()
        {
            UpdateVisualState();
        }

        /// <summary>
        /// The cast assumes the property is only registered on this type. Changing AllowedSizeModes
        /// updates the visuals only when validation actually moves the mode. For example, allowing
        /// only Large while Normal is active sets Large, and that triggers UpdateVisualState.
        /// </summary>
        private static void OnAllowedSizeModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as RibbonDropDownButton;
            me!.ValidateActiveSizeMode();
        }

        /// <summary>
        /// Fallback order: from Large try Normal, then Small; from Normal try Large, then Small;
        /// from Small try Large, then Normal. If neither fallback flag is set, the disallowed mode
        /// is kept.
        /// </summary>
        private void ValidateActiveSizeMode()
        {
            // The cast is needed because ActiveSizeMode is implemented explicitly. Writing through
            // it runs the change check and refreshes the visual state.
            var ribbonItem = this as IRibbonElement;
            if (ribbonItem.ActiveSizeMode == SizeMode.Large)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Normal;
                    }
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Small;
                    }
                }
            }
            else if (ribbonItem.ActiveSizeMode == SizeMode.Normal)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Large;
                    }
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Small;
                    }
                }
            }
            else if (ribbonItem.ActiveSizeMode == SizeMode.Small)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                {
                    if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Large;
                    }
                    else if (AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                    {
                        ribbonItem.ActiveSizeMode = SizeMode.Normal;
                    }
                }
            }
        }

        private void OnScreenTipCalled()
        {
            // Only a non-null ScreenTip is passed to ToolTipService; clearing the property makes
            // no tooltip call.
            if (this.ScreenTip != null)
            {
                ToolTipService.SetToolTip(this, this.ScreenTip);
            }
        }

        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as RibbonDropDownButton;
            me!.OnScreenTipCalled();
        }

        /// <summary>
        /// Disposes the elements.
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern; the finalizer is suppressed because all cleanup happens in
            // Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup only. Removing the Opening and Closing handlers and clearing Flyout
            // leaves the button without its dropdown afterwards.
            if (disposing)
            {
                if (Flyout != null)
                {
                    Flyout.Opening -= FlyoutOpening;
                    Flyout.Closing -= FlyoutClosing;
                    Flyout = null;
                }
                // Without this, a later Loaded event would re-run the setup on a disposed control.
                Loaded -= RibbonDropDownButtonLoaded;
            }
        }
        #endregion
        #region IRibbonElement members

        /// <summary>
        /// Builds a new 20x20 icon of the same kind as Icon, copying the symbol, the font family
        /// and glyph, or the image UriSource. A XAML element can sit in only one visual tree, so
        /// the clone cannot reuse the original. Any other icon type, or a null Icon, returns null.
        /// </summary>
        private static IconElement GetIcon(RibbonDropDownButton ribbonItem)
        {
            IconElement iconElement = null;
            if (ribbonItem.Icon is SymbolIcon)
            {
                var iconSource = ribbonItem.Icon as SymbolIcon;
                iconElement = new SymbolIcon(iconSource.Symbol) { Height = 20, Width = 20 };
            }
            else if (ribbonItem.Icon is FontIcon)
            {
                var iconSource = ribbonItem.Icon as FontIcon;
                iconElement = new FontIcon() { FontFamily = iconSource.FontFamily, Glyph = iconSource.Glyph, Height = 20, Width = 20 };
            }
            else if (ribbonItem.Icon is BitmapIcon)
            {

                var iconSource = ribbonItem.Icon as BitmapIcon;
                iconElement = new BitmapIcon() { UriSource = iconSource.UriSource, Height = 20, Width = 20 };

            }

            return iconElement;
        }

        /// <summary>
        /// Walks the public properties of the runtime type, copying only those both readable and
        /// writable.
        /// </summary>
        FrameworkElement IRibbonItem.Clone()
        {
            var clone = new RibbonDropDownButton();
            if (this != null && clone != null)
            {
                var type = this.GetType();
                foreach (var propertyInfo in type.GetProperties())
                {
                    if (propertyInfo.CanRead && propertyInfo.CanWrite)
                    {
                        var name = propertyInfo.Name;
                        var sourceValue = propertyInfo.GetValue(this);
                        // The property is looked up by name on the clone; a property the clone's
                        // type lacks gives null and is skipped.
                        var targetProperty = clone.GetType().GetProperty(name);
                        if (targetProperty != null && targetProperty.CanWrite)
                        {
                            try
                            {
                                // These properties keep the clone's own values and are never
                                // copied.
                                if (name == "RequestedTheme" || name == "Projection" || name == "RenderTransform" || name == "RenderTransformOrigin" || name == "Transform3D")
                                {
                                    continue;
                                }

                                // Color values are cast and assigned as copies.
                                if (propertyInfo.PropertyType == typeof(global::System.Drawing.Color))
                                {
                                    targetProperty.SetValue(clone, (global::System.Drawing.Color)sourceValue);
                                }
                                else if (propertyInfo.PropertyType == typeof(IconElement))
                                {
                                    // Every IconElement-typed property receives a fresh copy of
                                    // Icon from GetIcon, whatever that property's name.
                                    targetProperty.SetValue(clone, GetIcon(this));
                                }
                                else if (name == "Foreground")
                                {
                                    // Foreground is bound two-way to the source instead of copied,
                                    // so a later foreground change on either button reaches the
                                    // other.
                                    clone.SetBinding(
                                           Control.ForegroundProperty,
                                           new Binding
                                           {
                                               Path = new PropertyPath(name),
                                               Source = this,
                                               UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                               Mode = BindingMode.TwoWay
                                           });
                                }
                                else if (name == "Tag")
                                {
                                    // The clone's Tag points at the source button itself rather
                                    // than at the source's Tag value.
                                    clone.Tag = this;
                                }
                                else if (propertyInfo.PropertyType == typeof(ResourceDictionary))
                                {
                                    // A new dictionary receives the same keys and values, so the
                                    // two buttons hold separate dictionaries while the stored
                                    // values stay shared.
                                    var sourceDictionary = (ResourceDictionary)sourceValue;
                                    var duplicateResourceDictionary = new ResourceDictionary();

                                    foreach (var key in sourceDictionary.Keys)
                                    {
                                        var duplicateKey = key;
                                        var duplicateValue = sourceDictionary[key];
                                        duplicateResourceDictionary.Add(duplicateKey, duplicateValue);
                                    }

                                    targetProperty.SetValue(clone, duplicateResourceDictionary);
                                }
                                else
                                {
                                    // All remaining properties are assigned as is; reference-type
                                    // values end up shared between source and clone.
                                    targetProperty.SetValue(clone, sourceValue);
                                }
                            }
                            catch (System.Reflection.TargetInvocationException tie)
                            {
                                if (tie.InnerException is UnauthorizedAccessException)
                                {
                                    global::System.Diagnostics.Debug.WriteLine($"Property Not found {name}");
                                }
                            }
                        }
                    }
                }
            }

            // Returns the populated copy, not yet placed in any visual tree.
            return clone;
        }

        #endregion IRibbonElement members
    }
}
