using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A channel of a device's internal topology.
    /// </summary>
    public class InternalChannelParameters
    {
        public InternalChannelParameters(InternalChannel channel)
        {
            this.Module = channel.Module == null ? null : new ModuleParameters(channel.Module);
        }

        /// <summary>The module of the channel; null when it has none.</summary>
        public ModuleParameters Module { get; }
    }
}
