/*
 * Computes the left offset for an element placed beside the slider's position marker so that it
 * stays inside the line. The first four values go unchanged to PositionToLeftOffsetConverter, and
 * the fifth is the element's own width. Any non-double value, a wrong count or a line width below
 * 1 yields 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI.AxisSliders
{
    public class PositionAndWidthToLeftOffsetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double actualWidthLine;
            double pos;
            double width;

            if (values.Length == 5)
            {
                var value = values[3];
                switch (value)
                {
                    case double d when d < 1:
                        return 0.0;
                    case double d:
                        actualWidthLine = d;
                        break;
                    default:
                        return 0.0;
                }
            }
            else
            {
                return 0.0;
            }

            var valueFive = values[4];
            switch (valueFive)
            {
                case double d:
                    width = d;
                    break;
                default:
                    return 0.0;
            }

            var objValue = new PositionToLeftOffsetConverter().Convert(values.Take(4).ToArray(), targetType, parameter, culture);
            switch (objValue)
            {
                case double d:
                    pos = d;
                    break;
                default:
                    return 0.0;
            }

            return width + pos > actualWidthLine ? ShiftStartPosition(pos, width) : pos;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static double ShiftStartPosition(double startPoint, double actualWidthObject)
        {
            const double Offset = 10;
            startPoint -= actualWidthObject + Offset;

            // The result is clamped at 0: position 30 and width 50 give -30, which becomes 0.
            if (startPoint < 0)
            {
                return 0;
            }

            return startPoint;
        }
    }
}
