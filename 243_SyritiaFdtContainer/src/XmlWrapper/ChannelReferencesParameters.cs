using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The channel references of a device or module of a DTM's parameter document.
    /// </summary>
    public class ChannelReferencesParameters
    {
        public ChannelReferencesParameters(ChannelReferences references)
        {
            this.ChannelReferenceList = (references.ChannelReference ?? new ChannelReference[0])
                .Where(r => r != null)
                .Select(r => (IChannelReference)new ChannelReferenceParameters(r)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<IChannelReference> ChannelReferenceList { get; }
    }
}
