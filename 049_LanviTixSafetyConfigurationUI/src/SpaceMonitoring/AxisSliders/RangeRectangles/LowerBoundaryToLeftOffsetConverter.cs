/*
 * Clamps an axis slider's left offset for a range's lower boundary so that it is never negative.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    public class LowerBoundaryToLeftOffsetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The offset is computed by the shared position converter.
            var result = new UI.AxisSliders.PositionToLeftOffsetConverter().Convert(values, targetType, parameter, culture);

            // A negative offset or a result that is not a double becomes 0.0, but NaN still passes
            // through.
            if (result is double leftOffset && !(leftOffset < 0)) return result;

            return 0.0;
        }

        /// <summary>
        /// Converting back is left to the shared converter, with no clamping.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            new UI.AxisSliders.PositionToLeftOffsetConverter().ConvertBack(value, targetTypes, parameter, culture);
    }
}
