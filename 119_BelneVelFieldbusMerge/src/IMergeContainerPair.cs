namespace BelneVel.FieldbusMerge
{
    using Syritia.Fdt.Container;

    /// <summary>
    /// The source and target FDT containers of one bus configuration merge.
    /// </summary>
    internal interface IMergeContainerPair
    {
        /// <summary>
        /// Gets the FDT container of the project whose configuration is merged in.
        /// </summary>
        ISyritiaFdtContainer SourceFdtContainer { get; }

        /// <summary>
        /// Gets the FDT container of the project that receives the merged configuration.
        /// </summary>
        ISyritiaFdtContainer TargetFdtContainer { get; }
    }
}
