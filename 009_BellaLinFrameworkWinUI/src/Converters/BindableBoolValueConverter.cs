/*
 * Holds a true value and a false value of type T as dependency properties, so both can come from
 * bindings, and maps between bool and those values. BoolToValue picks one of the pair, swapped
 * when Inverted is set, while ValueToBool compares only against TrueValue.
 */
using BellaLin.Framework.WinUI.Extensions;
using Microsoft.UI.Xaml;
using System;

namespace BellaLin.Framework.WinUI.Converters
{
    /// <summary>
    /// Deriving from DependencyObject<br/>
    /// This class utilizes a bindable property<br/>
    /// for binding true and false values.
    /// </summary>
    public abstract class BindableBoolValueConverter<T> : DependencyObject
    {
        public BindableBoolValueConverter()
        {
        }

        /// <summary>
        /// A plain property rather than a dependency property, so it can be set in markup but
        /// cannot be the target of a binding.
        /// </summary>
        public bool Inverted { get; set; }

        public T TrueValue
        {
            get => (T)GetValue(TrueValueProperty);
            set => SetValue(TrueValueProperty, value);
        }

        public T FalseValue
        {
            get => (T)GetValue(FalseValueProperty);
            set => SetValue(FalseValueProperty, value);
        }

        /// <summary>
        /// Static fields of a generic type exist once per closed type, so each T gets its own pair
        /// of registrations.
        /// </summary>
        public static readonly DependencyProperty TrueValueProperty =
            DependencyProperty.Register(nameof(TrueValue), typeof(T),
                    typeof(BindableBoolValueConverter<T>), new PropertyMetadata(null));

        public static readonly DependencyProperty FalseValueProperty =
            DependencyProperty.Register(nameof(FalseValue), typeof(T),
                    typeof(BindableBoolValueConverter<T>), new PropertyMetadata(null));

        /// <summary>
        /// With Inverted set, true yields FalseValue and false yields TrueValue; any exception from
        /// the property getters surfaces as an ArgumentException.
        /// </summary>
        public virtual T BoolToValue(bool value)
        {
            try
            {
                if (value)
                {
                    return Inverted ? FalseValue : TrueValue;
                }
                else
                {
                    return Inverted ? TrueValue : FalseValue;
                }
            }
            catch (Exception)
            {
                throw new ArgumentException($"value");
            }
        }

        /// <summary>
        /// Null gives false; otherwise only equality with TrueValue gives true, and Inverted is not
        /// consulted.
        /// </summary>
        public virtual bool ValueToBool(T value)
        {
            if (value == null) { return false; }
            return value.Equals(TrueValue);
        }

        /// <summary>
        /// Unlike the bool overload, this one ignores Inverted, and an exception thrown by the
        /// predicate surfaces as an ArgumentException.
        /// </summary>
        public virtual T BoolToValue(Func<bool> predicate)
        {
            try
            {
                if (predicate()) { return TrueValue; }
                else { return FalseValue; }
            }
            catch (Exception)
            {
                throw new ArgumentException($"value");
            }
        }
    }
}
