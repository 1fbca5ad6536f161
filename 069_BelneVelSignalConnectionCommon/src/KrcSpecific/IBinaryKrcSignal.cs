namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Defines a KRC signal of type binary.
    /// </summary>
    public interface IBinaryKrcSignal : IIndexedKrcSignal
    {
        /// <summary>
        /// Gets the parity of the signal.
        /// </summary>
        Parity Parity { get; }
    }
}
