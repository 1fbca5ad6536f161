namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    /// <summary>
    /// The available input methods for cip safety SNN
    /// </summary>
    public enum CipSafetyInputMethod
    {
        /// <summary>
        /// The standard formatted input
        /// </summary>
        Formatted,

        /// <summary>
        /// Hex values
        /// </summary>
        Hexadecimal,

        /// <summary>
        /// Decimal values
        /// </summary>
        Decimal
    }
}
