/*
 * Groups a device's property flags as XML attributes on the ARProp element, each an enum stored as
 * given. The State attribute takes its property's name, while the rest use abbreviated names.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class DeviceProperties
    {
        [XmlAttribute]
        public DevicePropertyState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// SupVisTakeover and ConfigDifferences share the Allowed enum, so both accept the same set
        /// of values.
        /// </summary>
        [XmlAttribute("SVTO")]
        public Allowed SupVisTakeover
        {
            get { return supVisTakeover; }
            set { supVisTakeover = value; }
        }

        [XmlAttribute("PSrv")]
        public ParameterServer ParameterServer
        {
            get { return parameterServer; }
            set { parameterServer = value; }
        }

        [XmlAttribute("DRate")]
        public DataRate DataRate
        {
            get { return dataRate; }
            set { dataRate = value; }
        }

        [XmlAttribute("CRTr")]
        public TransportProtocol TransportProtocol
        {
            get { return transportProtocol; }
            set { transportProtocol = value; }
        }

        [XmlAttribute("CfgDiff")]
        public Allowed ConfigDifferences
        {
            get { return configDifferences; }
            set { configDifferences = value; }
        }

        [XmlAttribute("LogConStat")]
        public LogConnectionStatus LogConnectionStatus
        {
            get { return logConnectionStatus; }
            set { logConnectionStatus = value; }
        }

        [XmlAttribute("IgnFS")]
        public YesNo IgnoreFailsafe
        {
            get { return ignoreFailsafe; }
            set { ignoreFailsafe = value; }
        }

        /// <summary>
        /// Unset fields keep their enum's zero value, and nothing here assigns a different default.
        /// </summary>
        private DevicePropertyState state;
        private Allowed supVisTakeover;
        private Allowed configDifferences;
        private ParameterServer parameterServer;
        private DataRate dataRate;
        private TransportProtocol transportProtocol;
        private LogConnectionStatus logConnectionStatus;
        private YesNo ignoreFailsafe;
    }
}
