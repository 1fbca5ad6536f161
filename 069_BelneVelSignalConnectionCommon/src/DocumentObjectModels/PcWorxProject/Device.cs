/*
 * Models one device entry for XML serialization. Scalar settings such as version, type, ARUID and
 * the fast-startup timeout become attributes. The UUID, properties, controller records, module and
 * submodule parameters, alarm records and device parameters become child elements. No member is
 * validated or given a default object, so every child starts as null and stays out of the XML
 * until a caller assigns it.
 */
using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Needed because FastStartupTimeOut exposes a UInt16, and ControllerRecords is marked
    /// non-compliant in the same way.
    /// </summary>
    [CLSCompliant(false)]
    public class Device
    {
        [XmlAttribute("BlVers")]
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlAttribute("ARTyp")]
        public DeviceType Type
        {
            get { return type; }
            set { type = value; }
        }

        [XmlAttribute("ARUID")]
        public int Aruid
        {
            get { return aruid; }
            set { aruid = value; }
        }

        [XmlAttribute("MulWrt")]
        public Boolean MulWrt
        {
            get { return mulWrt; }
            set { mulWrt = value; }
        }

        [XmlElement("ARUUID")]
        public DeviceUuid Uuid
        {
            get { return uuid; }
            set { uuid = value; }
        }

        /// <summary>
        /// As a UInt16, the timeout is capped at 65535 and is written as the FSUMdTout attribute.
        /// </summary>
        [XmlAttribute("FSUMdTout")]
        public UInt16 FastStartupTimeOut
        {
            get { return fastStartUpTimeOut; }
            set { fastStartUpTimeOut = value; }
        }

        [XmlElement("ARProp")]
        public DeviceProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        [XmlElement("CRs")]
        public ControllerRecords ControllerRecords
        {
            get { return controllerRecords; }
            set { controllerRecords = value; }
        }

        [XmlElement("ModParas")]
        public ModuleParameters ModuleParameters
        {
            get { return moduleParameters; }
            set { moduleParameters = value; }
        }

        [XmlElement("SMParas")]
        public SubModuleParameters SubModuleParameters
        {
            get { return subModuleParameters; }
            set { subModuleParameters = value; }
        }

        [XmlElement("AlCRParas")]
        public AlarmParameterRecords DeviceParameterRecords
        {
            get { return deviceParameterRecords; }
            set { deviceParameterRecords = value; }
        }

        /// <summary>
        /// Unlike ControllerRecords, which is its own wrapper class with a count, this list uses
        /// XmlArray to write a DevParas wrapper with one DevPara element per entry.
        /// </summary>
        [XmlArray("DevParas")]
        [XmlArrayItem("DevPara")]
        public Collection<DeviceParameter> DeviceParameters
        {
            get { return deviceParameters; }
            set { deviceParameters = value; }
        }

        [XmlElement("ARParas")]
        public AlarmRecordParameters AlarmRecordParameters
        {
            get { return alarmRecordParameters; }
            set { alarmRecordParameters = value; }
        }

        private int version;
        private DeviceType type;
        private int aruid;
        private Boolean mulWrt;
        private DeviceUuid uuid;
        private UInt16 fastStartUpTimeOut;
        private DeviceProperties properties;
        private ControllerRecords controllerRecords;
        private ModuleParameters moduleParameters;
        private SubModuleParameters subModuleParameters;
        private AlarmParameterRecords deviceParameterRecords;
        private Collection<DeviceParameter> deviceParameters;
        private AlarmRecordParameters alarmRecordParameters;
    }
}
