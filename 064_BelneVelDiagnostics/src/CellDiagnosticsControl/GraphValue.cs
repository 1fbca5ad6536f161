namespace BelneVel.Diagnostics.CellDiagnosticsControl
{
    using System;

    /// <summary> This class represents a value pair for the graphview. </summary>
    internal class GraphValue
    {
        /// <summary>
        /// A single chart point, with Value as Y and Time as X.
        /// </summary>
        public GraphValue(double value, DateTime time)
        {
            this.Value = value;
            this.Time = time;
        }

        public double Value { get; set; }

        public DateTime Time { get; set; }
    }
}
