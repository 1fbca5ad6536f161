/*
 * Gives the trace source names as shared constants, so every component refers to a source with the
 * same spelling.
 */
namespace BelneVel.Common.Tracing
{
    /// <summary>
    /// Names of the trace sources shared by several components.
    /// </summary>
    public static class PredefinedTraceSource
    {
        /// <summary>
        /// These are const, so their values are copied into callers when compiled; changing one
        /// requires rebuilding every assembly that uses it.
        /// </summary>
        public const string Application = "Application";
        public const string ApplicationServices = "ApplicationServices";
        public const string CommonApplicationServices = "CommonApplicationServices";
        public const string Core = "Core";
        public const string Diagnostics = "Diagnostics";
        public const string Framework = "Framework";
        public const string LogicalDisplayHandling = "LogicalDisplayHandling";
        public const string Menu = "Menu";
        public const string Operational = "Operational";
        public const string OperationalLogger = "OperationalLogger";
        public const string SmartHMI = "SmartHMI";
        public const string SystemTrace = "SystemTrace";
        public const string UserAuthorization = "UserAuthorization";
        /// <summary>
        /// The value contains a dot where the member name has an underscore.
        /// </summary>
        public const string XmlResources_UserText = "XmlResources.UserText";
    }
}
