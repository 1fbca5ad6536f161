namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary> Point.
    /// </summary>
    internal class Point
    {
        /// <summary> Gets or sets the name of the help point.
        /// </summary>
        public string HelpPointName { get; set; }

        /// <summary> Gets or sets the help point number.
        /// </summary>
        public int HelpPointNumber { get; set; }

        /// <summary> Gets or sets the name of the point.
        /// </summary>
        public string PointName { get; set; }

        /// <summary> Gets or sets the point number.
        /// </summary>
        public int PointNumber { get; set; }

        /// <summary> Gets or sets a value indicating whether this PointNumber has second point.
        /// </summary>
        public bool HasSecondPoint { get; set; }
    }
}
