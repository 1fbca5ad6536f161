namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents the configuration file of the option package.
    /// </summary>
    internal class VersionIni
    {
        /// <summary>
        /// Gets or sets the build.
        /// </summary>
        public string Build { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Gets the full version.
        /// </summary>
        public string FullVersion
        {
            // Joins with a dot. Example: Version "1.2" and Build "34" give "1.2.34"; a null part
            // becomes empty, giving for instance "1.2.".
            get { return this.Version + "." + this.Build; }
        }

        /// <summary>
        /// Gets or sets the option.
        /// </summary>
        public string Option { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version { get; set; }
    }
}
