namespace LanviTix.SafetyConfiguration.Contracts
{
    /// <summary>
    /// Addin names used to identify the installed safety options, plus the maximum project name
    /// length.
    /// </summary>
    public static class SafetyConfigConstants
    {
        /// <summary>
        /// The name of the safe operation addin.
        /// </summary>
        public const string SafeOperation = "SafeOperation";

        /// <summary>
        /// The name of the safe range monitoring addin.
        /// </summary>
        public const string SafeRangeMonitoring = "SafeRangeMonitoring";

        /// <summary>
        /// The name of the safe single brake addin.
        /// </summary>
        public const string SafeSingleBrake = "SafeSingleBrake";

        /// <summary>
        /// The name of the safe velocity monitoring addin.
        /// </summary>
        public const string SafeVelocityMonitoring = "SafeVelocityMonitoring";

        /// <summary>
        /// Upper bound on the number of characters allowed in a project name; readonly rather than
        /// const, so it is read at run time.
        /// </summary>
        public static readonly uint MaxProjectnameLength = 26;

        /// <summary>
        /// The name of the standard's addin.
        /// </summary>
        public const string Standard = "Standard";
    }
}
