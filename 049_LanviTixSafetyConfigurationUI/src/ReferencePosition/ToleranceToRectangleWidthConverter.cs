/*
 * Computes the pixel width of the tolerance band: twice the tolerance as a fraction of the axis
 * range, times the available width, capped at the full width. Any invalid input gives 0.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public class ToleranceToRectangleWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 4 || !(values[3] is double rectWidth) || rectWidth < 1)
            {
                return 0.0;
            }
            if (!(values[0] is double tolerance) || tolerance <= 0)
            {
                return 0.0;
            }
            if (!(values[1] is double axisMin) || !(values[2] is double axisMax) || axisMax <= axisMin)
            {
                return 0.0;
            }
            double axisRange = axisMax - axisMin;
            double tolInAxisCoord = tolerance * 2;
            // Clamping keeps the factor at or below 1. For example, tolerance 10 on axis -100..100
            // with width 400 gives 20/200 = 0.1, so the width is 40.
            tolInAxisCoord = axisRange >= tolInAxisCoord ? tolInAxisCoord : axisRange;
            double rectAxisFactor = tolInAxisCoord / axisRange;
            return rectWidth * rectAxisFactor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
