using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using System.Diagnostics;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    /// Provides the calculations of the math function curves
    /// </summary>
    public static class MathFuncHelper
    {
        /// <summary>
        /// Creates a result-curve that displays the differences between consecutive values from a certain source-curve.
        /// Math.function is: result = (value_curve_n+1 - value_curve_n)* Frequency
        /// </summary>
        /// <param name="source">The curve where to take the values from</param>
        /// <param name="result">The curve where to put the calculated values in</param>
        public static void DifferentialMathFunc(FullChannelDataSet source, List<double> result)
        {
            // Index 0 has no predecessor, so it copies the source value; every later point is the
            // step difference divided by scaleFactor, e.g. samples 2 then 5 with scaleFactor 0.5
            // give 6.
            for (var i = 0; i < result.Count; i++)
            {
                if (i > 0)
                {
                    // result = (value_n+1 - value_n)* Frequency
                    result[i] = (source[i] - source[i-1])*(1d/ source.scaleFactor);
                }
                else result[i] = source[i];
            }
        }

        /// <summary>
        /// Creates a result-curve that displays the maximum values within a rectangle of a certain source-curve.
        /// Math.function is: result = Max_(2n+1) consecutive values
        /// </summary>
        /// <param name="source">The curve where to take the values from</param>
        /// <param name="result">The curve where to put the calculated values in</param>
        /// <param name="length">Length of the rectangle</param>
        /// <remarks>This implements the so called "Hull curve" function</remarks>
        public static void HullMaxMathFunc(FullChannelDataSet source, List<double> result, int length)
        {
            // The first pass writes window maxima into this copy, and the second pass averages
            // those maxima, so the source itself is never changed.
            var sourceCopy = source.GetRange(0, source.Count);
            for (var i = 0; i < sourceCopy.Count; i++) // Getting maximum values
            {
                int startPosition;
                if (i < length / 2) startPosition = 0;
                else startPosition = i - (length / 2);

                int endPosition;
                // Near the end the window is clipped to the list end; near the start it is clipped
                // to zero, so edge windows hold fewer values.
                if (i > sourceCopy.Count - (length / 2)) endPosition = result.Count;
                else endPosition = i + (length / 2);

                sourceCopy[i] = source.GetRange(startPosition, endPosition - startPosition).Max();
            }

            for (var i = 0; i < result.Count; i++) // Calculating mean values
            {
                int startPosition;
                if (i < length / 2) startPosition = 0;
                else startPosition = i - (length / 2);

                int endPosition;
                if (i > result.Count - (length / 2)) endPosition = result.Count;
                else endPosition = i + (length / 2);

                result[i] = sourceCopy.GetRange(startPosition, endPosition - startPosition).Average();
            }
        }

        /// <summary>
        /// Creates a result-curve that displays the sum of all consecutive values from a certain source-curve.
        /// Math.function is: result = Integral(values)-ValuesAverage
        /// </summary>
        /// <param name="source">The curve where to take the values from</param>
        /// <param name="result">The curve where to put the calculated values in</param>
        /// <remarks>Represents Method U_n+1 = U_n + f(tn+1)-K</remarks>
        public static void IntegralMathFunc(FullChannelDataSet source, List<double> result)
        {

            // K in the formula is the mean of the whole curve; subtracting it before summing keeps
            // a constant offset from making the sum drift.
            var sourceCopy = source.Average();
            for (var i = 0; i < result.Count; i++)
            {
                if (i == 0)
                {
                    // Method U_n+1 = U_n + f(tn+1)-K with U_n+1 = Integral value, U_n = value of the point before
                    result[i] = source[i] - sourceCopy;
                }
                else
                {
                    // Method U_n+1 = U_n + f(tn+1)-K with U_n+1 = Integral value, U_n = value of the point before
                    result[i] = result[i-1] + source[i] - sourceCopy;
                }
            }

            // The running sum is multiplied by the step width only after all points are summed,
            // e.g. sums 1, 3 with scaleFactor 0.5 give 0.5, 1.5.
            for (var i = 0; i < result.Count; i++) // Step-Width * Sum
            {
                result[i] = result[i] * source.scaleFactor;
            }
        }

        /// <summary>
        /// Creates a result-curve that displays the mean values within a rectangle of a certain source-curve.
        /// </summary>
        /// <param name="source">The curve where to take the values from</param>
        /// <param name="result">The curve where to put the calculated values in</param>
        /// <param name="length">Length of the rectangle to build the mean value from</param>
        public static void LinearMathFunc(FullChannelDataSet source, List<double> result, int length)
        {
            // Centred window of about length values, e.g. length 4 at i 10 averages indices 8 to
            // 11; edge windows are clipped and hold fewer values.
            for (var i = 0; i < result.Count; i++) // Calculating mean values
            {
                int startPosition;
                if (i < length / 2) startPosition = 0;
                else startPosition = i - (length / 2);

                int endPosition;
                if (i > result.Count - (length / 2)) endPosition = result.Count;
                else endPosition = i + (length / 2);
                result[i] = source.GetRange(startPosition, endPosition - startPosition).Average();
            }
        }

        /// <summary>
        /// Creates a result-curve that displays the mean value of the visible range of a certain source-curve.
        /// </summary>
        /// <param name="source">The curve where to take the values from</param>
        /// <param name="result">The curve where to put the calculated values in</param>
        public static void MeanMathFunc(FullChannelDataSet source, List<double> result)
        {
            // The visible index range is clamped to the sample list so GetRange stays in bounds
            // when the view extends past the data.
            var lowerBound = source.MinVisibleIndex;
            var upperBound = source.MaxVisibleIndex;
            if (source.MinVisibleIndex < 0) lowerBound = 0;
            if (source.MaxVisibleIndex > source.Count()) upperBound = source.Count();

            var meanValue = source.GetRange(lowerBound, upperBound - lowerBound).Average();
            // Every point gets the same value, giving a flat line at the mean of the visible
            // range.
            for (var i = 0; i < result.Count; i++)
            {
                result[i] = meanValue;
            }
        }

        public static void Polynomial2MathFunc(FullChannelDataSet source, List<double> result, int polynomialDegree, int helpPointAmount)
        {
            var avgY = source.Average();
            var helpArrayX = new double[helpPointAmount];
            var helpArrayY = new double[helpPointAmount];
            // A polynomial through n help points has degree at most n - 1, so the degree is capped
            // to that.
            if (polynomialDegree >= helpPointAmount) polynomialDegree = helpPointAmount - 1;

            var sourceX = new double[helpPointAmount];
            var sourceY = new double[helpPointAmount];

            for (var r = 0; r < helpPointAmount; r++)
            {
                // Help points are evenly spaced sample indices, using integer division, e.g. 100
                // samples with 4 points picks indices 0, 25, 50, 75.
                sourceX[r] = r*(source.Count/helpPointAmount);
                sourceY[r] = source[(int) sourceX[r]];
                // The x positions are converted from sample index to time by scaleFactor and a
                // factor of 1000.
                sourceX[r] = sourceX[r]*source.scaleFactor*1000d;
            }

            for (var i = 0; i <= polynomialDegree; i++)
            {
                helpArrayX[i] = sourceY[i];
            }

            // Newton divided differences are computed in place, so j runs downward to read the
            // previous order's values before they are overwritten.
            for (var i = 1; i <= polynomialDegree; i++)
            {
                for (var j = polynomialDegree; j >= i; j--)
                {
                    helpArrayX[j] = (helpArrayX[j] - helpArrayX[j-1]) / (sourceX[j] - sourceX[j-i]);
                }
            }

            for (var i = 0; i <= polynomialDegree; i++)
            {
                helpArrayY[i] = helpArrayX[i];
            }
            // Converts the Newton coefficients into plain power coefficients by nested
            // multiplication, again going downward so each step reads values not yet updated.
            for (var i = 0; i <= polynomialDegree-1; i++)
            {
                for (var j = polynomialDegree-1; j >= i; j--)
                {
                    helpArrayY[j] = helpArrayY[j] - sourceX[j-i]*helpArrayY[j + 1];
                }
            }
            for (var i = 0; i < result.Count; i++)
            {
                var x = i * source.scaleFactor * 1000d; // width_step_multiplicator
                // The polynomial is evaluated with terms up to x^4, so helpArrayY must hold at
                // least five entries.
                result[i] = helpArrayY[0] + helpArrayY[1] * x + helpArrayY[2] * Math.Pow(x, 2d) + helpArrayY[3] * Math.Pow(x, 3d) + helpArrayY[4] * Math.Pow(x, 4d);
            }
        }

        public static void TriangleMathFunc(FullChannelDataSet source, List<double> result, int length)
        {
            for (var i = 0; i < result.Count; i++)
            {
                int startPosition;
                if (i < length / 2) startPosition = 0;
                else startPosition = i - (length / 2);

                int endPosition;
                if (i > result.Count - (length / 2)) endPosition = result.Count;
                else endPosition = i + (length / 2);

                var rangedResult = new List<double>(length);
                rangedResult = source.GetRange(startPosition, endPosition - startPosition);
                for (var j = 0; j < rangedResult.Count; j++)
                {
                    var value = Math.Abs(i - (startPosition + j));
                    rangedResult[j] = source[startPosition + j]*value;
                }

                result[i] = rangedResult.Average();
            }
        }
    }
}
