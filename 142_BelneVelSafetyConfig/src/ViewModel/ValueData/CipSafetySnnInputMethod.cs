namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// An enumeration indicating the input method for the CipSafety SNN.
    /// </summary>
    public enum CipSafetySnnInputMethod
    {
        /// <summary>
        /// The SNN is displayed as date and time representation in the form of yyyy-mm-dd hh:mm:ss.
        /// </summary>
        Formatted,

        /// <summary>
        /// The SNN is displayed as a hexadecimal text representation.
        /// </summary>
        Hexadecimal,
        
        /// <summary>
        /// The SNN is displayed as a decimal text representation.
        /// </summary>
        Decimal
    }
}
