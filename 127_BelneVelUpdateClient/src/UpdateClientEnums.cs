namespace BelneVel.Update.Client
{
    public enum ConnectionState
    {
        /// <summary>
        /// Unknown is first, so default(ConnectionState) is Unknown.
        /// </summary>
        Unknown,

        NoConnection,

        Connected,

        /// <summary>
        /// Names of <see cref="NoConnection"/> the Update Manager's add-controller dialog and address probe use.
        /// </summary>
        Disconnected = NoConnection,
        NotConnected = NoConnection
    }

    public enum MissingFeatureErrorStrategy
    {
        ThrowMissingFeatureException,

        ContinueRequest
    }

    public enum RefreshMode
    {
        /// <summary>
        /// The client follows the service's notifications and the periodic refreshers refresh it.
        /// </summary>
        Automatic,

        /// <summary>
        /// The client is refreshed only when its owner asks for it.
        /// </summary>
        Manual,

        /// <summary>
        /// The rollout target refresher refreshes the client on each of its cycles.
        /// </summary>
        Continuous,

        /// <summary>
        /// Set by the rollout on a target that failed or when too many targets run at once: the rollout
        /// target refresher does not refresh the client.
        /// </summary>
        OneDay,

        /// <summary>
        /// Same as <see cref="Automatic"/>.
        /// </summary>
        Auto = Automatic,

        /// <summary>
        /// Same as <see cref="Automatic"/>.
        /// </summary>
        RefreshAutomatically = Automatic,

        /// <summary>
        /// Same as <see cref="Continuous"/>: no limit on how often the client is refreshed.
        /// </summary>
        None = Continuous,

        /// <summary>
        /// Same as <see cref="Manual"/>: no refresher refreshes the client.
        /// </summary>
        RefreshNever = Manual
    }
}
