using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A device, module or submodule of a TCI invocation with its parameters.
    /// </summary>
    public interface IAbstractDeviceItem : IAbstractItem
    {
        /// <summary>
        /// The kind of the item in the DTM tree.
        /// </summary>
        NodeType NodeType { get; }

        /// <summary>
        /// The parameters of the item.
        /// </summary>
        IParameterList ParameterList { get; set; }
    }
}
