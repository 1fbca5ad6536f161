namespace BelneVel.Dtms.Common.Xml.FDTInterbusScanIdentSchema
{
	using System.Xml.Serialization;
	using System;
	using System.Xml.Schema;
	using System.Xml;
	using System.Windows.Forms;
	using System.Globalization;
	using System.CodeDom.Compiler;
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdAddress : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.Byte ibsident_systemNumber {get; set;}

		/// <remarks/>
		public System.Byte ibsident_segmentNumber {get; set;}

		/// <remarks/>
		public System.Byte ibsident_positionNumber {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdAddress", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_systemNumber = false;
			var read_segmentNumber = false;
			var read_positionNumber = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:systemNumber":
					ibsident_systemNumber = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_systemNumber = true;
					break;
				case "ibsident:segmentNumber":
					ibsident_segmentNumber = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_segmentNumber = true;
					break;
				case "ibsident:positionNumber":
					ibsident_positionNumber = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_positionNumber = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_systemNumber, "systemNumber");
			SerializerHelper.ExpectAttribute(!read_segmentNumber, "segmentNumber");
			SerializerHelper.ExpectAttribute(!read_positionNumber, "positionNumber");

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
			writer.WriteStartElement("IdAddress", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("systemNumber", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_systemNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("segmentNumber", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_segmentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("positionNumber", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_positionNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdBusProtocol : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public BelneVel.Dtms.Common.Xml.FDTInterbusIdentSchema.busProtocol ibsident_busProtocol {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdBusProtocol", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_busProtocol = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:busProtocol":
					ibsident_busProtocol = FDTInterbusIdentSchema.EnumerationHelper.ParsebusProtocol(String.Intern(reader.Value));
					read_busProtocol = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_busProtocol, "busProtocol");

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
			writer.WriteStartElement("IdBusProtocol", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("busProtocol", "x-schema:FDTInterbusIdentSchema.xml", FDTInterbusIdentSchema.EnumerationHelper.ToString(this.ibsident_busProtocol));
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class TypeIDIBS : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.Byte ibsident_identCode {get; set;}

		/// <remarks/>
		public System.Byte ibsident_PALength {get; set;}

		/// <remarks/>
		public System.Byte ibsident_PDLength {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "TypeIDIBS", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_identCode = false;
			var read_PALength = false;
			var read_PDLength = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:identCode":
					ibsident_identCode = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_identCode = true;
					break;
				case "ibsident:PALength":
					ibsident_PALength = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_PALength = true;
					break;
				case "ibsident:PDLength":
					ibsident_PDLength = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_PDLength = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_identCode, "identCode");
			SerializerHelper.ExpectAttribute(!read_PALength, "PALength");
			SerializerHelper.ExpectAttribute(!read_PDLength, "PDLength");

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
			writer.WriteStartElement("TypeIDIBS", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("identCode", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_identCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("PALength", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PALength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("PDLength", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PDLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdTypeID : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.String ibsident_deviceName {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdTypeID", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:deviceName":
					ibsident_deviceName = String.Intern(reader.Value);
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(this.ibsident_deviceName == null, "deviceName");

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
			writer.WriteStartElement("IdTypeID", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("deviceName", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_deviceName);
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdManufacturer : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.String ibsident_manufacturerName {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdManufacturer", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:manufacturerName":
					ibsident_manufacturerName = String.Intern(reader.Value);
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(this.ibsident_manufacturerName == null, "manufacturerName");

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
			writer.WriteStartElement("IdManufacturer", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("manufacturerName", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_manufacturerName);
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdSoftwareRevision : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.String ibsident_firmwareRevision {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdSoftwareRevision", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:firmwareRevision":
					ibsident_firmwareRevision = String.Intern(reader.Value);
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(this.ibsident_firmwareRevision == null, "firmwareRevision");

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
			writer.WriteStartElement("IdSoftwareRevision", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("firmwareRevision", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_firmwareRevision);
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class IdentCode : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.Byte ibsident_identCode {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "IdentCode", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_identCode = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:identCode":
					ibsident_identCode = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_identCode = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_identCode, "identCode");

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
			writer.WriteStartElement("IdentCode", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("identCode", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_identCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public  class ProcessLength : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable
	{
		#region Fields
		/// <remarks/>
		public System.Byte ibsident_PDLength {get; set;}
		#endregion
		
		public  XmlSchema GetSchema()
		{ return(null); }
		public  void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ProcessLength", "x-schema:FDTInterbusScanIdentSchema.xml");
			var isEmpty = reader.IsEmptyElement;
			var read_PDLength = false;

			for (int attribute = reader.AttributeCount - 1; attribute >= 0; --attribute)
			{
				reader.MoveToAttribute(attribute);
				switch(String.Intern(reader.Name))
				{
				case "xmlns":
					break;
				case "ibsident:PDLength":
					ibsident_PDLength = System.Byte.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
					read_PDLength = true;
					break;
				default:
					if (reader.Prefix == "xmlns") break;
					SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			SerializerHelper.ExpectAttribute(!read_PDLength, "PDLength");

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
			writer.WriteStartElement("ProcessLength", "x-schema:FDTInterbusScanIdentSchema.xml");
			writer.WriteAttributeString("PDLength", "x-schema:FDTInterbusIdentSchema.xml", this.ibsident_PDLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
}
