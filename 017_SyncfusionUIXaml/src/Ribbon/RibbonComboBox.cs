/*
 * A ComboBox for the ribbon whose items are wrapped in RibbonComboBoxItem containers and which can
 * show a ScreenTip as its tooltip. When it is editable and its items are added directly, it sets
 * DisplayMemberPath to Content so the edit text shows an item's content; this runs when the
 * template is applied and again when IsEditable changes after loading. Clone copies public
 * read-write properties by reflection into a new RibbonComboBox, binding Foreground and
 * SelectedIndex back to this box and either sharing ItemsSource or cloning the directly added
 * items.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using System.Drawing;
using System.Reflection;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the combobox control to use in <see cref="SfRibbon"/>
    /// </summary>
    public class RibbonComboBox : ComboBox, IRibbonItem
    {
        /// <summary>
        /// Identifies the <see cref="RibbonComboBox.Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(IconElement), typeof(RibbonComboBox), new PropertyMetadata(null));
        
        /// <summary>
        /// Identifies the <see cref="RibbonComboBox.DisplayOptions"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayOptionsProperty =
            DependencyProperty.Register("DisplayOptions", typeof(DisplayOptions), typeof(RibbonComboBox), new PropertyMetadata(DisplayOptions.Simplified));
        
        /// <summary>
        /// Identifies the <see cref="RibbonComboBox.ScreenTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScreenTipProperty =
            DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonComboBox), new PropertyMetadata(null, OnScreenTipChanged));

        /// <summary>
        /// Gets or sets the icon to use in the <see cref="RibbonComboBox"/>.
        /// </summary>
        public IconElement Icon
        {
            get => (IconElement)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="DisplayOptions"/> that will be used to format the content of this <see cref="RibbonComboBox"/>.
        /// </summary>
        public DisplayOptions DisplayOptions
        {
            get => (DisplayOptions)GetValue(DisplayOptionsProperty);
            set => SetValue(DisplayOptionsProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="ScreenTip"/> at this <see cref="RibbonComboBox"/>.
        /// </summary>
        public ScreenTip ScreenTip
        {
            get => (ScreenTip)GetValue(ScreenTipProperty);
            set => SetValue(ScreenTipProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonComboBox"/> class.
        /// </summary>
        public RibbonComboBox()
        {
            this.DefaultStyleKey = typeof(RibbonComboBox);
            // Lets the box take focus when it is clicked or tapped, which the editable text part
            // needs to accept typing.
            this.AllowFocusOnInteraction = true;
            // IsEditable belongs to the base ComboBox, so a property-changed callback on it is
            // registered here instead of through metadata.
            this.RegisterPropertyChangedCallback(IsEditableProperty, OnIsEditablePropertyChanged);
        }

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Runs after the base template setup, so the first DisplayMemberPath check happens
            // once the control is templated, whatever IsEditable was set to before that.
            SetDisplayMemberPath();
        }

        private void OnIsEditablePropertyChanged(DependencyObject sender, DependencyProperty dp)
        {
            // Before loading, OnApplyTemplate does this check, so a change to IsEditable is
            // handled here only once the box is loaded.
            if ((sender as RibbonComboBox).IsLoaded)
            {
                SetDisplayMemberPath();
            }
        }

        private void SetDisplayMemberPath()
        {
            // Only an editable box with items added directly and no DisplayMemberPath of its own
            // gets the default path. Once the path is set, the empty-path test fails, so this
            // never runs twice and never replaces a path the caller chose.
            if (IsEditable && ItemsSource == null && string.IsNullOrEmpty(DisplayMemberPath))
            {
                // Without a path the edit text would show the item object itself; Content makes it
                // show what the item displays.
                DisplayMemberPath = "Content";
                if (SelectedItem != null && SelectedItem is RibbonComboBoxItem && (SelectedItem as RibbonComboBoxItem).Content != null)
                {
                    // An item selected before the path was set does not refresh the edit text, so
                    // its content is copied into Text here; an item with null Content leaves Text
                    // as it is.
                    Text = (SelectedItem as RibbonComboBoxItem).Content.ToString();
                }
            }
        }

        private void OnScreenTipCalled()
        {
            // Only a non-null ScreenTip is handed to ToolTipService as the box's tooltip.
            if (this.ScreenTip != null)
            {
                ToolTipService.SetToolTip(this, this.ScreenTip);
            }
        }

        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonComboBox ribbonComboBox = d as RibbonComboBox;
            ribbonComboBox.OnScreenTipCalled();
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each item that is not already a container is wrapped in a RibbonComboBoxItem, so
            // ribbon item styling applies to items given as plain data.
            return new RibbonComboBoxItem();
        }

        /// <inheritdoc/>
        FrameworkElement IRibbonItem.Clone()
        {
            RibbonComboBox ribbonComboBox = new RibbonComboBox();
            // Visits the public properties of the runtime type that can be read and written; a
            // property with no writable match on a plain RibbonComboBox is skipped. Items has no
            // setter, so it is copied through the ItemsSource branch below.
            foreach (var propertyItem in this.GetType().GetProperties())
            {
                if (propertyItem.CanRead && propertyItem.CanWrite)
                {
                    var name = propertyItem.Name;
                    var value = propertyItem.GetValue(this);
                    var targetPropertyInfo = ribbonComboBox.GetType().GetProperty(name);
                    if (targetPropertyInfo != null && targetPropertyInfo.CanWrite)
                    {
                        // A setter that throws surfaces as TargetInvocationException and is
                        // caught, so that property is skipped and the rest are still copied.
                        try
                        {
                            // These transform, projection and theme properties keep the clone's
                            // defaults.
                            if (name == "RequestedTheme" || name == "Projection" || name == "RenderTransform" || name == "RenderTransformOrigin" || name == "Transform3D")
                            {
                                continue;
                            }

                            if (propertyItem.PropertyType == typeof(Color))
                            {
                                targetPropertyInfo.SetValue(ribbonComboBox, (Color)value);
                            }
                            else if(name == "Width")
                            {
                                // The clone's Width is always 100, whatever width the source has,
                                // including an unset one.
                                ribbonComboBox.Width = 100;
                            }
                            else if (name == "Foreground")
                            {
                                ribbonComboBox.SetBinding(Control.ForegroundProperty, new Binding() { Path = new PropertyPath(name), Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
                            }
                            else if (name == "SelectedIndex")
                            {
                                // SelectedIndex is bound two-way instead of copied, so choosing an
                                // item in either box selects the same index in the other.
                                ribbonComboBox.SetBinding(Selector.SelectedIndexProperty, new Binding() { Path = new PropertyPath(name), Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
                            }
                            else if (propertyItem.Name == "ItemsSource")
                            {
                                // A bound ItemsSource is shared as-is, and the items loop is
                                // skipped because the clone's items then come from that source.
                                if (value != null)
                                {
                                    ribbonComboBox.ItemsSource = value;
                                    continue;
                                }

                                // With no ItemsSource the directly added items are copied one by
                                // one. RibbonComboBoxItem entries are cloned, since one element
                                // cannot be in two item lists; plain data objects are added as
                                // they are; other UI elements are left out.
                                foreach (object item in this.Items)
                                {
                                    if (item is RibbonComboBoxItem ribbonComboBoxItem)
                                    {
                                        RibbonComboBoxItem newItem = (RibbonComboBoxItem)ribbonComboBoxItem.Clone();
                                        ribbonComboBox.Items.Add(newItem);
                                    }
                                    else if (item != null && !(item is UIElement))
                                    {
                                        ribbonComboBox.Items.Add(item);
                                    }
                                }
                            }
                            else if (name == "Tag")
                            {
                                // The clone's Tag holds the original combo box so it can be
                                // reached from the clone; the source's own Tag value is not
                                // copied.
                                ribbonComboBox.Tag = this as RibbonComboBox;
                            }
                            else if (propertyItem.PropertyType == typeof(ResourceDictionary))
                            {
                                // A new dictionary gets the same keys and values, so entries are
                                // shared but the dictionary is not.
                                ResourceDictionary valueDict = (ResourceDictionary)value;
                                ResourceDictionary newDict = new ResourceDictionary();
                                foreach (object key in valueDict.Keys)
                                {
                                    object val = valueDict[key];
                                    newDict.Add(key, val);
                                }

                                targetPropertyInfo.SetValue(ribbonComboBox, newDict);
                            }
                            else
                            {
                                targetPropertyInfo.SetValue(ribbonComboBox, value);
                            }
                        }
                        catch (TargetInvocationException)
                        {
                        }
                    }
                }
            }

            return ribbonComboBox;
        }
    }
}
