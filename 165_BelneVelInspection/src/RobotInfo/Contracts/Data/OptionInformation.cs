namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents option information.
    /// </summary>
    public class OptionInformation
    {
        /// <summary>
        ///     Gets the name.
        /// </summary>
        /// <value> The name. </value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the version.
        /// </summary>
        /// <value> The version. </value>
        public string Version { get; set; }
    }
}
