namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Data types of signals.
    /// </summary>
    public enum SignalDataType
    {
        /// <summary>
        /// Invalid is 0, so an unset value reads as Invalid.
        /// </summary>
        Invalid,
        Bool,
        Byte,
        Word,
        DWord,
        Int,
        Time,
    }
}
