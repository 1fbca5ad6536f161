namespace BelneVel.BrisaLio
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    ///     Converter. That changes a value by a static value. Values can be accepted and returned by an double and integer.
    ///     The static value for the converter has to be transported via the parameter inside a string.
    /// </summary>
    public class RelativeOffsetConverter : IValueConverter
    {
        /// <summary>
        ///     Modifies source data before passing it to the target for display in the UI.
        ///     The conversion should be used to reduce the source data by a static value.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of data expected by the target dependency property.</param>
        /// <param name="parameter">An optional parameter to be used when performing the conversion.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the target dependency property.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without an offset parameter the value passes through unchanged.
            if (parameter == null)
            {
                return value;
            }

            // Offset text is parsed with a fixed culture rather than the binding culture, so a
            // value like "12.5" reads the same on every machine.
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en-EN");
            if (targetType == typeof(double))
            {
                // The source may be a double or an integer; both are widened to double here.
                double val = System.Convert.ToDouble(value);
                double argument;
                if (double.TryParse(parameter.ToString(), NumberStyles.Any, cultureInfo, out argument))
                {
                    // Subtracts the offset, so a value of 100 with parameter "12.5" gives 87.5; an
                    // unparsable parameter leaves the value as it is.
                    val -= argument;
                }

                return val;
            }
            if (targetType == typeof(int))
            {
                int val = (int)value;
                int argument;
                // The int path parses with the current culture and default styles, unlike the
                // double path.
                if (int.TryParse(parameter.ToString(), out argument))
                {
                    val -= argument;
                }

                return val;
            }

            // Any other target type gets the value back unchanged.
            return value;
        }

        /// <summary>
        ///     Modifies data passed from the <see cref="T:System.Windows.DependencyObject" /> before passing it to the source.
        /// </summary>
        /// <param name="value">The value being passed from the target.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of data expected by the source.</param>
        /// <param name="parameter">An optional parameter to be used when performing the conversion.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the source.</returns>
        /// <exception cref="System.NotImplementedException">Not in use.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
