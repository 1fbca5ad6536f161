using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Globalization;
using System.CodeDom.Compiler;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema
{
    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class FDTEtherCATCommunicationRoot : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Constructors
        public FDTEtherCATCommunicationRoot()
        {
            this.schemaVersion = 1.21M;
        }
        #endregion

        #region Properties
        public decimal schemaVersion { get; set; }

        public bool schemaVersionSpecified { get; set; }

        public string fdt_nodeId { get; set; }

        public ConnectRequest ConnectRequest { get; set; }

        public ConnectResponse ConnectResponse { get; set; }

        public DisconnectRequest DisconnectRequest { get; set; }

        public DisconnectResponse DisconnectResponse { get; set; }

        public SequenceBegin SequenceBegin { get; set; }

        public SequenceEnd SequenceEnd { get; set; }

        public SequenceStart SequenceStart { get; set; }

        public Abort Abort { get; set; }

        public SdoListRequest SdoListRequest { get; set; }

        public SdoListResponse SdoListResponse { get; set; }

        public SdoUploadRequest SdoUploadRequest { get; set; }

        public SdoUploadResponse SdoUploadResponse { get; set; }

        public SdoDownloadRequest SdoDownloadRequest { get; set; }

        public SdoDownloadResponse SdoDownloadResponse { get; set; }

        public SdoObjectDescriptionRequest SdoObjectDescriptionRequest { get; set; }

        public SdoObjectDescriptionResponse SdoObjectDescriptionResponse { get; set; }

        public SdoEntryDescriptionRequest SdoEntryDescriptionRequest { get; set; }

        public SdoEntryDescriptionResponse SdoEntryDescriptionResponse { get; set; }

        public FileUploadRequest FileUploadRequest { get; set; }

        public FileUploadResponse FileUploadResponse { get; set; }

        public FileDownloadRequest FileDownloadRequest { get; set; }

        public FileDownloadResponse FileDownloadResponse { get; set; }

        public SetSlaveStateRequest SetSlaveStateRequest { get; set; }

        public SetSlaveStateResponse SetSlaveStateResponse { get; set; }

        public GetSlaveStateRequest GetSlaveStateRequest { get; set; }

        public GetSlaveStateResponse GetSlaveStateResponse { get; set; }

        public EBusScanRequest EBusScanRequest { get; set; }

        public EBusScanResponse EBusScanResponse { get; set; }

        public AddCommunicationReferenceRequest AddCommunicationReferenceRequest { get; set; }

        public AddCommunicationReferenceResponse AddCommunicationReferenceResponse { get; set; }

        public RemoveCommunicationReferenceRequest RemoveCommunicationReferenceRequest { get; set; }

        public RemoveCommunicationReferenceResponse RemoveCommunicationReferenceResponse { get; set; }

        public ReadRequest ReadRequest { get; set; }

        public ReadResponse ReadResponse { get; set; }

        public WriteRequest WriteRequest { get; set; }

        public WriteResponse WriteResponse { get; set; }

        public AoeReadRequest AoeReadRequest { get; set; }

        public AoeReadResponse AoeReadResponse { get; set; }

        public AoeWriteRequest AoeWriteRequest { get; set; }

        public AoeWriteResponse AoeWriteResponse { get; set; }

        public AoeReadWriteRequest AoeReadWriteRequest { get; set; }

        public AoeReadWriteResponse AoeReadWriteResponse { get; set; }

        #endregion

        #region Methods
        public static FDTEtherCATCommunicationRoot Parse(string value)
        {
            return SerializerHelper.Parse<FDTEtherCATCommunicationRoot>(value);
        }

        public static FDTEtherCATCommunicationRoot Load(string filename)
        {
            return SerializerHelper.LoadFromFile<FDTEtherCATCommunicationRoot>(filename);
        }

        public void Save(string filename)
        {
            SerializerHelper.WriteToFile(this, filename);
        }

        public override string ToString()
        {
            return SerializerHelper.ToString((IXmlSerializable)this);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            for (int i = reader.AttributeCount-1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;

                    case "schemaVersion":
                        this.schemaVersion = decimal.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.schemaVersionSpecified = true;
                        break;

                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;

                    default:
                        if(reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            if(!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement) break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace: break;

                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
			                    case "ConnectRequest":
                                    this.ConnectRequest = new ConnectRequest();
                                    this.ConnectRequest.ReadXml(reader);
                                    break;

			                    case "ConnectResponse":
                                    this.ConnectResponse = new ConnectResponse();
                                    this.ConnectResponse.ReadXml(reader);
                                    break;

			                    case "DisconnectRequest":
                                    this.DisconnectRequest = new DisconnectRequest();
                                    this.DisconnectRequest.ReadXml(reader);
                                    break;

			                    case "DisconnectResponse":
                                    this.DisconnectResponse = new DisconnectResponse();
                                    this.DisconnectResponse.ReadXml(reader);
                                    break;

			                    case "SequenceBegin":
                                    this.SequenceBegin = new SequenceBegin();
                                    this.SequenceBegin.ReadXml(reader);
                                    break;

			                    case "SequenceEnd":
                                    this.SequenceEnd = new SequenceEnd();
                                    this.SequenceEnd.ReadXml(reader);
                                    break;

			                    case "SequenceStart":
                                    this.SequenceStart = new SequenceStart();
                                    this.SequenceStart.ReadXml(reader);
                                    break;

			                    case "Abort":
                                    this.Abort = new Abort();
                                    this.Abort.ReadXml(reader);
                                    break;

			                    case "SdoListRequest":
                                    this.SdoListRequest = new SdoListRequest();
                                    this.SdoListRequest.ReadXml(reader);
                                    break;

			                    case "SdoListResponse":
                                    this.SdoListResponse = new SdoListResponse();
                                    this.SdoListResponse.ReadXml(reader);
                                    break;

			                    case "SdoUploadRequest":
                                    this.SdoUploadRequest = new SdoUploadRequest();
                                    this.SdoUploadRequest.ReadXml(reader);
                                    break;

			                    case "SdoUploadResponse":
                                    this.SdoUploadResponse = new SdoUploadResponse();
                                    this.SdoUploadResponse.ReadXml(reader);
                                    break;

			                    case "SdoDownloadRequest":
                                    this.SdoDownloadRequest = new SdoDownloadRequest();
                                    this.SdoDownloadRequest.ReadXml(reader);
                                    break;

			                    case "SdoDownloadResponse":
                                    this.SdoDownloadResponse = new SdoDownloadResponse();
                                    this.SdoDownloadResponse.ReadXml(reader);
                                    break;

			                    case "SdoObjectDescriptionRequest":
                                    this.SdoObjectDescriptionRequest = new SdoObjectDescriptionRequest();
                                    this.SdoObjectDescriptionRequest.ReadXml(reader);
                                    break;

			                    case "SdoObjectDescriptionResponse":
                                    this.SdoObjectDescriptionResponse = new SdoObjectDescriptionResponse();
                                    this.SdoObjectDescriptionResponse.ReadXml(reader);
                                    break;

			                    case "SdoEntryDescriptionRequest":
                                    this.SdoEntryDescriptionRequest = new SdoEntryDescriptionRequest();
                                    this.SdoEntryDescriptionRequest.ReadXml(reader);
                                    break;

			                    case "SdoEntryDescriptionResponse":
                                    this.SdoEntryDescriptionResponse = new SdoEntryDescriptionResponse();
                                    this.SdoEntryDescriptionResponse.ReadXml(reader);
                                    break;

			                    case "FileUploadRequest":
                                    this.FileUploadRequest = new FileUploadRequest();
                                    this.FileUploadRequest.ReadXml(reader);
                                    break;

			                    case "FileUploadResponse":
                                    this.FileUploadResponse = new FileUploadResponse();
                                    this.FileUploadResponse.ReadXml(reader);
                                    break;

			                    case "FileDownloadRequest":
                                    this.FileDownloadRequest = new FileDownloadRequest();
                                    this.FileDownloadRequest.ReadXml(reader);
                                    break;

			                    case "FileDownloadResponse":
                                    this.FileDownloadResponse = new FileDownloadResponse();
                                    this.FileDownloadResponse.ReadXml(reader);
                                    break;

			                    case "SetSlaveStateRequest":
                                    this.SetSlaveStateRequest = new SetSlaveStateRequest();
                                    this.SetSlaveStateRequest.ReadXml(reader);
                                    break;

			                    case "SetSlaveStateResponse":
                                    this.SetSlaveStateResponse = new SetSlaveStateResponse();
                                    this.SetSlaveStateResponse.ReadXml(reader);
                                    break;

			                    case "GetSlaveStateRequest":
                                    this.GetSlaveStateRequest = new GetSlaveStateRequest();
                                    this.GetSlaveStateRequest.ReadXml(reader);
                                    break;

			                    case "GetSlaveStateResponse":
                                    this.GetSlaveStateResponse = new GetSlaveStateResponse();
                                    this.GetSlaveStateResponse.ReadXml(reader);
                                    break;

			                    case "EBusScanRequest":
                                    this.EBusScanRequest = new EBusScanRequest();
                                    this.EBusScanRequest.ReadXml(reader);
                                    break;

			                    case "EBusScanResponse":
                                    this.EBusScanResponse = new EBusScanResponse();
                                    this.EBusScanResponse.ReadXml(reader);
                                    break;

			                    case "AddCommunicationReferenceRequest":
                                    this.AddCommunicationReferenceRequest = new AddCommunicationReferenceRequest();
                                    this.AddCommunicationReferenceRequest.ReadXml(reader);
                                    break;

			                    case "AddCommunicationReferenceResponse":
                                    this.AddCommunicationReferenceResponse = new AddCommunicationReferenceResponse();
                                    this.AddCommunicationReferenceResponse.ReadXml(reader);
                                    break;

			                    case "RemoveCommunicationReferenceRequest":
                                    this.RemoveCommunicationReferenceRequest = new RemoveCommunicationReferenceRequest();
                                    this.RemoveCommunicationReferenceRequest.ReadXml(reader);
                                    break;

			                    case "RemoveCommunicationReferenceResponse":
                                    this.RemoveCommunicationReferenceResponse = new RemoveCommunicationReferenceResponse();
                                    this.RemoveCommunicationReferenceResponse.ReadXml(reader);
                                    break;

			                    case "ReadRequest":
                                    this.ReadRequest = new ReadRequest();
                                    this.ReadRequest.ReadXml(reader);
                                    break;

			                    case "ReadResponse":
                                    this.ReadResponse = new ReadResponse();
                                    this.ReadResponse.ReadXml(reader);
                                    break;

			                    case "WriteRequest":
                                    this.WriteRequest = new WriteRequest();
                                    this.WriteRequest.ReadXml(reader);
                                    break;

			                    case "WriteResponse":
                                    this.WriteResponse = new WriteResponse();
                                    this.WriteResponse.ReadXml(reader);
                                    break;

			                    case "AoeReadRequest":
                                    this.AoeReadRequest = new AoeReadRequest();
                                    this.AoeReadRequest.ReadXml(reader);
                                    break;

			                    case "AoeReadResponse":
                                    this.AoeReadResponse = new AoeReadResponse();
                                    this.AoeReadResponse.ReadXml(reader);
                                    break;

			                    case "AoeWriteRequest":
                                    this.AoeWriteRequest = new AoeWriteRequest();
                                    this.AoeWriteRequest.ReadXml(reader);
                                    break;

			                    case "AoeWriteResponse":
                                    this.AoeWriteResponse = new AoeWriteResponse();
                                    this.AoeWriteResponse.ReadXml(reader);
                                    break;

			                    case "AoeReadWriteRequest":
                                    this.AoeReadWriteRequest = new AoeReadWriteRequest();
                                    this.AoeReadWriteRequest.ReadXml(reader);
                                    break;

			                    case "AoeReadWriteResponse":
                                    this.AoeReadWriteResponse = new AoeReadWriteResponse();
                                    this.AoeReadWriteResponse.ReadXml(reader);
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FDT", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("xmlns", "ethercatident", null, "x-schema:FDTEtherCATIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "ecatscan", null, "x-schema:FDTEtherCATScanIdentSchema.xml");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if ( schemaVersionSpecified ) writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(CultureInfo.InvariantCulture));
            if ( fdt_nodeId != null ) writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            if ( this.ConnectRequest != null ) this.ConnectRequest.WriteXml(writer);
            if ( this.ConnectResponse != null ) this.ConnectResponse.WriteXml(writer);
            if ( this.DisconnectRequest != null ) this.DisconnectRequest.WriteXml(writer);
            if ( this.DisconnectResponse != null ) this.DisconnectResponse.WriteXml(writer);
            if ( this.SequenceBegin != null ) this.SequenceBegin.WriteXml(writer);
            if ( this.SequenceEnd != null ) this.SequenceEnd.WriteXml(writer);
            if ( this.SequenceStart != null ) this.SequenceStart.WriteXml(writer);
            if ( this.Abort != null ) this.Abort.WriteXml(writer);
            if ( this.SdoListRequest != null ) this.SdoListRequest.WriteXml(writer);
            if ( this.SdoListResponse != null ) this.SdoListResponse.WriteXml(writer);
            if ( this.SdoUploadRequest != null ) this.SdoUploadRequest.WriteXml(writer);
            if ( this.SdoUploadResponse != null ) this.SdoUploadResponse.WriteXml(writer);
            if ( this.SdoDownloadRequest != null ) this.SdoDownloadRequest.WriteXml(writer);
            if ( this.SdoDownloadResponse != null ) this.SdoDownloadResponse.WriteXml(writer);
            if ( this.SdoObjectDescriptionRequest != null ) this.SdoObjectDescriptionRequest.WriteXml(writer);
            if ( this.SdoObjectDescriptionResponse != null ) this.SdoObjectDescriptionResponse.WriteXml(writer);
            if ( this.SdoEntryDescriptionRequest != null ) this.SdoEntryDescriptionRequest.WriteXml(writer);
            if ( this.SdoEntryDescriptionResponse != null ) this.SdoEntryDescriptionResponse.WriteXml(writer);
            if ( this.FileUploadRequest != null ) this.FileUploadRequest.WriteXml(writer);
            if ( this.FileUploadResponse != null ) this.FileUploadResponse.WriteXml(writer);
            if ( this.FileDownloadRequest != null ) this.FileDownloadRequest.WriteXml(writer);
            if ( this.FileDownloadResponse != null ) this.FileDownloadResponse.WriteXml(writer);
            if ( this.SetSlaveStateRequest != null ) this.SetSlaveStateRequest.WriteXml(writer);
            if ( this.SetSlaveStateResponse != null ) this.SetSlaveStateResponse.WriteXml(writer);
            if ( this.GetSlaveStateRequest != null ) this.GetSlaveStateRequest.WriteXml(writer);
            if ( this.GetSlaveStateResponse != null ) this.GetSlaveStateResponse.WriteXml(writer);
            if ( this.EBusScanRequest != null ) this.EBusScanRequest.WriteXml(writer);
            if ( this.EBusScanResponse != null ) this.EBusScanResponse.WriteXml(writer);
            if ( this.AddCommunicationReferenceRequest != null ) this.AddCommunicationReferenceRequest.WriteXml(writer);
            if ( this.AddCommunicationReferenceResponse != null ) this.AddCommunicationReferenceResponse.WriteXml(writer);
            if ( this.RemoveCommunicationReferenceRequest != null ) this.RemoveCommunicationReferenceRequest.WriteXml(writer);
            if ( this.RemoveCommunicationReferenceResponse != null ) this.RemoveCommunicationReferenceResponse.WriteXml(writer);
            if ( this.ReadRequest != null ) this.ReadRequest.WriteXml(writer);
            if ( this.ReadResponse != null ) this.ReadResponse.WriteXml(writer);
            if ( this.WriteRequest != null ) this.WriteRequest.WriteXml(writer);
            if ( this.WriteResponse != null ) this.WriteResponse.WriteXml(writer);
            if ( this.AoeReadRequest != null ) this.AoeReadRequest.WriteXml(writer);
            if ( this.AoeReadResponse != null ) this.AoeReadResponse.WriteXml(writer);
            if ( this.AoeWriteRequest != null ) this.AoeWriteRequest.WriteXml(writer);
            if ( this.AoeWriteResponse != null ) this.AoeWriteResponse.WriteXml(writer);
            if ( this.AoeReadWriteRequest != null ) this.AoeReadWriteRequest.WriteXml(writer);
            if ( this.AoeReadWriteResponse != null ) this.AoeReadWriteResponse.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    [Serializable()]
    [GeneratedCode("DomGenerator", "1.0.0.0")]
    public class AoeReadWriteResponse : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        #region Properties
        public Guid communicationReference { get; set; }

        public ushort port { get; set; }

        public uint indexGroup { get; set; }

        public uint indexOffset { get; set; }

        public uint fdt_byteLength { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

        #endregion

        #region Methods
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AoeReadWriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            bool isEmpty = reader.IsEmptyElement;
            bool has_communicationReference = false;
            bool has_port = false;
            bool has_indexGroup = false;
            bool has_indexOffset = false;
            bool has_fdt_byteLength = false;
            for (int i = reader.AttributeCount-1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns":
                        break;

                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        has_communicationReference = true;
                        break;

                    case "port":
                        this.port = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_port = true;
                        break;

                    case "indexGroup":
                        this.indexGroup = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_indexGroup = true;
                        break;

                    case "indexOffset":
                        this.indexOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_indexOffset = true;
                        break;

                    case "fdt:byteLength":
                        this.fdt_byteLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        has_fdt_byteLength = true;
                        break;

                    default:
                        if(reader.Prefix == "xmlns") continue;
                        SerializerHelper.UnexpectedAttribute(reader);
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!has_communicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!has_port, "port");
            SerializerHelper.ExpectAttribute(!has_indexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!has_indexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!has_fdt_byteLength, "byteLength");
            if(!isEmpty)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement) break;

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace: break;

                        case XmlNodeType.Element:
                            switch (reader.LocalName)
                            {
			                    case "CommunicationData":
                                    this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                    this.fdt_CommunicationData.ReadXml(reader);
                                    break;

			                    case "CommunicationError":
                                    this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
                                    this.fdt_CommunicationError.ReadXml(reader);
                                    break;

                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;

                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AoeReadWriteResponse", "x-schema:FDTEtherCATCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("port", null, this.port.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("indexGroup", null, this.indexGroup.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("indexOffset", null, this.indexOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_byteLength.ToString(CultureInfo.InvariantCulture));
            if ( this.fdt_CommunicationData != null ) this.fdt_CommunicationData.WriteXml(writer);
            if ( this.fdt_CommunicationError != null ) this.fdt_CommunicationError.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    public enum slaveState
    {
        [Description("")]    Init,

        [Description("")]    BootStrap,

        [Description("")]    PreOp,

        [Description("")]    SafeOp,

        [Description("")]    Operational,

        [Description("")]    Error,

        /// <summary>
        /// The state could not be read (no such slave); the schema has no name for it.
        /// </summary>
        unknown,

    }

    public enum accessRights
    {
        [Description("Read-Only access. Object can be read but not be written.")]    readonly_1,

        [Description("Read and write access. Object can be read and written.")]    readwrite,

        [Description("Write-Only access. Object can be written but not be read.")]    writeonly,
    }

    internal static class EnumerationHelper
    {
        internal static slaveState ParseslaveState(string value)
        {
            switch(value)
            {
                case "Init":     return slaveState.Init;
                case "BootStrap":     return slaveState.BootStrap;
                case "PreOp":     return slaveState.PreOp;
                case "SafeOp":     return slaveState.SafeOp;
                case "Operational":     return slaveState.Operational;
                case "Error":     return slaveState.Error;
                default:
                    throw new InvalidOperationException(value + " is invalid for " + "slaveState");
            }
        }

        internal static string ToString(this slaveState value)
        {
            switch(value)
            {
                case slaveState.Init:     return "Init";
                case slaveState.BootStrap:     return "BootStrap";
                case slaveState.PreOp:     return "PreOp";
                case slaveState.SafeOp:     return "SafeOp";
                case slaveState.Operational:     return "Operational";
                case slaveState.Error:     return "Error";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo " + "slaveState");
            }
        }
        internal static accessRights ParseaccessRights(string value)
        {
            switch(value)
            {
                case "readonly":     return accessRights.readonly_1;
                case "readwrite":     return accessRights.readwrite;
                case "writeonly":     return accessRights.writeonly;
                default:
                    throw new InvalidOperationException(value + " is invalid for " + "accessRights");
            }
        }

        internal static string ToString(this accessRights value)
        {
            switch(value)
            {
                case accessRights.readonly_1:     return "readonly";
                case accessRights.readwrite:     return "readwrite";
                case accessRights.writeonly:     return "writeonly";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo " + "accessRights");
            }
        }
    }
}
