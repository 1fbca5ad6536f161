namespace BelneVel.Contracts.Security
{
    /// <summary>
    /// Error codes of invalid security situations.
    /// </summary>
    public enum InvalidSecurityErrorCodes
    {
        /// <summary>
        /// The clocks of client and server differ too much.
        /// </summary>
        InvalidSecurityClockSkewErrorCode = -2146233087
    }
}
