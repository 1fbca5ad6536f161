using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A module of a device's internal topology with the channels it refers to.
    /// </summary>
    public class ModuleParameters
    {
        public ModuleParameters(Module module)
        {
            this.ChannelReferences = module.fdt_ChannelReferences == null ? null : new ChannelReferencesParameters(module.fdt_ChannelReferences);
        }

        /// <summary>Null when the module refers to no channels.</summary>
        public ChannelReferencesParameters ChannelReferences { get; }
    }
}
