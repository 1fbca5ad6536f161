/*
 * Groups three child elements of the document: a Uuid, a dotted CfgBrokerVersion and a CRC, each
 * stored as given without checks.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// This class is in the same namespace as PcWorxProjectRoot, so the Version type used there
    /// binds to it and not to System.Version.
    /// </summary>
    [System.CLSCompliant(false)]
    public class Version
    {
        private Uuid uuid;
        private VersionNumber configBrokerVersion;
        private Crc crc;

        /// <summary>
        /// Uuid derives from ExcludableFromCrc and writes its Guid as decimal text inside the UUID
        /// element.
        /// </summary>
        [XmlElement("UUID")]
        public Uuid Uuid
        {
            [DebuggerStepThrough]
            get
            {
                return this.uuid;
            }

            [DebuggerStepThrough]
            set
            {
                this.uuid = value;
            }
        }

        [XmlElement("CfgBrokerVersion")]
        public VersionNumber ConfigBrokerVersion
        {
            [DebuggerStepThrough]
            get
            {
                return this.configBrokerVersion;
            }

            [DebuggerStepThrough]
            set
            {
                this.configBrokerVersion = value;
            }
        }

        [XmlElement("CRC")]
        public Crc Crc
        {
            [DebuggerStepThrough]
            get
            {
                return this.crc;
            }

            [DebuggerStepThrough]
            set
            {
                this.crc = value;
            }
        }
    }
}
