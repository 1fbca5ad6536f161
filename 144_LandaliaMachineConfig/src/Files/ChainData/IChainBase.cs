/*
 * Describes a chain entry backed by an XElement: settable ChainToInternal, ChainToFlange and
 * InternalToChain sections, a Link collection and an optional Number.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.ChainData
{
    public interface IChainBase
    {
        /// <summary>
        /// Underlying <see cref="XElement"/>
        /// </summary>
        XElement Element { get; }
        ChainToInternal ChainToInternal { get; set; }
        ChainToFlange ChainToFlange { get; set; }
        InternalToChain InternalToChain { get; set; }
        ICollection<Link> Link { get; set; }
        long? Number { get; set; }
    }
}
