namespace Landalia.MachineConfig.Tools.IniParser
{
    /// <summary>
    /// Process-wide INI parser options.
    /// </summary>
    public static class IniFileSettings
    {
        /// <summary>
        /// Whether section names and keys are compared with regard to case (default: no).
        /// </summary>
        public static bool CaseSensitive { get; set; }

        internal static System.StringComparison Comparison => CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
    }
}
