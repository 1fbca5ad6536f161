namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Description of an option that is to be dirctly installed combined with an integrated option update instead of behind the integrated update
    /// </summary>
    public class ExcludeFromHybridIntegratedUpdate
    {
        /// <summary>
        /// Name of the option
        /// </summary>
        public string OptionPackageName { get; set; }

        /// <summary>
        /// Version identifier for target version
        /// </summary>
        public string Version { get; set; }
    }
}
