namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    /// <summary>
    /// One key=value line read from an ini section.
    /// </summary>
    internal class IniOption
    {
        /// <summary>
        /// Gets or sets the name within the ini file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value within the ini file.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the the whote line within the ini file.
        /// </summary>
        public string Line { get; set; }
    }
}
