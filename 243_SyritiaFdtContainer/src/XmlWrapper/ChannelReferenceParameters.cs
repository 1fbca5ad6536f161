using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A channel reference of a DTM's parameter document.
    /// </summary>
    public class ChannelReferenceParameters : IChannelReference
    {
        public ChannelReferenceParameters(ChannelReference reference)
        {
            this.IdRef = reference.idref;
        }

        public string IdRef { get; }
    }
}
