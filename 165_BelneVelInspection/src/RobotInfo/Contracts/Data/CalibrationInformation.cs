namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents calibration information.
    /// </summary>
    public class CalibrationInformation
    {
        /// <summary>
        ///     Gets the name.
        /// </summary>
        /// <value> The name. </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the instance 1.
        /// </summary>
        /// <value>
        /// The instance 1.
        /// </value>
        public double Instance1 { get; set; }

        /// <summary>
        /// Gets or sets the instance 2.
        /// </summary>
        /// <value>
        /// The instance 2.
        /// </value>
        public double Instance2 { get; set; }

        /// <summary>
        /// Gets or sets the instance 3.
        /// </summary>
        /// <value>
        /// The instance 3.
        /// </value>
        public double Instance3 { get; set; }

        /// <summary>
        /// Gets or sets the instance 4.
        /// </summary>
        /// <value>
        /// The instance 4.
        /// </value>
        public double Instance4 { get; set; }

        /// <summary>
        /// Gets or sets the instance 5.
        /// </summary>
        /// <value>
        /// The instance 5.
        /// </value>
        public double Instance5 { get; set; }

        /// <summary>
        /// Gets or sets the instance 6.
        /// </summary>
        /// <value>
        /// The instance 6.
        /// </value>
        public double Instance6 { get; set; }
    }
}
