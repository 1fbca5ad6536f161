namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Internal link from a fold to its end fold, the counterpart of IInternalEndFold.
    /// </summary>
    internal interface IInternalFold
    {
        /// <summary>
        /// Sets the end fold that belongs to this fold.
        /// </summary>
        /// <param name="endFold">
        /// The end fold that should be assigned.
        /// </param>
        void SetEndFold(IKrlEndFold endFold);
    }
}
