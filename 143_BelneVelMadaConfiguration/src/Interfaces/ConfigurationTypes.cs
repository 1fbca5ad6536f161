namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Value sets offered for configuration entries.
    /// </summary>
    public static class ConfigurationTypes
    {
        /// <summary>
        /// The sensor types an external resolver may be configured as (see <see cref="SensorType"/>).
        /// </summary>
        public enum ValidTypes
        {
            Rotator,
            Translator
        }
    }
}
