/*
 * Builds the tooltip text for an axis slider from five bound values in a fixed order: current
 * position, hardware minimum, hardware maximum, software minimum and software maximum. Any value
 * that is not a boxed double makes it return an empty string instead of a partial tooltip.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI.AxisSliders
{
    public class LimitsToolTipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong value count throws, whereas a wrong value type only yields empty text.
            if (values.Length != 5)
            {
                throw new ArgumentException("Number of arguments not as expected.");
            }

            double currentPos;
            double hardwareMin;
            double hardwareMax;
            double softwareMin;
            double softwareMax;

            var value = values[0];
            if (value is double currentPosValue)
            {
                currentPos = currentPosValue;
            }
            else
            {
                return string.Empty;
            }

            value = values[1];
            if (value is double hardwareMinValue)
            {
                hardwareMin = hardwareMinValue;

                value = values[2];
                if (value is double hardwareMaxValue)
                {
                    hardwareMax = hardwareMaxValue;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }

            value = values[3];
            if (value is double softwareMinValue)
            {
                softwareMin = softwareMinValue;

                value = values[4];
                if (value is double softwareMaxValue)
                {
                    softwareMax = softwareMaxValue;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }

            // The format arguments are reordered: placeholders 0 to 3 receive the hardware and
            // software limits and placeholder 4 receives the current position, so the resource
            // string must use that numbering.
            return string.Format(Resources.HardAndSoftLimitsToolTip, hardwareMin, hardwareMax, softwareMin, softwareMax, currentPos);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back throws.
            throw new NotImplementedException();
        }
    }
}
