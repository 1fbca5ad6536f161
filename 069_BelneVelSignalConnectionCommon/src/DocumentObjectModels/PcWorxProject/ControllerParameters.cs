/*
 * Holds the controller's network addressing and identification for XML serialization: IP address,
 * subnet mask and gateway as ProfinetIP elements, a station name, three ExcludableFromCrc elements
 * and two plain string elements. Every property is a plain get/set over a private field with no
 * validation, so a null member is left out of the XML rather than rejected. The XmlElement names
 * fix the element names in the file.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class ControllerParameters
    {
        [XmlElement("CtlrIP")]
        public ProfinetIP ControllerIP
        {
            get { return controllerIP; }
            set { controllerIP = value; }
        }

        [XmlElement("CtlrMask")]
        public ProfinetIP ControllerMask
        {
            get { return controllerMask; }
            set { controllerMask = value; }
        }

        [XmlElement("CtlrGate")]
        public ProfinetIP ControllerGateway
        {
            get { return controllerGateway; }
            set { controllerGateway = value; }
        }

        /// <summary>
        /// Written as an element here, whereas DeviceParameter writes its station name as an
        /// attribute.
        /// </summary>
        [XmlElement("StatN")]
        public String StationName
        {
            get { return stationName; }
            set { stationName = value; }
        }

        /// <summary>
        /// With no name given, the element takes the property name Station, unlike the abbreviated
        /// names of its neighbours.
        /// </summary>
        [XmlElement]
        public ExcludableFromCrc Station
        {
            get { return station; }
            set { station = value; }
        }

        [XmlElement("DevName")]
        public ExcludableFromCrc DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        [XmlElement("ModEquId")]
        public ExcludableFromCrc ModuleEquId
        {
            get { return moduleEquId; }
            set { moduleEquId = value; }
        }

        [XmlElement("FDCMLFile")]
        public String FDCMLFile
        {
            get { return fdcmlFile; }
            set { fdcmlFile = value; }
        }

        [XmlElement("CEId")]
        public String CeId
        {
            get { return ceId; }
            set { ceId = value; }
        }

        private ProfinetIP controllerIP;
        private ProfinetIP controllerMask;
        private ProfinetIP controllerGateway;
        private String stationName;
        private ExcludableFromCrc station;
        private ExcludableFromCrc deviceName;
        private ExcludableFromCrc moduleEquId;
        private String fdcmlFile;
        private String ceId;
    }
}
