namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema
{
	using System.Xml.Serialization;
	using System;
	using System.Xml.Schema;
	using System.IO;
	using System.Xml;
	using System.Windows.Forms;
	using System.Globalization;
	using System.CodeDom.Compiler;
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class Abort : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.Guid communicationReference {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "Abort", "x-schema:FDTProfinetIOCommunicationSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_communicationReference = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "communicationReference":
					communicationReference = new System.Guid(String.Intern(reader.Value));
					read_communicationReference = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_communicationReference, "communicationReference");

			if (!isEmpty)
			{
				var done = false;
				while(!done && reader.Read())
				{
					switch (reader.NodeType)
					{
					case XmlNodeType.EndElement:
						done = true;
						break;
					case XmlNodeType.Element:
						{
							switch (reader.LocalName)
							{
							default:
								SerializerHelper.UnexpectedElement(reader);
								break;
							}
							break;
						}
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
		
		public  void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Abort", "x-schema:FDTProfinetIOCommunicationSchema.xml");
			writer.WriteAttributeString("communicationReference", null, this.communicationReference.ToString());
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class FDTProfinetIOCommunicationRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Constructors
		public FDTProfinetIOCommunicationRoot()
		{
			this.schemaVersion=1.00m;
		}
		#endregion

		#region Fields
		/// <remarks/>
		public System.Decimal schemaVersion {get; set;}

		/// <remarks/>
		public System.Boolean schemaVersionSpecified {get; set;}

		/// <remarks/>
		public System.String fdt_nodeId {get; set;}

		/// <remarks/>
		public ConnectRequest ConnectRequest {get; set;}

		/// <remarks/>
		public ConnectResponse ConnectResponse {get; set;}

		/// <remarks/>
		public DisconnectRequest DisconnectRequest {get; set;}

		/// <remarks/>
		public DisconnectResponse DisconnectResponse {get; set;}

		/// <remarks/>
		public ReadRequest ReadRequest {get; set;}

		/// <remarks/>
		public ReadResponse ReadResponse {get; set;}

		/// <remarks/>
		public WriteRequest WriteRequest {get; set;}

		/// <remarks/>
		public WriteResponse WriteResponse {get; set;}

		/// <remarks/>
		public CancelTransaction CancelTransaction {get; set;}

		/// <remarks/>
		public SequenceBegin SequenceBegin {get; set;}

		/// <remarks/>
		public SequenceEnd SequenceEnd {get; set;}

		/// <remarks/>
		public SequenceStart SequenceStart {get; set;}

		/// <remarks/>
		public Abort Abort {get; set;}

		/// <remarks/>
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError {get; set;}
		#endregion
		
		#region Parse
		/// <summary>Deserialize an object.</summary>
		/// <param name="value">A System.String containing a serialized object.</param>
		/// <returns>The deserialized object.</returns>
		/// <exception cref="System.IO.IOException">Path could not be found.</exception>
		/// <exception cref="XmlSerializationException">The XML could not be deserialized correctly.</exception>
		public static  FDTProfinetIOCommunicationRoot Parse(System.String value)
		{ return(SerializerHelper.Parse<FDTProfinetIOCommunicationRoot>(value)); }
		#endregion
		
		#region Load
		/// <summary>Load a serialized object from file.</summary>
		/// <param name="filename">Filename.</param>
		/// <returns>The deserialized object.</returns>
		/// <exception cref="System.IO.IOException">Path could not be found.</exception>
		/// <exception cref="XmlSerializationException">The XML could not be deserialized correctly.</exception>
		public static  FDTProfinetIOCommunicationRoot Load(System.String filename)
		{ return(SerializerHelper.LoadFromFile<FDTProfinetIOCommunicationRoot>(filename)); }
		#endregion

		#region Save
		/// <summary>Serializes the object into a user specified file.</summary>
		/// <param name="filename">Filename.</param>
		public  void Save(System.String filename)
		{ SerializerHelper.WriteToFile(this, filename); }
		#endregion

		#region ToString
		/// <summary>Serializes the object to a string using a special Dtm serializer. This function does not write the module name or Dtm angle brackets.</summary>
		/// <returns>Xml representation of the object.</returns>
		public override System.String ToString()
		{ return(SerializerHelper.ToString(this)); }
		#endregion
		
		#region IXmlSerializable Members
		public  XmlSchema GetSchema()
		{ return null; }

		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", "x-schema:FDTProfinetIOCommunicationSchema.xml");
			var isEmpty = reader.IsEmptyElement;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "schemaVersion":
					this.schemaVersion = System.Decimal.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					this.schemaVersionSpecified = true;
					break;
				case "fdt:nodeId":
					this.fdt_nodeId = String.Intern(reader.Value);
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}

			if (!isEmpty)
			{
				var done = false;
				while(!done && reader.Read())
				{
					switch (reader.NodeType)
					{
					case XmlNodeType.EndElement:
						done = true;
						break;
					case XmlNodeType.Element:
						{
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
							case "CancelTransaction":
								this.CancelTransaction = new CancelTransaction();
								this.CancelTransaction.ReadXml(reader);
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
							case "CommunicationError":
								this.fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
								this.fdt_CommunicationError.ReadXml(reader);
								break;
							default:
								SerializerHelper.UnexpectedElement(reader);
								break;
							}
							break;
						}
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
		
		public  void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDT", "x-schema:FDTProfinetIOCommunicationSchema.xml");
			writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
			writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
			if (this.schemaVersionSpecified)
				writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (this.fdt_nodeId != null)
				writer.WriteAttributeString("nodeId", "x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
			if (this.ConnectRequest != null)
				this.ConnectRequest.WriteXml(writer);
			if (this.ConnectResponse != null)
				this.ConnectResponse.WriteXml(writer);
			if (this.DisconnectRequest != null)
				this.DisconnectRequest.WriteXml(writer);
			if (this.DisconnectResponse != null)
				this.DisconnectResponse.WriteXml(writer);
			if (this.ReadRequest != null)
				this.ReadRequest.WriteXml(writer);
			if (this.ReadResponse != null)
				this.ReadResponse.WriteXml(writer);
			if (this.WriteRequest != null)
				this.WriteRequest.WriteXml(writer);
			if (this.WriteResponse != null)
				this.WriteResponse.WriteXml(writer);
			if (this.CancelTransaction != null)
				this.CancelTransaction.WriteXml(writer);
			if (this.SequenceBegin != null)
				this.SequenceBegin.WriteXml(writer);
			if (this.SequenceEnd != null)
				this.SequenceEnd.WriteXml(writer);
			if (this.SequenceStart != null)
				this.SequenceStart.WriteXml(writer);
			if (this.Abort != null)
				this.Abort.WriteXml(writer);
			if (this.fdt_CommunicationError != null)
				this.fdt_CommunicationError.WriteXml(writer);
			writer.WriteEndElement();
		}
		#endregion
	}
}
