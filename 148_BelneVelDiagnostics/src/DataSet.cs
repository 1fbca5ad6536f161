using System;
using System.Collections.Generic;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     A data point.
    /// </summary>
    public class DataPoint
    {
        /// <summary>
        ///     Default constructor.
        /// </summary>
        public DataPoint()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="x">
        /// The x value of the point.
        /// </param>
        /// <param name="y">
        /// The y value of the point.
        /// </param>
        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        ///     Gets or sets the x value.
        /// </summary>
        public double X
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the y value.
        /// </summary>
        public double Y
        {
            get;
            set;
        }
    }

    /// <summary>
    ///     A collection of data points.
    /// </summary>
    public class DataSet
    {
        private readonly IList<DataPoint> data = new List<DataPoint>();

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public DataSet()
        {
            // Infinite starting bounds make the first added point set all four. An empty set has
            // XMin greater than XMax.
            XMin = double.PositiveInfinity;
            XMax = double.NegativeInfinity;
            YMin = double.PositiveInfinity;
            YMax = double.NegativeInfinity;
            MaximumNumberOfValues = int.MaxValue;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="maxNumberOfValues">
        ///     The maximum number of data points to retain in the data set.
        /// </param>
        public DataSet(int maxNumberOfValues) : this()
        {
            // At least one value must be retained. The default constructor leaves the count
            // effectively unlimited.
            if (maxNumberOfValues < 1)
                throw new ArgumentException("maxNumberOfValues < 1");

            MaximumNumberOfValues = maxNumberOfValues;
        }

        /// <summary>
        ///     Gets the collection of data points.
        /// </summary>
        public IEnumerable<DataPoint> Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        ///     Gets the maximum number of values the data set can retain.
        /// </summary>
        public int MaximumNumberOfValues { get; private set; }

        /// <summary>
        ///     Gets the maximum value of all x.
        /// </summary>
        public double XMax { get; private set; }

        /// <summary>
        ///     Gets the minimum value of all x.
        /// </summary>
        public double XMin { get; private set; }

        /// <summary>
        ///     Gets the maximum value of all y.
        /// </summary>
        public double YMax { get; private set; }

        /// <summary>
        ///     Gets the minimum value of all y.
        /// </summary>
        public double YMin { get; private set; }

        /// <summary>
        ///     Adds a point (x, y) to the data set.
        /// </summary>
        /// <param name="x">
        ///     The x value of the point.
        /// </param>
        /// <param name="y">
        ///     The y value of the point.
        /// </param>
        public void Add(double x, double y)
        {
            // Points with a NaN coordinate are dropped and do not affect the bounds.
            if (double.IsNaN(x) || double.IsNaN(y))
                return;
            // The bounds cover every point ever added, not only the retained ones. Example: with a
            // maximum of 2, adding x = 1, 2, 3 keeps x = 2 and 3, but XMin stays 1.
            XMin = Math.Min(XMin, x);
            XMax = Math.Max(XMax, x);
            YMin = Math.Min(YMin, y);
            YMax = Math.Max(YMax, y);

            lock (data)
            {
                data.Add(new DataPoint(x, y));

                // The oldest point is dropped once the limit is exceeded.
                if (data.Count > MaximumNumberOfValues)
                    data.RemoveAt(0);
            }
        }
    }
}
