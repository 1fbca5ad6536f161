namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The kind of a node of the FDT project tree.
    /// </summary>
    public enum NodeType
    {
        Unknown,
        Project,
        DeviceTypeManager,
        FdtChannel,
        Dtm = DeviceTypeManager,
        DtmProxy = DeviceTypeManager,
        Device = DeviceTypeManager,

        /// <summary>A DTM without DTMs below it.</summary>
        Leaf,
    }
}
