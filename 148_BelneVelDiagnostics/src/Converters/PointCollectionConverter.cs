/*
 * Turns a DataSet, a sequence of DataPoint or a sequence of Point into a WPF PointCollection for
 * drawing. DataSet and DataPoint input is normalized so each axis maps its range onto 0..1, while
 * Point input is copied unchanged. The type checks run one after another, and a later match
 * replaces an earlier result; input that matches none yields null. ConvertBack turns a
 * PointCollection back into a list of points truncated toward zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Diagnostics.Converters
{
    [ValueConversion(typeof(IEnumerable<Point>), typeof(PointCollection))]
    [ValueConversion(typeof(IEnumerable<DataPoint>), typeof(PointCollection))]
    [ValueConversion(typeof(DataSet), typeof(PointCollection))]
    public class PointCollectionConverter : IValueConverter
    {
        /// <summary>
        /// Get a scaling factor that is either one (if no range) or is 1/(max-min)
        /// </summary>
        private static double GetScale(double min, double max)
        {
            // For example, min 2 and max 6 give 0.25, mapping that range onto 0..1; a flat range
            // returns 1 so there is no division by zero, and every point lands at 0.
            return (min == max) ? 1.0 : 1.0 / (max - min);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            var ds = value as DataSet;
            if (ds != null)
            {
                result = ConvertDataSetToPointCollection(ds);
            }

            var eq = value as IEnumerable<Point>;
            if (eq != null)
            {
                result = ConvertEnumerablePointsToPointCollection(eq);
            }

            var dp = value as IEnumerable<DataPoint>;
            if (dp != null)
            {
                result = ConvertEnumerableDataPointsToPointCollection(dp);
            }

            return result;
        }

        private static object ConvertEnumerableDataPointsToPointCollection(IEnumerable<DataPoint> dataPoints)
        {
            // find the extents of the data
            var xMin = double.PositiveInfinity;
            // The extents start at opposite infinities so the first point sets them; for empty
            // input they stay infinite, and the second loop then adds nothing.
            var xMax = double.NegativeInfinity;
            var yMin = double.PositiveInfinity;
            var yMax = double.NegativeInfinity;
            foreach (var d in dataPoints)
            {
                xMin = Math.Min(xMin, d.X);
                xMax = Math.Max(xMax, d.X);
                yMin = Math.Min(yMin, d.Y);
                yMax = Math.Max(yMax, d.Y);
            }

            var xScale = GetScale(xMin, xMax);
            var yScale = GetScale(yMin, yMax);
            var xOffset = -xMin;
            var yOffset = -yMin;

            var result = new PointCollection();
            // The sequence is enumerated a second time here; for example, x = 4 with min 2 and max
            // 6 becomes (4 - 2) * 0.25 = 0.5.
            foreach (var p in dataPoints)
            {
                result.Add(new Point(
                    (p.X + xOffset) * xScale,
                    (p.Y + yOffset) * yScale));
            }

            return result;
        }

        private static object ConvertEnumerablePointsToPointCollection(IEnumerable<Point> points)
        {
            // Just copy the points, no point scaling this, WPF will do that for us anyway
            var result = new PointCollection();

            foreach (var p in points)
            {
                result.Add(new Point(p.X, p.Y));
            }

            return result;
        }

        private static object ConvertDataSetToPointCollection(DataSet dataSet)
        {
            var result = new PointCollection();

            // The lock on Data is held while the extents and points are read, so code that locks
            // the same object cannot change them mid-conversion.
            lock (dataSet.Data)
            {
                // The scale comes from the DataSet's own XMin..YMax properties, not from the
                // points, so points outside those bounds land outside 0..1.
                var xScale = GetScale(dataSet.XMin, dataSet.XMax);
                var yScale = GetScale(dataSet.YMin, dataSet.YMax);
                var xOffset = -dataSet.XMin;
                var yOffset = -dataSet.YMin;

                foreach (var p in dataSet.Data)
                {
                    var x = (p.X + xOffset) * xScale;
                    var y = (p.Y + yOffset) * yScale;
                    // Points with a NaN coordinate are dropped so the collection has no undefined
                    // vertices.
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        result.Add(new Point(x, y));
                    }
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Truncates the coordinates to whole numbers
            IList<Point> data = new List<Point>();
            foreach (var p in (PointCollection)value)
            {
                // The int cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
                data.Add(new Point((int)p.X, (int)p.Y));
            }

            return data;
        }
    }
}
