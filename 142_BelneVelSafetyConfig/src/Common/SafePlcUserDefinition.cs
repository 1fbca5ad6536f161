using System;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// The safety control (SafePLC) of the controller as a device of its own safety configuration.
    /// </summary>
    public static class SafePlcUserDefinition
    {
        /// <summary>
        /// The safety control is no bus device: it is identified by its location (65535), so it
        /// carries the empty device GUID.
        /// </summary>
        public static readonly Guid SafetyControlGuid = Guid.Empty;
    }
}
