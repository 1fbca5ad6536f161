namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces
{
    using Syritia.Fdt.Container;

    using Dtms.Common.Interfaces.EtherCat;
    using Dtms.Common.Xml.FDTDataTypesSchema;
    using Dtms.Common.Xml.FDTEtherCATParameterSchema;

    /// <summary>
    ///     Service methods for generic etherCat dtm operations.
    /// </summary>
    public interface IEtherCatConfig
    {
        /// <summary>
        ///     Gets the dtm variables.
        /// </summary>
        /// <value>
        ///     The dtm variables.
        /// </value>
        DtmVariables DtmVariables { get; }

        /// <summary>
        ///     Gets the type of the node.
        /// </summary>
        /// <value>
        ///     The type of the node.
        /// </value>
        DtmType NodeType { get; }

        /// <summary>
        ///     Gets the ctk hash configuration.
        /// </summary>
        string GetCtkHashConfig();

        /// <summary>
        ///     Gets the ether cat user defined bus.
        /// </summary>
        /// <value>
        ///     The ether cat user defined bus.
        /// </value>
        EtherCAT EtherCatUserDefinedBus { get; }

        /// <summary>
        /// Device settings from the EtherCAT toolkit for this node.
        /// </summary>
        IEtherCatDeviceConfig ToolkitConfig { get; }

        /// <summary>
        /// Writes the EtherCAT settings back to the device; returns whether saving succeeded.
        /// </summary>
        bool Save();
    }
}
