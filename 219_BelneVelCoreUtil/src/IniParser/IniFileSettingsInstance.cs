namespace BelneVel.CoreUtil.IniParser
{
    /// <summary>
    /// How an INI file is read and written.
    /// </summary>
    public class IniFileSettingsInstance
    {
        /// <summary>
        /// Whether section names and keys are compared with regard to case (default: no).
        /// </summary>
        public bool CaseSensitive { get; set; } = IniFileSettings.CaseSensitive;

        /// <summary>
        /// What separates a key from its value (default "=").
        /// </summary>
        public string EqualsString { get; set; } = "=";

        /// <summary>
        /// Whether lines are written back as they were read (default: yes); otherwise every value
        /// line is written as key, separator and value without indentation.
        /// </summary>
        public bool PreserveFormatting { get; set; } = true;
    }
}
