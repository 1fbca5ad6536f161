using System;
using System.Xml;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema {
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using System.Globalization;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class RecordParamData : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		public string fdt_name { get; set; }

		public ushort index { get; set; }

		public byte[] recordData { get; set; }

	public RecordParamData()
	{
		
	} // RecordParamData()
	#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RecordParamData", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			bool isEmpty = reader.IsEmptyElement;
			
			// read the attributes
			bool index_Specified = false;
			for (int i = (reader.AttributeCount - 1); 0 <= i; --i)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
				case "xmlns":
					// do nothing, it is handled by the XmlSerializer
					break;
				case "index":
					this.index = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture.NumberFormat);
					index_Specified = true;
					break;
				case "recordData":
					this.recordData = SerializerHelper.ParseHexBinary(string.Intern(reader.Value));
					break;
				case "fdt:name":
					this.fdt_name = string.Intern(reader.Value);
					break;
				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}

			// validate the data
			SerializerHelper.ExpectAttribute(!index_Specified, "index");
			SerializerHelper.ExpectAttribute((this.recordData == null), "recordData");
			
			if (!isEmpty)
			{
				// read the child nodes
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if (nodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
					case System.Xml.XmlNodeType.Element:
						{
							switch (string.Intern(reader.LocalName))
							{
							default:
								SerializerHelper.UnexpectedElement(reader);
								break;
							} // switch
						}
						break;
					case System.Xml.XmlNodeType.Comment:
					case System.Xml.XmlNodeType.Whitespace:
						// ignore comments and whitespace
						break;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						break;
					} // switch
				} // while
			}
			
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("RecordParamData", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			// write the attributes
			writer.WriteAttributeString("index", null, this.index.ToString(CultureInfo.InvariantCulture.NumberFormat));
			writer.WriteAttributeString("recordData", null, SerializerHelper.ToHexBinary(this.recordData));
			if (fdt_name != null)
				writer.WriteAttributeString("name", @"x-schema:FDTDataTypesSchema.xml", this.fdt_name);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // RecordParamData
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class RecordParamDataList : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		public RecordParamData[] RecordParamData { get; set; }

	public RecordParamDataList()
	{
		
	} // RecordParamDataList()
	#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RecordParamDataList", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			bool isEmpty = reader.IsEmptyElement;
			
			// read the attributes
			for (int i = (reader.AttributeCount - 1); 0 <= i; --i)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
				case "xmlns":
					// do nothing, it is handled by the XmlSerializer
					break;
				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			
			// read the sub-nodes into child class list
			List<RecordParamData> __x_RecordParamData_list = new List<RecordParamData>();
			
			if (!isEmpty)
			{
				// read the child nodes
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if (nodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
					case System.Xml.XmlNodeType.Element:
						{
							switch (string.Intern(reader.LocalName))
							{
							case "RecordParamData":
								SerializerHelper.ReadNew<RecordParamData>(__x_RecordParamData_list, reader);
								break;
							default:
								SerializerHelper.UnexpectedElement(reader);
								break;
							} // switch
						}
						break;
					case System.Xml.XmlNodeType.Comment:
					case System.Xml.XmlNodeType.Whitespace:
						// ignore comments and whitespace
						break;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						break;
					} // switch
				} // while
			}
			
			RecordParamData = __x_RecordParamData_list.ToArray();
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("RecordParamDataList", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			// write the child nodes
			SerializerHelper.WriteXml<RecordParamData>(this.RecordParamData, writer, null, null);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // RecordParamDataList
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class OutputDataList : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		private consistency consistencyField;
		
		private bool consistencyFieldSpecified;
		
		public consistency consistency {
			get {
				return this.consistencyField;
			}
			set {
				this.consistencyField = value;
			}
		}
		
		public bool consistencySpecified {
			get {
				return this.consistencyFieldSpecified;
			}
			set {
				this.consistencyFieldSpecified = value;
			}
		}

		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences fdt_ChannelReferences { get; set; }

	public OutputDataList()
	{
		this.consistency = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.consistency.itemConsistency;
	} // OutputDataList()
	#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "OutputDataList", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			bool isEmpty = reader.IsEmptyElement;
			
			// read the attributes
			for (int i = (reader.AttributeCount - 1); 0 <= i; --i)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
				case "xmlns":
					// do nothing, it is handled by the XmlSerializer
					break;
				case "consistency":
					this.consistency = EnumerationHelper.Parseconsistency(string.Intern(reader.Value));
					consistencySpecified = true;
					break;
				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			
			if (!isEmpty)
			{
				// read the child nodes
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if (nodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
					case System.Xml.XmlNodeType.Element:
						{
							switch (string.Intern(reader.LocalName))
							{
							case "ChannelReferences":
								fdt_ChannelReferences = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.ChannelReferences();
								fdt_ChannelReferences.ReadXml(reader);
								break;
							default:
								SerializerHelper.UnexpectedElement(reader);
								break;
							} // switch
						}
						break;
					case System.Xml.XmlNodeType.Comment:
					case System.Xml.XmlNodeType.Whitespace:
						// ignore comments and whitespace
						break;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						break;
					} // switch
				} // while
			}
			
			// validate the content
			SerializerHelper.ExpectElement((this.fdt_ChannelReferences == null), "ChannelReferences");
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("OutputDataList", @"x-schema:FDTProfinetIOParameterSchema.xml");
			
			// write the attributes
			if (consistencySpecified)
				writer.WriteAttributeString("consistency", null, EnumerationHelper.ToString(this.consistency));
			
			// write the child nodes
			if (fdt_ChannelReferences != null)
				fdt_ChannelReferences.WriteXml(writer);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // OutputDataList
} // x-schema:FDTProfinetIOParameterSchema.xml
