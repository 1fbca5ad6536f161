using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Contains a strongly typed <see cref="ValueType"/> to an <see cref="XElement"/>.
    /// </summary>
    public interface ITypedXElement
    {
        /// <summary>
        /// The <see cref="XElement"/>.
        /// </summary>
        XElement Element { get; }
    }
}
