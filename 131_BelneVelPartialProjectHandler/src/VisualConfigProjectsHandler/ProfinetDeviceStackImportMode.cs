namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    /// <summary>
    /// Describes cases of profinet device stack import.
    /// </summary>
    public enum ProfinetDeviceStackImportMode
    {
        /// <summary>
        /// User query
        /// </summary>
        UserQuery = 0,

        /// <summary>
        /// No import
        /// </summary>
        NoImport,

        /// <summary>
        /// Automatic import
        /// </summary>
        AutomaticImport,
    }
}
