/*
 * An item container for RibbonComboBox that takes its own default style and can copy itself into a
 * new item. Clone reads each public read-write property by reflection and writes it to the new
 * item, binding Foreground two-way to this item and setting the copy's Tag to this item.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using System.Drawing;
using System.Reflection;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the comboboxitem control to use in <see cref="RibbonComboBox"/>
    /// </summary>
    public class RibbonComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonComboBoxItem"/> class.
        /// </summary>
        public RibbonComboBoxItem()
        {
            this.DefaultStyleKey = typeof(RibbonComboBoxItem);
        }

        internal object Clone()
        {
            RibbonComboBoxItem RibbonComboBoxItem = new RibbonComboBoxItem();
            // Only properties the runtime type can both read and write, and that have a writable
            // match on RibbonComboBoxItem, are copied.
            foreach (var propertyItem in this.GetType().GetProperties())
            {
                if (propertyItem.CanRead && propertyItem.CanWrite)
                {
                    var name = propertyItem.Name;
                    var value = propertyItem.GetValue(this);
                    var targetPropertyInfo = RibbonComboBoxItem.GetType().GetProperty(name);
                    if (targetPropertyInfo != null && targetPropertyInfo.CanWrite)
                    {
                        // A setter that throws is reported as TargetInvocationException and
                        // caught, so only that property is skipped.
                        try
                        {
                            // These theme, projection and transform properties keep the new item's
                            // defaults.
                            if (name == "RequestedTheme" || name == "Projection" || name == "RenderTransform" || name == "RenderTransformOrigin" || name == "Transform3D")
                            {
                                continue;
                            }

                            if (propertyItem.PropertyType == typeof(Color))
                            {
                                targetPropertyInfo.SetValue(RibbonComboBoxItem, (Color)value);
                            }
                            else if (name == "Foreground")
                            {
                                // Foreground is bound two-way to this item, so a later change to
                                // either item's Foreground reaches the other.
                                RibbonComboBoxItem.SetBinding(Control.ForegroundProperty, new Binding() { Path = new PropertyPath(name), Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
                            }
                            else if (propertyItem.PropertyType == typeof(ResourceDictionary))
                            {
                                ResourceDictionary valueDict = (ResourceDictionary)value;
                                ResourceDictionary newDict = new ResourceDictionary();
                                foreach (object key in valueDict.Keys)
                                {
                                    object val = valueDict[key];
                                    newDict.Add(key, val);
                                }

                                targetPropertyInfo.SetValue(RibbonComboBoxItem, newDict);
                            }
                            else if (name == "Tag")
                            {
                                // The copy's Tag points at this item, so code handling the copy
                                // can find the item it came from; this item's own Tag value is not
                                // carried over.
                                RibbonComboBoxItem.Tag = this as RibbonComboBoxItem;
                            }
                            else
                            {
                                targetPropertyInfo.SetValue(RibbonComboBoxItem, value);
                            }
                        }
                        catch (TargetInvocationException)
                        {
                        }
                    }
                }
            }

            return RibbonComboBoxItem;
        }
    }
}
