namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Describes an signal with an index.
    /// </summary>
    public interface IIndexedKrcSignal : IKrcSignal
    {
        /// <summary>
        /// Gets the signal index.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets a value indicating whether the index can be changed.
        /// </summary>
        bool IndexCanBeChanged { get; }
    }
}
