using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Controls.Converters
{
    public class ConfigurableBooleanToVisibilityConverter : IValueConverter
    {
        public ConfigurableBooleanToVisibilityConverter() : this(Visibility.Visible, Visibility.Collapsed) {}

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurableBooleanToVisibilityConverter" /> class.
        /// </summary>
        /// <param name="trueValue">The true value.</param>
        /// <param name="falseValue">The false value.</param>
        public ConfigurableBooleanToVisibilityConverter(Visibility trueValue, Visibility falseValue)
        {
            True = trueValue;
            False = falseValue;
        }

        /// <summary>
        ///     Gets or sets the value produced when the <see cref="Convert" /> method receives <c>false</c> as an input.
        /// </summary>
        /// <value>The false.</value>
        public Visibility False { get; set; }

        /// <summary>
        ///     Gets or sets the value produced when the <see cref="Convert" /> method receives <c>true</c> as an input.
        /// </summary>
        /// <value>The true.</value>
        public Visibility True { get; set; }

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        ///     A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boxed true, including null or a non-bool, yields False.
            return value is bool && (bool) value ? True : False;
        }

        /// <summary>
        ///     Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        ///     A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a value equal to True maps back to true; every other visibility gives false.
            return value is Visibility && Equals((Visibility) value, True);
        }
    }

    /// <summary>
    /// Converts an Enum value to its integer value and back; for the way back the enum type is given as the converter parameter
    /// </summary>
    public  class EnumEntryToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 uses the enum's underlying value; one outside the int range throws
            // OverflowException.
            return System.Convert.ToInt32(value);
        }

        public  object ConvertBack(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            // The parameter must be the enum Type. Without it, nothing is written back to the
            // source.
            if (parameter == null)
                return Binding.DoNothing;

            var intValue = System.Convert.ToInt32(value);
            // When several names share a number, the first one GetValues yields is returned; no
            // match leaves the source unchanged.
            foreach (var enumValue in System.Enum.GetValues((Type)parameter)
                                    .Cast<object>()
                                    .Where(enumValue => System.Convert.ToInt32(enumValue) == intValue))
            {
                return enumValue;
            }
            return Binding.DoNothing;
        }
    }

    public class InverseNullableBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            return InvertBool(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, 
            object parameter, CultureInfo culture)
        {
            return InvertBool(value, targetType);
        }

        private static object InvertBool(object value, Type targetType)
        {
            // Null yields null when the target is bool?, otherwise false.
            if (value == null) return targetType == typeof(bool?) ? null : (object)false;

            // A boxed bool? is either null or a boxed bool, so both tests accept the same values.
            if (targetType == typeof(bool?) && value is bool? ||
                targetType == typeof(bool?) && value is bool)
            {
                var boolValue = (bool?)value;
                return boolValue == null ? null : (bool?)!boolValue;
            }
            if (targetType == typeof(bool) && value is bool)
            {
                return !(bool)value;
            }
            // Any other pairing throws, for example a target type of object.
            throw new InvalidOperationException($"The value ({value.GetType()}) is not convertible to target type {targetType}");
        }
    }

    public class ReversedBooleanToVisibilityCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var c =   new BooleanToVisibilityConverter();
            // The value is negated before the stock converter runs. The cast throws on null or a
            // non-bool value.
            var r = (Visibility)c.Convert(!(bool)value, targetType, parameter, culture);
            if (r == Visibility.Hidden)
                return Visibility.Collapsed;
            return r;
        }

        [Throws(typeof(NotSupportedException))]
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // One-way only; binding this two-way fails on the first write back.
            throw new NotSupportedException("ConvertBack");
        }
    }

}
