namespace BelneVel.Update.Client
{
    public enum ConnectionState
    {
        /// <summary>
        /// Unknown is first, so default(ConnectionState) is Unknown.
        /// </summary>
        Unknown,

        NoConnection,

        Connected
    }

    public enum MissingFeatureErrorStrategy
    {
        ThrowMissingFeatureException,

        ContinueRequest
    }

    public enum RefreshMode
    {
        Automatic,

        Manual
    }
}
