namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Represents the basic non-specific model processing algorithm.
    /// </summary>
    internal interface IModelProcessor
    {
        /// <summary>
        /// Registers value mappers.
        /// </summary>
        /// <param name="mapper">The <see cref="IValueMapper"/> instance.</param>
        void RegisterMapper(IValueMapper mapper);
    }
}
