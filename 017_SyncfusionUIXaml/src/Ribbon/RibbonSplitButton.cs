using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Syncfusion.UI.Xaml.Automation.Peers;
using System;
using System.Reflection;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Drawing;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    ///Provides the interface to handles different features of RibbonSplitButton.
    /// </summary>
    public class RibbonSplitButton : Button, IRibbonElement, IRibbonItem, IDisposable
    {


        /// <summary>
        ///Identifies the <see cref= "RibbonSplitButton.Icon"/> DependencyProperty.
        /// </summary>
        /// <remarks>
        ///<value><see cref="IconElement"/></value>
        ///<para>This property represents the Icon of the RibbonSplitButton. you can set the Icon with the help of font icon or BitmapImage and this property allows you to customize the icon to the Ribbon SplitButton. By default the icon is set to the FontIcon.
        ///</para> 
        ///</remarks>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(IconElement), typeof(RibbonSplitButton), new PropertyMetadata(null));

        /// <summary>
        ///Identifies the <see cref= "RibbonSplitButton.DisplayOptions"/> DependencyProperty.
        /// </summary>
        /// <remarks>
        ///<value><see cref="DisplayOptions"/></value>
        ///<para>This property represents the DisplayOptions of the RibbonSplitButton. DisplayOptions mode is used to customize the Icon's and contents behavior of the ribbon button model. 
        ///</para> 
        ///</remarks>
        public static readonly DependencyProperty DisplayOptionsProperty = DependencyProperty.Register("DisplayOptions", typeof(DisplayOptions), typeof(RibbonSplitButton), new PropertyMetadata(DisplayOptions.Simplified));

        /// <summary>
        ///Identifies the <see cref= "RibbonSplitButton.AllowedSizeModes"/> DependencyProperty.
        /// </summary>
        /// <remarks>
        ///<value><see cref="RibbonElementSizeModes"/></value>
        ///<para>This property represents the AllowedSizeModes of the RibbonSplitButton. Allowed Size Modes mode is used to customize the Size Mode of the ribbon button model. 
        ///</para> 
        ///</remarks>
        public static readonly DependencyProperty AllowedSizeModesProperty = DependencyProperty.Register("AllowedSizeModes", typeof(RibbonElementSizeModes), typeof(RibbonSplitButton), new PropertyMetadata(RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large, OnAllowedSizeModesChanged));

        /// <summary>
        /// Identifies the <see cref="RibbonSplitButton.ScreenTip"/> DependencyProperty.
        /// </summary>
        /// <remarks>
        ///<value><see cref="ScreenTip"/></value>
        ///<para>This property represents the ScreenTip of the RibbonSplitButton. The screen tip properties are to be set to provide a custom picture, more text, support screen reader announcements. </para> 
        ///</remarks>
        public static readonly DependencyProperty ScreenTipProperty = DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonSplitButton), new PropertyMetadata(null, OnScreenTipChanged));

        /// <summary>
        /// Primary Button is used to trigger the Click command of the button that has been added
        /// </summary>   
        Button primaryButton;

        /// <summary>
        /// Secondary Button is used to open the flyout that we are provided
        /// </summary>
        Button secondaryButton;

        /// <summary>
        /// Used to update the sizemode to the Ribbon SplitButton
        /// </summary>
        private SizeMode activeSizeMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonSplitButton"/> class.
        /// </summary>
        public RibbonSplitButton()
        {
            // The control's style is looked up by this exact type, so a subclass that wants its
            // own template must set its own key after this constructor runs.
            DefaultStyleKey = typeof(RibbonSplitButton);
            // Every new instance gets its own default icon element; an icon element can sit in
            // only one visual tree, which is also why cloning builds a fresh icon instead of
            // sharing this one.
            Icon = new FontIcon() { Glyph = "\uEA3A" };
        }

        /// <summary>
        /// Gets or sets the <see cref="IconElement"/> value, which is used to display an icon. 
        /// </summary>
        /// <value><see cref="IconElement"/></value>
        /// <remarks>
        /// <para>This property represents the icon "<see cref="RibbonSplitButton.Icon"/>" of the RibbonSplitButton. You can customize the icon.</para>
        /// </remarks>
        /// <example>
        /// <code Lang="C#">
        /// <![CDATA[          

        /// RibbonSplitButton ribbonSplitButton = new RibbonSplitButton();
        /// ribbonSplitButton.Icon =  new SymbolIcon()
        ///  { 
        ///     Symbol = Symbol.Add          
        ///   };
        /// ]]>
        /// </code>
        /// </example>
        public IconElement Icon
        {
            get { return (IconElement)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        ///Gets or sets a value that indicates a display options for RibbonElements, which helps to customize the look and feel of the Ribbon.
        /// </summary>
        /// <remarks>
        ///<value><see cref="DisplayOptions"/></value>
        ///<para>This property represents the DisplayOptions of the RibbonSplitButton.</para> 
        ///
        /// <example>
        /// <code Lang="C#">
        ///    <![CDATA[            
        /// RibbonSplitButton splitButton = new RibbonSplitButton();
        /// splitButton.DisplayOptions = DisplayOptions.largeIconsOnly; 
        ///  ]]>
        /// </code>
        /// </example>
        ///</remarks>
        public DisplayOptions DisplayOptions
        {
            get { return (DisplayOptions)GetValue(DisplayOptionsProperty); }
            set { SetValue(DisplayOptionsProperty, value); }
        }

        /// <summary>
        ///Gets or sets a value that indicates a group of sizes for RibbonElements, which cannot be exceeded to resize the element over its modes.
        /// </summary>
        /// <remarks>
        ///<value><see cref="RibbonElementSizeModes"/></value>
        ///<para>This property represents the allowed sizes of the RibbonSplitButton.</para> 
        /// 
        /// <example>
        /// <code Lang="C#">
        ///    <![CDATA[            
        /// RibbonSplitButton splitButton = new RibbonSplitButton();
        /// splitButton.AllowedSizeModes = RibbonElementSizeMode.Small | RibbonElementSizeMode.Normal ; 
        ///  ]]>
        /// </code>
        /// </example>
        ///</remarks>
        public RibbonElementSizeModes AllowedSizeModes
        {
            get { return (RibbonElementSizeModes)GetValue(AllowedSizeModesProperty); }
            set { SetValue(AllowedSizeModesProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the content should be displayed on different modes. This property is used interally by the RibbonSplitButton.
        /// </summary>
        SizeMode IRibbonElement.ActiveSizeMode
        {
            get { return activeSizeMode; }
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
        /// Gets or sets the screen tip to provide a custom picture, more text, enhance accessibility and optimize the assistance of user with the ribbon. 
        /// </summary>
        /// <value><see cref="ScreenTip"/></value>
        /// <remarks>
        /// <para>This property represents the ScreenTip of the RibbonSplitButton.</para>
        /// </remarks>
        public ScreenTip ScreenTip
        {
            get { return (ScreenTip)GetValue(ScreenTipProperty); }
            set { SetValue(ScreenTipProperty, value); }
        }

        /// <summary>
        /// Called to provide automation support for the SplitButton control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonSplitButtonAutomationPeer(this);
        }

        /// <summary>
        ///  Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Subscribed here rather than in the constructor, so the handler is attached once for
            // every time a template is applied; a control whose template is applied twice will run
            // the Loaded handler twice.
            this.Loaded += RibbonSplitButtonLoaded;

            // Both template parts are dereferenced right after this, so a template without parts
            // named PrimaryButton and SecondaryButton, both of type Button, throws a
            // NullReferenceException here.
            primaryButton = GetTemplateChild("PrimaryButton") as Button;
            secondaryButton = GetTemplateChild("SecondaryButton") as Button;
            primaryButton.Click += PrimaryButton_Click;
            secondaryButton.Click += SecondaryButton_Click;

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Occurs when a Loaded event of the RibbonSplitButton 
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="object"/></param> 
        /// <param name="e">The Type is <see cref="RoutedEventArgs"/></param>
        private void RibbonSplitButtonLoaded(object sender, RoutedEventArgs e)
        {
            // The size-mode state can only be applied once the control is loaded, because
            // UpdateVisualState does nothing while IsLoaded is false; any size mode set earlier is
            // applied here.
            UpdateVisualState();
            // The flyout is wired at load time, so a flyout assigned after loading gets neither
            // the bottom placement nor the open and close visual states.
            if (Flyout != null)
            {
                Flyout.Placement = FlyoutPlacementMode.Bottom;
                Flyout.Opening += Flyout_Opening;
                Flyout.Closing += Flyout_Closing;
            }
        }


        /// <summary>
        /// Occurs while the closing of flyout of the Ribbon Split button
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="FlyoutBase"/></param>
        /// <param name="args">The Type is <see cref="FlyoutBaseClosingEventArgs"/></param>
        private void Flyout_Closing(FlyoutBase sender, FlyoutBaseClosingEventArgs args)
        {
            // Returns the template to its normal look when the drop-down closes, mirroring the
            // state set on opening.
            VisualStateManager.GoToState(this, "FlyoutClose", false);
        }

        /// <summary>
        /// Occurs while the opening of flyout of the Ribbon Split button
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="object"/></param> 
        /// <param name="e">The Type is <see cref="object"/></param>
        private void Flyout_Opening(object sender, object e)
        {
            // Lets the template show the arrow part as pressed while the drop-down menu is open.
            VisualStateManager.GoToState(this, "FlyoutOpen", false);
        }

        /// <summary>
        /// Occurs when the secondary button is clicked and opens the split button item flyout
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="object"/></param>
        ///  <param name="e">The Type is <see cref="RoutedEventArgs"/></param>
        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            if (Flyout != null)
            {
                // Shown against the whole split button rather than the arrow, so the menu lines up
                // under the full control.
                Flyout.ShowAt(this);
            }
        }

        /// <summary>
        /// Occurs when the primary button is clicked and closes the split button item flyout
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="object"/></param>
        ///  <param name="e">The Type is <see cref="RoutedEventArgs"/></param>
        private void PrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            // Running the main action closes any open drop-down so the menu does not stay over the
            // result of the action.
            if (Flyout != null)
                Flyout.Hide();
        }

        /// <summary>
        /// Change the visual state to the Ribbon SplitButton based on the sizeMode you have set
        /// </summary>
        void UpdateVisualState()
        {
            // Before loading, the visual states in the template may not exist yet, so the state
            // change is deferred to the Loaded handler.
            if (IsLoaded)
            {
                // Validation comes first because it may move activeSizeMode to an allowed value;
                // the switch below must read the corrected value.
                ValidateActiveSizeMode();
                // Any value other than the three listed leaves the current visual state unchanged.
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
                }
            }
        }

        /// <summary>
        /// Invoked the visual state, when the AcitiveSizeMode gets changed
        /// </summary>        
        private void OnActiveSizeModePropertyChanged()
        {
            UpdateVisualState();
        }

        /// <summary>
        /// Occurs when a AllowedSizeMode property changed on Ribbon button.
        /// </summary>
        /// <param name="d">The type of d is <see cref="DependencyObject" /></param>
        /// <param name="e">The type of e is <see cref="DependencyPropertyChangedEventArgs" /></param>
        private static void OnAllowedSizeModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this type, so the cast holds for any change
            // raised through this property.
            var item = d as RibbonSplitButton;
            // Only the stored mode is corrected here; the visual state follows through the
            // ActiveSizeMode setter, which calls UpdateVisualState, and that does nothing until
            // the control is loaded.
            item.ValidateActiveSizeMode();
        }

        /// <summary>
        /// Validates and update ActiveSizeMode when allowed sizemode changed.
        /// </summary>
        void ValidateActiveSizeMode()
        {
            // Writes go through the interface setter, not the field, so a corrected mode also
            // refreshes the visual state.
            var element = this as IRibbonElement;
            // Fallback order: Small prefers Large then Normal, Normal prefers Large then Small,
            // Large prefers Normal then Small. For example, with only Normal allowed, a Small
            // button becomes Normal. With no modes allowed at all, the mode is left as it is.
            if (element.ActiveSizeMode == SizeMode.Small)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                {
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                        element.ActiveSizeMode = SizeMode.Large;
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                        element.ActiveSizeMode = SizeMode.Normal;
                }
            }
            else if (element.ActiveSizeMode == SizeMode.Normal)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                {
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                        element.ActiveSizeMode = SizeMode.Large;
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                        element.ActiveSizeMode = SizeMode.Small;
                }
            }
            else if (element.ActiveSizeMode == SizeMode.Large)
            {
                if (!AllowedSizeModes.HasFlag(RibbonElementSizeModes.Large))
                {
                    if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Normal))
                        element.ActiveSizeMode = SizeMode.Normal;
                    else if (this.AllowedSizeModes.HasFlag(RibbonElementSizeModes.Small))
                        element.ActiveSizeMode = SizeMode.Small;
                }
            }
        }

        /// <summary>
        /// OnScreenTipCalled method is used to update the toolTip updated class to the RibbonSplit button 
        /// </summary>
        private void OnScreenTipCalled()
        {
            if (ScreenTip != null)
            {
                // A null ScreenTip is not pushed to ToolTipService, so clearing the property
                // leaves the earlier tooltip attached to the button.
                ToolTipService.SetToolTip(this, ScreenTip);
            }
        }

        /// <summary>
        /// Called when the <see cref = "ScreenTip"/> changed.
        /// </summary>
        /// <param name="d">The type of d is <see cref="DependencyObject"/></param>
        /// <param name="e">The type of e is <see cref="DependencyPropertyChangedEventArgs"/></param>
        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as RibbonSplitButton;
            item.OnScreenTipCalled();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Helper method for the Dispose() methods.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting Flyout to null releases the menu from this button, so after Dispose the
                // arrow part no longer opens anything.
                if (Flyout != null)
                {
                    Flyout.Opening -= Flyout_Opening;
                    Flyout.Closing -= Flyout_Closing;
                    Flyout = null;
                }

                if (primaryButton != null)
                {
                    primaryButton.Click -= PrimaryButton_Click;
                    primaryButton = null;
                }
                if (secondaryButton != null)
                {
                    secondaryButton.Click -= SecondaryButton_Click;
                    secondaryButton = null;
                }
                // Only the last subscription made in OnApplyTemplate is removed; repeated template
                // applications leave earlier ones in place.
                Loaded -= RibbonSplitButtonLoaded;
            }
        }

        /// <summary>
        /// Builds a new icon for a clone at a fixed 20 by 20 size. Only symbol, font and bitmap
        /// icons are copied; any other icon type, or no icon, gives null.
        /// </summary>
        private static IconElement GetIcon(RibbonSplitButton ribbonItem)
        {
            IconElement icon = null;
            if (ribbonItem.Icon is SymbolIcon symbolIcon)
            {
                icon = new SymbolIcon(symbolIcon.Symbol)
                {
                    Height = 20,
                    Width = 20
                }; ;
            }
            else if (ribbonItem.Icon is FontIcon fontIcon)
            {
                // Only the font family and glyph are carried over; other settings of the source
                // icon, such as its size or colour, are not.
                icon = new FontIcon()
                {
                    FontFamily = fontIcon.FontFamily,
                    Glyph = fontIcon.Glyph,
                    Height = 20,
                    Width = 20
                };
            }
            else if (ribbonItem.Icon is BitmapIcon bitmapIcon)
            {
                icon = new BitmapIcon()
                {
                    UriSource = bitmapIcon.UriSource,
                    Height = 20,
                    Width = 20
                };
            }
            return icon;
        }

        /// <summary>
        /// Creates a clone of the current object.
        /// </summary>
        FrameworkElement IRibbonItem.Clone()
        {
            // The clone starts with its own default icon and style, and is then overwritten from
            // the public properties of this instance.
            var clone = new RibbonSplitButton();
            if (this is not null && clone is not null)
            {
                // Reflection over the runtime type, so a subclass's extra public read-write
                // properties are copied too, but the clone is always a plain RibbonSplitButton, so
                // properties found only on the subclass are skipped.
                PropertyInfo[] properties = this.GetType().GetProperties();
                foreach (var prop in properties)
                {
                    if (prop.CanRead && prop.CanWrite)
                    {
                        var propertyName = prop.Name;
                        var originalValue = prop.GetValue(this);

                        var clonePropertyInfo = clone.GetType().GetProperty(propertyName);
                        if (clonePropertyInfo != null && clonePropertyInfo.CanWrite)
                        {
                            try
                            {
                                // These properties are left at the clone's defaults, so an
                                // overflow copy does not inherit this button's theme override or
                                // transforms.
                                if (propertyName == "RequestedTheme" || propertyName == "Projection" || propertyName == "RenderTransform" || propertyName == "RenderTransformOrigin" || propertyName == "Transform3D")
                                {
                                    continue;
                                }
                                if (prop.PropertyType == typeof(System.Drawing.Color))
                                {
                                    clonePropertyInfo.SetValue(clone, (System.Drawing.Color)originalValue);
                                }
                                else if (prop.PropertyType == typeof(IconElement))
                                {
                                    // The source icon cannot be reused because it already sits in
                                    // this control's visual tree, so a resized copy is made.
                                    clonePropertyInfo.SetValue(clone, GetIcon(this));
                                }
                                
                                else if (propertyName == "Foreground")
                                {
                                    // Bound two-way to this button so a foreground change on
                                    // either copy shows on both.
                                    clone.SetBinding(Control.ForegroundProperty, new Binding
                                    {
                                        Path = new PropertyPath(propertyName),
                                        Source = this,
                                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                        Mode = BindingMode.TwoWay
                                    });
                                }
                               
                                else if (prop.PropertyType == typeof(ResourceDictionary))
                                {
                                    // A new dictionary holding the same entries, so the two
                                    // buttons do not share one dictionary object; the resource
                                    // values themselves are shared.
                                    var resourceDictionary = (ResourceDictionary)originalValue;
                                    var clonedResourceDictionary = new ResourceDictionary();
                                    foreach (var key in resourceDictionary.Keys)
                                    {
                                        var resourceValue = resourceDictionary[key];
                                        clonedResourceDictionary.Add(key, resourceValue);
                                    }
                                    clonePropertyInfo.SetValue(clone, clonedResourceDictionary);
                                }
                                else if (propertyName == "Tag")
                                {
                                    // The clone's Tag points back to this button rather than
                                    // copying its Tag, so code handling the copy can reach the
                                    // source control; the source's own Tag value is not carried
                                    // over.
                                    clone.Tag = this;
                                }
                                
                                else
                                {
                                    // Every other value is shared by reference, not copied; this
                                    // includes Flyout, so both buttons work with the same menu
                                    // object.
                                    clonePropertyInfo.SetValue(clone, originalValue);
                                }
                            }
                            catch (TargetInvocationException)
                            {
                            }
                        }
                    }
                }
            }
            return clone;
        }
    }
}
