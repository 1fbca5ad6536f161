using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Converters
{
    /// <summary> 
    /// Implements a custom width converter, which allows to calculate the width value based on
    /// the given parameter value.
    /// </summary>
    /// <remarks>
    /// Note that this class can not be sealed, since it is used in the WPF resources !!
    /// </remarks>
    [ValueConversion(typeof(double), typeof(double))]    
    public class WidthConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// This method calculates the new width based on the input value and the parameter. The maximal
        /// value is the value specified in the input value. The parameter will reduce this width. If
        /// no parameter is given the input width value is taken.
        /// </summary>
        /// <param name="value">The input value </param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">The parameter value</param>
        /// <param name="culture">The culture</param>
        /// <returns>The calculated width</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is parsed with the invariant culture, so "12.5" reads the same under
            // any UI culture. For example, width 300 with parameter "20" gives 280. The result is
            // not clamped, so a parameter larger than the width gives a negative value.
            double parameterValue = 0;
            if (value is double && parameter != null && Double.TryParse(parameter.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out parameterValue))
            {                
                return (double)value - parameterValue;                
            }
            
            // A non-double value, or a missing or unparsable parameter, passes the input through
            // unchanged.
            return value;
        }

        /// <summary>
        /// Reverses the conversion (Do nothing is supported)
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }

        #endregion
    }
}
