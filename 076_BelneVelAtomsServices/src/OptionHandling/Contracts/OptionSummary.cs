namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    ///     Helper class to collect the Option informations for each affected option in the instructions.
    /// </summary>
    public class OptionSummary
    {
        /// <summary>
        ///     Dependency ID.
        /// </summary>
        public string OptionIdentifier { get; set; }

        /// <summary>
        ///     Dependency version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///     IsInstalled flag => needed if we collect summary for action report.
        /// </summary>
        public bool IsInstalled { get; set; }
    }
}
