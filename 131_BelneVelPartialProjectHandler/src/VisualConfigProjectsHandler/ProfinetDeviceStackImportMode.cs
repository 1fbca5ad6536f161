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

        /// <summary>
        /// Names used by the scripting API: the device stack is imported and gets new settings, or is left out.
        /// </summary>
        AssignNewSettings = AutomaticImport,
        IgnoreSettings = NoImport,
    }
}
