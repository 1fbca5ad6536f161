namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Internal link from an end fold back to its fold, the counterpart of IInternalFold.
    /// </summary>
    internal interface IInternalEndFold
    {
        /// <summary>
        /// Sets the fold that belongs to this end fold.
        /// </summary>
        /// <param name="fold">
        /// The fold that should be assigned.
        /// </param>
        void SetFold(IKrlFold fold);
    }
}
