namespace BelneVel.FieldbusMerge.ModelConnections
{
    using PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Definitions for merging singal information.
    /// </summary>
    public interface ISignalInformationMerger : IPropertyMerger
    {
        /// <summary>
        ///     Transfers the signal.
        /// </summary>
        /// <param name="signal">The signal.</param>
        void TransferSignal(ISignal signal);
    }
}
