using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using LanviTix.SafetyConfiguration.UI.AxisSliders;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public class ToleranceToLeftOffsetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected order: centre, tolerance, axis min, axis max, rectangle width; all must be
            // boxed doubles or the offset is 0.
            if (values.Length != 5 || !values.All(val => val is double))
            {
                return 0.0;
            }
            double centerPositon = (double)values[0], tolerance = (double)values[1], axisMin = (double)values[2], axisMax = (double)values[3], rect = (double)values[4];
            if (tolerance <= 0) // abort condition --> like the special binding value "UnsetValue"
            {
                return 0.0;
            }
            if (axisMax <= axisMin) // abort condition --> like the special binding value "UnsetValue"
            {
                return 0.0;
            }
            // values for the left knob
            object[] leftValues = new object[] { centerPositon - tolerance, axisMin, axisMax, rect };
            // convert the values to a left margin of the knob at the left end of the tolerance area
            object answer = new PositionToLeftOffsetConverter().Convert(leftValues, targetType, parameter, culture);
            // A negative offset from the position converter is clamped to 0.
            if (!(answer is double) || (double)answer < 0f)//abort condition --> like the special binding value "UnsetValue"
            {
                return 0.0;
            }
            // Example: centre 0, tolerance 10 places the band's left edge where position -10 lies
            // on the slider.
            double leftOffset = (double)answer;
            return leftOffset;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new PositionToLeftOffsetConverter().ConvertBack(value, targetTypes, parameter, culture); ;
        }
    }
}
