namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Libraries
{
    /// <summary>
    /// Enumeration of how the libraries differ.
    /// </summary>
    public enum MpLibraryDifferType
    {
        /// <summary>
        /// Libraries are differing.
        /// </summary>
        Differ,

        /// <summary>
        /// Library only exists in repository.
        /// </summary>
        OnlyInRepository,

        /// <summary>
        /// Library only exists on controller.
        /// </summary>
        OnlyOnMachine,

        /// <summary>
        /// Library does not exists.
        /// </summary>
        NotExists,

        /// <summary>
        /// Library is equal.
        /// </summary>
        Equal
    }
}
