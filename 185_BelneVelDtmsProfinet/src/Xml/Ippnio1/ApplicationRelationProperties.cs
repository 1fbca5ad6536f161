/*
 * Carries the property flags of an application relation and writes them as the attributes of one
 * ARProp element. The constructor gives every flag except the startup mode a fixed value, which
 * its setter can change later. The startup mode is chosen once from the schema value and is
 * read-only. WriteXml always emits all nine attributes, whatever their values.
 */
using System.Globalization;
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    /// <summary>
    /// Configuration  of the application relation.
    /// </summary>
    public class ApplicationRelationProperties : IApplicationRelationProperties
    {
        public ApplicationRelationProperties(Common.Xml.FDTProfinetIOParameterSchema.startupMode startupMode)
        {
            this.State = DevicePropertyState.Primary;
            this.SupVisTakeover = Allowed.NotAllowed;
            this.ParameterServer = ParameterServer.Initiator;
            this.DataRate = DataRate.MinimumFastEthernet;
            this.ConfigDifferences = Allowed.Allowed;
            this.TransportProtocol = TransportProtocol.SrtTransport;
            this.LogConnectionStatus = LogConnectionState.Yes;
            this.IgnoreFailsafe = IgnoreFailsafe.No;
            // Only the schema value advanced selects Advanced; every other value falls back to
            // Legacy.
            this.StartupMode = startupMode == Common.Xml.FDTProfinetIOParameterSchema.startupMode.advanced
                                   ? Ippnio2.StartUpMode.Advanced
                                   : Ippnio2.StartUpMode.Legacy;
        }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Required element: ARProp
            writer.WriteStartElement(@"ARProp");

            // Optional attribute: State
            SerializerHelper.WriteAttribute(writer, @"State", this.State.ToXmlString());

            // Optional attribute: SVTO
            SerializerHelper.WriteAttribute(writer, @"SVTO", this.SupVisTakeover.ToXmlString());

            // Optional attribute: PSrv
            SerializerHelper.WriteAttribute(writer, @"PSrv", this.ParameterServer.ToXmlString());

            // Optional attribute: DRate
            SerializerHelper.WriteAttribute(writer, @"DRate", this.DataRate.ToXmlString());

            // Optional attribute: CRTr
            SerializerHelper.WriteAttribute(writer, @"CRTr", this.TransportProtocol.ToXmlString());

            // Optional attribute: CfgDiff
            SerializerHelper.WriteAttribute(writer, @"CfgDiff", this.ConfigDifferences.ToXmlString());

            // Optional attribute: LogConStat
            SerializerHelper.WriteAttribute(writer, @"LogConStat", this.LogConnectionStatus.ToXmlString());

            // Optional attribute: IgnFS
            SerializerHelper.WriteAttribute(writer, @"IgnFS", this.IgnoreFailsafe.ToXmlString());

            // Optional attribute: AdvStUpMd
            SerializerHelper.WriteAttribute(writer, @"AdvStUpMd", this.StartupMode.ToString(CultureInfo.InvariantCulture));

            // The element is closed only after all nine attributes; nothing is written as child
            // content.
            writer.WriteEndElement();
        }

        public DataRate DataRate { get; set; }

        public ParameterServer ParameterServer { get; set; }

        public DevicePropertyState State { get; set; }

        public Allowed SupVisTakeover { get; set; }

        public TransportProtocol TransportProtocol { get; set; }

        /// <summary>
        /// Get-only, so the mode fixed by the constructor cannot change later. It is also the only
        /// property written with ToString under the invariant culture rather than with ToXmlString.
        /// </summary>
        public Ippnio2.StartUpMode StartupMode { get; }

        public Allowed ConfigDifferences { get; set; }

        public IgnoreFailsafe IgnoreFailsafe { get; set; }

        public LogConnectionState LogConnectionStatus { get; set; }
    }
}
