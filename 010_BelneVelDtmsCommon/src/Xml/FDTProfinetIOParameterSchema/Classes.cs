#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema
{
    using BelneVel.Dtms.Common.Helpers;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class AlarmCR : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public uint alarmCRProperties
        {
            get;
            set;
        }
        
        public ushort alarmCRType
        {
            get;
            set;
        }
        
        public ushort localAlarmReference
        {
            get;
            set;
        }
        
        public ushort maxAlarmDataLength
        {
            get;
            set;
        }
        
        public ushort rtaRetries
        {
            get;
            set;
        }
        
        public ushort rtaTimeoutFactor
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class AR : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public bool fastStartupBlockSpecified
        {
            get;
            set;
        }
        
        public ARFSUBlock FastStartupBlock
        {
            get;
            set;
        }
        
        public AlarmCR AlarmCR
        {
            get;
            set;
        }
        
        public uint arProperties
        {
            get;
            set;
        }
        
        public ushort arType
        {
            get;
            set;
        }
        
        public System.Guid arUUID
        {
            get;
            set;
        }
        
        public System.Collections.Generic.List<Module> ModuleList
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class Identification : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public uint fdt_deviceTypeId
        {
            get;
            set;
        }
        
        public uint fdt_manufacturerId
        {
            get;
            set;
        }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation
        {
            get;
            set;
        }
        
        public string infoText
        {
            get;
            set;
        }
        
        public ushort localIndex
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class SendClockFactor : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public ushort sendClockFactor
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class ReductionRatio : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public ushort reductionRatio
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class TimingProperties : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public System.Collections.Generic.List<ReductionRatio> ReductionRatio
        {
            get;
            set;
        }
        
        public System.Collections.Generic.List<SendClockFactor> SendClockFactor
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class Device : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public AR[] AR
        {
            get;
            set;
        }
        
        public Identification Identification
        {
            get;
            set;
        }
        
        public bool multipleInterfaceSupported
        {
            get;
            set;
        }
        
        public startupMode startupMode
        {
            get;
            set;
        }
        
        public TimingProperties TimingProperties
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public partial class Network : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
    {
        
        public bool dynIpAddress
        {
            get;
            set;
        }
        
        public bool extAddrSupported
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_IP_address")]
        public string ipAddress
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_Gateway")]
        public string ipDefaultGateway
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_Subnet_Mask")]
        public string ipSubnetMask
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", " CommDtm_Ui_Mac")]
        public string macAddress
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_PROFINET_EncodedName")]
        public string nameOfStation
        {
            get;
            set;
        }
        
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_PROFINET_Name")]
        public string displayNameOfStation
        {
            get;
            set;
        }
    }
}

#pragma warning restore 1591
