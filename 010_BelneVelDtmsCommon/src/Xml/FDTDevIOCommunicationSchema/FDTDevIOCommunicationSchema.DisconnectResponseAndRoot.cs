namespace BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DisconnectResponse : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string fdt_nodeId { get; set; }
        
        public System.Guid communicationReference { get; set; }
        
        public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DisconnectResponse", "x-schema:FDTDevIOCommunicationSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_communicationReference = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "fdt:nodeId":
						this.fdt_nodeId = System.String.Intern(reader.Value);
						continue;
					case  "communicationReference":
						this.communicationReference = new System.Guid(System.String.Intern(reader.Value));
						flag_communicationReference = true;
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_communicationReference, "communicationReference");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case  "CommunicationError":
									this.fdt_CommunicationError = new FDTDataTypesSchema.CommunicationError();
									this.fdt_CommunicationError.ReadXml(reader);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case System.Xml.XmlNodeType.Comment:
							break;
						case System.Xml.XmlNodeType.Whitespace:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("DisconnectResponse", "x-schema:FDTDevIOCommunicationSchema.xml");
			if ((null != this.fdt_nodeId))
				writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
			writer.WriteAttributeString("communicationReference", this.communicationReference.ToString());
			if ((null != this.fdt_CommunicationError))
				this.fdt_CommunicationError.WriteXml(writer);
			writer.WriteEndElement();
		}
		#endregion

	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class FDTDevIOCommunicationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public FDTDevIOCommunicationRoot() {
			this.schemaVersion = 1.21M;
        }
        public System.Decimal schemaVersion { get; set; }
        
        public bool schemaVersionSpecified { get; set; }
        
        public string fdt_nodeId { get; set; }
        
        public ConnectRequest ConnectRequest { get; set; }
        
        public ConnectResponse ConnectResponse { get; set; }
        
        public DisconnectRequest DisconnectRequest { get; set; }
        
        public DisconnectResponse DisconnectResponse { get; set; }

		public static FDTDevIOCommunicationRoot Parse(string value)
		{
			return SerializerHelper.Parse<FDTDevIOCommunicationRoot>(value);
		}

		public static FDTDevIOCommunicationRoot Load(string filename)
		{
			return SerializerHelper.LoadFromFile<FDTDevIOCommunicationRoot>(filename);
		}

		public void Save(string filename)
		{
			SerializerHelper.WriteToFile(this, filename);
		}

		public override string ToString()
		{
			System.Xml.Serialization.IXmlSerializable serializable = this;
			return SerializerHelper.ToString(serializable);
		}

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", "x-schema:FDTDevIOCommunicationSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "schemaVersion":
						this.schemaVersion = System.Decimal.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
						this.schemaVersionSpecified = true;
						continue;
					case  "fdt:nodeId":
						this.fdt_nodeId = System.String.Intern(reader.Value);
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case  "ConnectRequest":
									this.ConnectRequest = new ConnectRequest();
									this.ConnectRequest.ReadXml(reader);
									break;
								case  "ConnectResponse":
									this.ConnectResponse = new ConnectResponse();
									this.ConnectResponse.ReadXml(reader);
									break;
								case  "DisconnectRequest":
									this.DisconnectRequest = new DisconnectRequest();
									this.DisconnectRequest.ReadXml(reader);
									break;
								case  "DisconnectResponse":
									this.DisconnectResponse = new DisconnectResponse();
									this.DisconnectResponse.ReadXml(reader);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case System.Xml.XmlNodeType.Comment:
							break;
						case System.Xml.XmlNodeType.Whitespace:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDT", "x-schema:FDTDevIOCommunicationSchema.xml");
			writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
			writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
			if ((this.schemaVersionSpecified == true))
				writer.WriteAttributeString("schemaVersion", this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if ((null != this.fdt_nodeId))
				writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
			if ((null != this.ConnectRequest))
				this.ConnectRequest.WriteXml(writer);
			if ((null != this.ConnectResponse))
				this.ConnectResponse.WriteXml(writer);
			if ((null != this.DisconnectRequest))
				this.DisconnectRequest.WriteXml(writer);
			if ((null != this.DisconnectResponse))
				this.DisconnectResponse.WriteXml(writer);
			writer.WriteEndElement();
		}
		#endregion
	}
}
