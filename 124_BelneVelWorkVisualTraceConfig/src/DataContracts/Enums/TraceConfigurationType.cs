namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Enums
{
    /// <summary>
    /// Contains the different types of a trace configuration.
    /// </summary>
    public enum TraceConfigurationType
    {
        New,
        Built = New,
        UserSpecific,
        OptionDependent,
        /// <summary>
        /// TraceConfigurationFileInformation uses the enum name as its default UI group, so
        /// renaming a member changes that grouping text.
        /// </summary>
        Landalia,
        Template
    }
}
