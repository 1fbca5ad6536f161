namespace BelneVel.Dtms.Base.Network
{
    [System.CLSCompliant(false)]
    public enum DcpResponse : ushort
    {
        /// <summary>
        /// Unknown is the zero default, distinct from the UnknownError failure.
        /// </summary>
        Unknown = 0,
        Success = 1,
        Timeout = 2,
        UnknownError = 3,

        /// <summary>
        /// The device answered that it does not support the request.
        /// </summary>
        NotSupported = 4,

        None = Unknown,
        TimedOut = Timeout,
        Failure = UnknownError
    }
}
