namespace BelneVel.FieldbusMerge.ModelConnections
{
    /// <summary>
    ///     Interface for a method to get a signal information Merger.
    /// </summary>
    public interface ISignalInformationMergerProvider
    {
        /// <summary>
        ///     Gets the signal information merger by providerType.
        /// </summary>
        /// <param name="providerType">The provider type.</param>
        /// <returns>a signal informationMerger</returns>
        ISignalInformationMerger GetSignalInformationMerger(string providerType);
    }
}
