/*
 * Maps an axis position linearly onto a horizontal offset along a line. The values are position,
 * minimum, maximum and the line's width, in that order, and the offset is (position - minimum) /
 * (maximum - minimum) * width.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.SafetyConfiguration.UI.AxisSliders
{
    public class PositionToLeftOffsetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double actualWidthLine;
            double pointDegree;
            double maxDegree;
            double minDegree;

            if (values.Length == 4)
            {
                var value = values[3];

                switch (value)
                {
                    // A line narrower than 1 unit yields 0.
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

            // A non-double position, minimum or maximum also yields 0.
            var valueTwo = values[0];
            switch (valueTwo)
            {
                case double d:
                    pointDegree = d;
                    break;
                default:
                    return 0.0;
            }

            var valueOne = values[1];
            var valueThree = values[2];

            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (valueOne)
            {
                case double d:
                    switch (valueThree)
                    {
                        case double degree:
                            {
                                minDegree = d;
                                maxDegree = degree;

                                // An empty or inverted range returns 0, which also avoids dividing
                                // by zero.
                                if (maxDegree <= minDegree)
                                {
                                    return 0.0;
                                }

                                break;
                            }

                        default:
                            return 0.0;
                    }

                    break;
                default:
                    return 0.0;
            }

            var resultDegree = maxDegree - minDegree;
            // Example: minimum -170, maximum 170, position 0 and width 340 give 170 / 340 * 340 =
            // 170, the middle of the line. Positions outside the range are not clamped and give
            // offsets below 0 or beyond the width.
            return (pointDegree - minDegree) / resultDegree * actualWidthLine;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
