namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents header information.
    /// </summary>
    public class HeaderInformation
    {
        /// <summary>
        ///     Gets the name of the cell.
        /// </summary>
        /// <value> The name of the cell. </value>
        public string CellName { get; set; }

        /// <summary>
        ///     Gets the name of the robot.
        /// </summary>
        /// <value> The name of the robot. </value>
        public string RobotName { get; set; }

        /// <summary>
        ///     Gets the project created on.
        /// </summary>
        /// <value> The project created on. </value>
        public string ProjectCreatedOn { get; set; }

        /// <summary>
        ///     Gets the name of the project.
        /// </summary>
        /// <value> The name of the project. </value>
        public string ProjectName { get; set; }

        /// <summary>
        ///     Gets the name of the trafo.
        /// </summary>
        /// <value> The name of the trafo. </value>
        public string TrafoName { get; set; }

        /// <summary>
        ///     Gets the safe robot.
        /// </summary>
        /// <value> The safe robot. </value>
        public string SafeRobot { get; set; }

        /// <summary>
        ///     Gets the activation code.
        /// </summary>
        /// <value> The activation code. </value>
        public string ActivationCode { get; set; }
    }
}
