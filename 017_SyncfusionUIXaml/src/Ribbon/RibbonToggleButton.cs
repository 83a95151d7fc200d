using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Drawing;
using System.Reflection;
using Syncfusion.UI.Xaml.Automation.Peers;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    ///Provides the behavior for Ribbon Button 
    /// </summary>
    public class RibbonToggleButton : ToggleButton, IRibbonElement, IRibbonItem
    {

        /// <summary>
        /// Identifies the <see cref="RibbonToggleButton.Icon"/> dependency property.
        /// </summary>
        /// <remarks>
        ///<value><see cref="IconElement"/></value>
        ///<para>This property represents the Icon of the Ribbon ToggleButton. you can set the Icon with the help of font icon or BitmapImage and this property allows you to customize the icon to the Ribbon ToggleButton. By default the icon is set to the FontIcon.
        ///</para> 
        /// </remarks>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(IconElement), typeof(RibbonToggleButton), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the DisplayOptions dependency Property.
        /// </summary>
        /// <remarks>
        ///<value><see cref="DisplayOptions"/></value>
        ///<para>This property represents the DisplayOptions of the Ribbon ToggleButton. DisplayOptions mode is used to customize the Icon's and contents behavior of the ribbon button model. 
        ///</para> 
        ///</remarks>
        public static readonly DependencyProperty DisplayOptionsProperty = DependencyProperty.Register("DisplayOptions", typeof(DisplayOptions), typeof(RibbonToggleButton), new PropertyMetadata(DisplayOptions.Simplified));

        /// <summary>
        /// Identifies the <see cref="RibbonToggleButton.AllowedSizeModes"/>  dependency property.
        /// </summary>
        /// <remarks>
        ///<value><see cref="RibbonElementSizeModes"/></value>
        ///<para>This property represents the AllowedSizeModes of the Ribbon ToggleButton. This property is to update the size mode on the Ribbon ToggleButton.
        ///</para> 
        ///</remarks>
        public static readonly DependencyProperty AllowedSizeModesProperty = DependencyProperty.Register("AllowedSizeModes", typeof(RibbonElementSizeModes), typeof(RibbonToggleButton), new PropertyMetadata(RibbonElementSizeModes.Small | RibbonElementSizeModes.Normal | RibbonElementSizeModes.Large, OnAllowedSizeModesChanged));

        /// <summary>
        /// Identifies the <see cref="RibbonToggleButton.ScreenTip"/> dependency Property.
        /// </summary>
        /// <remarks>
        ///<value><see cref="ScreenTip"/></value>
        ///<para>This property represents the ScreenTip of the Ribbon ToggleButton. The screen tip properties are to be set to provide a custom picture, more text, support screen reader announcements. </para> 
        ///</remarks>
        public static readonly DependencyProperty ScreenTipProperty = DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonToggleButton), new PropertyMetadata(null, OnScreenTipChanged));

        /// <summary>
        /// Used to update the sizemode to the toggle button
        /// </summary>
        private SizeMode activeSizeMode;


        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonToggleButton"/> class.
        /// </summary>
        public RibbonToggleButton()
        {
            // The control's style is looked up by this exact type, so a subclass that wants its
            // own template must set its own key.
            DefaultStyleKey = typeof(RibbonToggleButton);
            // Each instance gets its own icon element, since an icon element can sit in only one
            // visual tree.
            Icon = new FontIcon() { Glyph = "\uEA3A" };
            // Subscribed once in the constructor, so the size-mode state is applied on every load
            // of this button.
            Loaded += RibbonToggleButton_Loaded;
        }

        /// <summary>
        /// Gets or sets the <see cref="IconElement"/> value,which is displaying an icon. 
        /// </summary>
        /// <value><see cref="IconElement"/></value>
        /// <remarks>
        /// <para>This property represents the icon <see cref="RibbonToggleButton.Icon"/> of the RibbonToggle. You can customize the icon.</para>
        /// </remarks>
        /// <example>
        /// <code Lang="C#">
        /// <![CDATA[          

        /// RibbonToggleButton ribbonToggle = new RibbonToggleButton();
        /// ribbonToggle.Icon =  new SymbolIcon()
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
        /// Gets a value that indicates a display options for ribbon items
        /// </summary>
        /// <value>
        /// The display options.
        /// </value>
        /// <remarks>
        ///<value><see cref="DisplayOptions"/></value>
        ///<para>This property represents the DisplayOptions of the RibbonToggleButton.</para> 
        ///
        /// <example>
        /// <code Lang="C#">
        /// <![CDATA[            
        /// RibbonToggleButton toggleButton = new RibbonToggleButton();
        /// toggleButton.DisplayOptions = DisplayOptions.largeIconsOnly; 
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
        ///<para>This property represents the AllowedSizeModes of the RibbonToggleButton.</para> 
        /// 
        /// <example>
        /// <code Lang="C#">
        ///    <![CDATA[            
        /// RibbonToggleButton toggleButton = new RibbonToggleButton();
        /// toggleButton.AllowedSizeModes = RibbonElementSizeMode.Small | RibbonElementSizeMode.Normal ; 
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
        ///Gets or sets how the content should be displayed on different modes. This property is used interally by the RibbonToggleButton.
        /// </summary>
        SizeMode IRibbonElement.ActiveSizeMode
        {
            get { return activeSizeMode; }
            set
            {
                if (activeSizeMode != value)
                {
                    activeSizeMode = value;
                    // Unlike the split button, the visual state is refreshed directly here; it
                    // still does nothing until the button is loaded.
                    UpdateVisualState();
                }
            }
        }

        /// <summary>
        /// Gets or sets the screen tip to provide a custom picture, more text, enhance accessibility and optimize the assistance of user with the toggle button. 
        /// </summary>
        /// <value><see cref="ScreenTip"/></value>
        /// <remarks>
        /// <para>This property represents the ScreenTip of the RibbonToggleButton.</para>
        /// </remarks>
        public ScreenTip ScreenTip
        {
            get { return (ScreenTip)GetValue(ScreenTipProperty); }
            set { SetValue(ScreenTipProperty, value); }
        }

        /// <summary>
        /// Called to provide automation support for the ToggleButton control.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RibbonToggleButtonAutomationPeer(this);
        }

        /// <summary>
        /// Occurs when a Loaded event of the RibbonToggleButton 
        /// </summary>
        /// <param name="sender">The Type of sender is <see cref="object"/></param> 
        /// <param name="e">The Type is <see cref="RoutedEventArgs"/></param>
        private void RibbonToggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateVisualState();
        }

        /// <summary>
        /// Change the visual state to the Ribbon ToggleButton based on the sizeMode you have set.
        /// </summary>
        void UpdateVisualState()
        {
            // The visual states in the template are not available before loading; the Loaded
            // handler applies the mode set earlier.
            if (IsLoaded)
            {
                // May move activeSizeMode to an allowed value before the switch reads it.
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
                }
            }
        }

        /// <summary>
        /// Occurs when a AllowedSizeModePropertyChanged on Ribbon button toggle.
        /// </summary>
        /// <param name="d">The type of d is <see cref="DependencyObject" /></param>
        /// <param name="e">The type of e is <see cref="DependencyPropertyChangedEventArgs" /></param>
        private static void OnAllowedSizeModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as RibbonToggleButton;
            // Only the stored mode is corrected here; the visual state follows through the
            // ActiveSizeMode setter.
            item.ValidateActiveSizeMode();
        }

        /// <summary>
        /// Validates and update ActiveSizeMode when AllowedSizeMode changes.
        /// </summary>
        void ValidateActiveSizeMode()
        {
            var element = this as IRibbonElement;
            // Same fallback order as the split button: Small prefers Large then Normal, Normal
            // prefers Large then Small, Large prefers Normal then Small. With no mode allowed,
            // nothing changes.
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
        /// OnScreenTipCalled method is used to update the toolTip updated class to the Ribbon toggle
        /// </summary>
        private void OnScreenTipCalled()
        {
            if (ScreenTip != null)
            {
                // A null ScreenTip is not applied, so clearing it leaves the previous tooltip in
                // place.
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
            var item = d as RibbonToggleButton;
            item.OnScreenTipCalled();
        }

        /// <summary>
        /// Makes a new 20 by 20 icon for a clone; icon types other than symbol, font and bitmap
        /// give null.
        /// </summary>
        private static IconElement GetIcon(RibbonToggleButton ribbonItem)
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
        /// Represents the method to clone an object
        /// </summary>
        FrameworkElement IRibbonItem.Clone()
        {
            // The copy is always a plain RibbonToggleButton, so public properties that only a
            // subclass declares are skipped.
            var clone = new RibbonToggleButton();
            if (this is not null && clone is not null)
            {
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
                                // The clone keeps its own theme and transforms rather than copying
                                // this button's.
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
                                    // A new icon is needed because the source icon already belongs
                                    // to this button's visual tree.
                                    clonePropertyInfo.SetValue(clone, GetIcon(this));
                                }
                               
                                else if (propertyName == "Foreground")
                                {
                                    clone.SetBinding(Control.ForegroundProperty, new Binding
                                    {
                                        Path = new PropertyPath(propertyName),
                                        Source = this,
                                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                        Mode = BindingMode.TwoWay
                                    });
                                }
                                
                                else if (propertyName == "IsChecked")
                                {
                                    // Bound two-way so that toggling either the toolbar button or
                                    // its overflow copy checks or unchecks both.
                                    clone.SetBinding(IsCheckedProperty, new Binding
                                    {
                                        Path = new PropertyPath(propertyName),
                                        Source = this,
                                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                        Mode = BindingMode.TwoWay
                                    });
                                }
                               
                                else if (prop.PropertyType == typeof(ResourceDictionary))
                                {
                                    // The copy gets its own dictionary with the same entries; the
                                    // resource values themselves stay shared.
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
                                    // The clone's Tag refers back to this button; the source's own
                                    // Tag value is not copied.
                                    clone.Tag = this;
                                }
                               
                                else
                                {
                                    // All other values are shared by reference between the two
                                    // buttons.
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
