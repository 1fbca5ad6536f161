using System.CodeDom.Compiler;
using System.Globalization;
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System.Xml;


namespace BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema
{
    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public string fdt_systemTag { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (ConnectRequest)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConnectRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "fdt:systemTag":
                        this.fdt_systemTag = string.Intern(reader.Value);
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(fdt_systemTag == null, "systemTag");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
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
            writer.WriteStartElement("ConnectRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("systemTag", "x-schema:FDTDataTypesSchema.xml", fdt_systemTag);
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class ConnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public Guid communicationReference { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (ConnectResponse)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "ConnectResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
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
            writer.WriteStartElement("ConnectResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectRequest : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public Guid communicationReference { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (DisconnectRequest)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DisconnectRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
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
            writer.WriteStartElement("DisconnectRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class DisconnectResponse : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public Guid communicationReference { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (DisconnectResponse)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "DisconnectResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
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
            writer.WriteStartElement("DisconnectResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SdoUploadRequest : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public Guid communicationReference { get; set; }
        public ushort odIndex { get; set; }
        public byte odSubIndex { get; set; }
        public bool odSubIndexSpecified { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (SdoUploadRequest)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SdoUploadRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;
            bool hasOdIndex = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasOdIndex = true;
                        break;
                    case "odSubIndex":
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.odSubIndexSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasOdIndex, "odIndex");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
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
            writer.WriteStartElement("SdoUploadRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(CultureInfo.InvariantCulture));
            if (odSubIndexSpecified)
            {
                writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class SdoUploadResponse : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public string fdt_nodeId { get; set; }
        public Guid communicationReference { get; set; }
        public ushort odIndex { get; set; }
        public byte odSubIndex { get; set; }
        public bool odSubIndexSpecified { get; set; }

        //########### Elements ###########

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (SdoUploadResponse)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "SdoUploadResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;
            bool hasOdIndex = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "fdt:nodeId":
                        this.fdt_nodeId = string.Intern(reader.Value);
                        break;
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    case "odIndex":
                        this.odIndex = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasOdIndex = true;
                        break;
                    case "odSubIndex":
                        this.odSubIndex = byte.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        this.odSubIndexSpecified = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasOdIndex, "odIndex");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "CommunicationData":
                                    {
                                        this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                        fdt_CommunicationData.ReadXml(reader);
                                    }
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(fdt_CommunicationData == null, "CommunicationData");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SdoUploadResponse", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            if (fdt_nodeId != null)
            {
                writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
            }
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("odIndex", null, this.odIndex.ToString(CultureInfo.InvariantCulture));
            if (odSubIndexSpecified)
            {
                writer.WriteAttributeString("odSubIndex", null, this.odSubIndex.ToString(CultureInfo.InvariantCulture));
            }
            if (fdt_CommunicationData != null)
            {
                fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();

        }
    }

    [Serializable()]
    [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    public class AoeReadWriteRequest : IXmlSerializable, IXmlWritable, IXmlReadable
    {
        public Guid communicationReference { get; set; }
        public uint indexGroup { get; set; }
        public uint indexOffset { get; set; }
        public uint fdt_byteLength { get; set; }

        //########### Elements ###########

        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData fdt_CommunicationData { get; set; }

        //########### XmlSerializable implementation ###########

        /// <summary>
        /// Always returns Null
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Expect current node to be my root element (AoeReadWriteRequest)
            SerializerHelper.Expect(reader, XmlNodeType.Element, "AoeReadWriteRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            bool isEmptyContentNode = reader.IsEmptyElement;

            bool hasCommunicationReference = false;
            bool hasIndexGroup = false;
            bool hasIndexOffset = false;
            bool hasByteLength = false;

            // Handle all the attributes
            int attributeCount = reader.AttributeCount;
            for (int attribute = attributeCount - 1; attribute >= 0; --attribute)
            {
                reader.MoveToAttribute(attribute);
                switch (string.Intern(reader.Name))
                {
                    case "xmlns": 
                        continue; // declaration of the xml namespace
                    case "communicationReference":
                        this.communicationReference = new Guid(string.Intern(reader.Value));
                        hasCommunicationReference = true;
                        break;
                    case "indexGroup":
                        this.indexGroup = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasIndexGroup = true;
                        break;
                    case "indexOffset":
                        this.indexOffset = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasIndexOffset = true;
                        break;
                    case "fdt:byteLength":
                        this.fdt_byteLength = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
                        hasByteLength = true;
                        break;
                    default:
                        if (reader.Prefix != "xmlns") // declaration of the xml namespace
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
            SerializerHelper.ExpectAttribute(!hasCommunicationReference, "communicationReference");
            SerializerHelper.ExpectAttribute(!hasIndexGroup, "indexGroup");
            SerializerHelper.ExpectAttribute(!hasIndexOffset, "indexOffset");
            SerializerHelper.ExpectAttribute(!hasByteLength, "byteLength");
            
            // If there wasn't an empty tag then parse all the elements (and skip comments and whitespace)
            if (!isEmptyContentNode)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    switch(reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch(reader.LocalName)
                            {
                                case "CommunicationData":
                                    {
                                        this.fdt_CommunicationData = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationData();
                                        fdt_CommunicationData.ReadXml(reader);
                                    }
                                    break;
                                default:
                                    SerializerHelper.UnexpectedElement(reader);
                                    break;
                            }
                            break;
                        case XmlNodeType.Comment:
                        case XmlNodeType.Whitespace:
                            break;
                        default:
                            SerializerHelper.UnexpectedNodeType(reader);
                            break;
                    }
                }
            }
            SerializerHelper.ExpectElement(fdt_CommunicationData == null, "CommunicationData");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AoeReadWriteRequest", "x-schema:LANDALIADeviceNetCommunicationSchema.xml");
            writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
            writer.WriteAttributeString("indexGroup", null, this.indexGroup.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("indexOffset", null, this.indexOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("byteLength", "x-schema:FDTDataTypesSchema.xml", this.fdt_byteLength.ToString(CultureInfo.InvariantCulture));
            if (fdt_CommunicationData != null)
            {
                fdt_CommunicationData.WriteXml(writer);
            }
            writer.WriteEndElement();

        }
    }
}
