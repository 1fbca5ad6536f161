/*
 * Describes the AR properties written as the ARProp element. State, supervisor takeover, parameter
 * server, data rate and transport are fixed defaults set in the constructor; only the startup mode
 * comes from the caller.
 */
using System.Globalization;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class ApplicationRelationProperties : IApplicationRelationProperties
    {
        public ApplicationRelationProperties(startupMode stMode)
        {
            State = DevicePropertyState.Primary;
            SupVisTakeover = Allowed.NotAllowed;
            ParameterServer = ParameterServer.Initiator;
            DataRate = DataRate.MinimumFastEthernet;
            TransportProtocol = TransportProtocol.SrtTransport;
            // Only startupMode.Advanced maps to Advanced; every other value falls back to Legacy.
            StartupMode = stMode == startupMode.Advanced ? StartUpMode.Advanced : StartUpMode.Legacy;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Each value becomes an attribute of one empty ARProp element. Most values go through
            // ToXmlString, while StartupMode is formatted with the invariant culture so its text
            // does not depend on the machine's locale.
            writer.WriteStartElement("ARProp");
            SerializerHelper.WriteAttribute(writer, nameof(State), State.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "SVTO", SupVisTakeover.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "PSrv", ParameterServer.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "DRate", DataRate.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "CRTr", TransportProtocol.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "AdvStUpMd", StartupMode.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        [PublicAPI]
        public DataRate DataRate { get; set; }
        [PublicAPI]
        public ParameterServer ParameterServer { get; set; }
        [PublicAPI]
        public DevicePropertyState State { get; set; }
        [PublicAPI]
        public Allowed SupVisTakeover { get; set; }
        [PublicAPI]
        public TransportProtocol TransportProtocol { get; set; }
        /// <summary>
        /// Get-only, so the mode chosen at construction cannot change afterwards.
        /// </summary>
        [PublicAPI]
        public StartUpMode StartupMode { get; }
    }
}
