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
        Leaf = 8,

        /// <summary>A module DTM of a device.</summary>
        Module = 4,

        /// <summary>A submodule DTM of a module.</summary>
        SubModule,

        /// <summary>A module of a TCI invocation.</summary>
        ModuleItem,

        /// <summary>A submodule of a TCI invocation.</summary>
        SubmoduleItem,
    }
}
