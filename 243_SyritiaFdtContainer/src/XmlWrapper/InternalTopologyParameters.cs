/*
 * Wraps a schema internal topology as a read-only list of channel wrappers. A missing channel
 * array gives an empty list, and null entries are dropped, so every listed wrapper holds a
 * channel.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The internal topology of a device (its modules' channels).
    /// </summary>
    public class InternalTopologyParameters
    {
        public InternalTopologyParameters(InternalTopology topology)
        {
            // The topology itself must not be null; only its channel array may be missing.
            this.InternalChannels = (topology.InternalChannel ?? new InternalChannel[0])
                .Where(c => c != null)
                .Select(c => new InternalChannelParameters(c)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<InternalChannelParameters> InternalChannels { get; }
    }
}
