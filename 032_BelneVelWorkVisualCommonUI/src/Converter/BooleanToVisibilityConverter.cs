using System;
using System.Windows;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.WorkVisualCommonUI.Converter
{
    /// <summary>
    /// Converts one or more boolean values into a visibility state.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Combines the boolean values into a visibility state.
        /// </summary>
        /// <param name="values">The boolean values to combine.</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">Operation ("AND", "OR", optionally prefixed with "N") followed by the visibility used for false.</param>
        /// <param name="culture">not used</param>
        /// <returns>The resulting visibility.</returns>
        [ExcludeFromAutomaticTest]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                // With no parameter the values are combined with AND and false maps to Hidden.
                parameter = "AND";
            }

            // The exact parameter "Collapsed" checks only values[0]; if it is true the text
            // "Collapsed" goes on as the operation, which is neither OR nor N-prefixed, so it acts
            // as AND with false mapped to Hidden.
            if (parameter.ToString() == "Collapsed" && !(bool)values[0])
            {
                return Visibility.Collapsed;
            }

            var falseVisibility = Visibility.Hidden;
            // The cast requires a string parameter; a word after the operation names the false
            // visibility, e.g. "NOR Collapsed" gives negate true, OR, and Collapsed for false.
            string[] parts = ((string)parameter).Split(' ');
            string operation = parts[0];
            if (parts.Length > 1)
            {
                // Parsing ignores case, so "collapsed" works; an unknown name throws
                // ArgumentException.
                falseVisibility = (Visibility)Enum.Parse(typeof(Visibility), parts[1], true);
            }

            bool negate = operation.ToUpperInvariant().StartsWith("N");
            // Anything except OR after the optional N prefix means AND; for example "NAND" or
            // "XYZ" both combine with AND.
            bool useAnd = (negate ? operation.Substring(1) : operation).ToUpperInvariant() != "OR";
            // Starting from true for AND and false for OR makes an empty values array give Visible
            // for AND and the false visibility for OR, before negation.
            bool result = useAnd;
            for (int index = 0; index < values.Length; index++)
            {
                // An unresolved binding in any slot returns the false visibility at once, even
                // under negation.
                if (values[index] == DependencyProperty.UnsetValue)
                {
                    return falseVisibility;
                }

                if (useAnd)
                {
                    result &= (bool)values[index];
                }
                else
                {
                    result |= (bool)values[index];
                }
            }

            if (negate)
            {
                result = !result;
            }

            return result ? Visibility.Visible : falseVisibility;
        }

        /// <summary>
        /// Converts a boolean value into a visibility state.
        /// </summary>
        /// <param name="value">The boolean value.</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">Optional "NOT" and the visibility used for false, separated by spaces.</param>
        /// <param name="culture">not used</param>
        /// <returns>The resulting visibility.</returns>
        [ExcludeFromAutomaticTest]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var falseVisibility = Visibility.Hidden;
            bool negate = false;
            // A non-string parameter is ignored; each space-separated word is either NOT or a
            // visibility name, so "NOT Collapsed" and "Collapsed NOT" are equivalent.
            string[] parts = parameter is string ? ((string)parameter).Split(' ') : new string[0];
            bool result;
            for (int index = 0; index < parts.Length; index++)
            {
                if (parts[index].Equals("NOT", StringComparison.InvariantCultureIgnoreCase))
                {
                    negate = true;
                }
                else
                {
                    // Any word other than NOT must be a Visibility name, otherwise Enum.Parse
                    // throws; with several names the last one wins.
                    falseVisibility = (Visibility)Enum.Parse(typeof(Visibility), parts[index], true);
                }
            }

            // The cast throws for null or non-bool values, including UnsetValue, unlike the
            // multi-value overload.
            result = (bool)value;
            if (negate)
            {
                result = !result;
            }

            return result ? Visibility.Visible : falseVisibility;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        [Throws(typeof(NotSupportedException))]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        [Throws(typeof(NotSupportedException))]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
