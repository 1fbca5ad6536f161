namespace BelneVel.Dtms.Common.Xml.FDTDataTypesSchema {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class SemanticInformation : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public string applicationDomain { get; set; }
        
        public string semanticId { get; set; }
        
        public string address { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "SemanticInformation", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "applicationDomain":
						this.applicationDomain = System.String.Intern(reader.Value);
						continue;
					case  "semanticId":
						this.semanticId = System.String.Intern(reader.Value);
						continue;
					case  "address":
						this.address = System.String.Intern(reader.Value);
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute((this.applicationDomain == null), "applicationDomain");
			SerializerHelper.ExpectAttribute((this.semanticId == null), "semanticId");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("SemanticInformation", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("applicationDomain", this.applicationDomain);
			writer.WriteAttributeString("semanticId", this.semanticId);
			if ((null != this.address))
				writer.WriteAttributeString("address", this.address);
			writer.WriteEndElement();
		}
		#endregion

	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class LowerRawValue : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public System.Decimal number { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "LowerRawValue", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_number = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "number":
						this.number = System.Decimal.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
						flag_number = true;
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_number, "number");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("LowerRawValue", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("number", this.number.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
		#endregion
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class UpperRawValue : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public System.Decimal number { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "UpperRawValue", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_number = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "number":
						this.number = System.Decimal.Parse(System.String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
						flag_number = true;
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_number, "number");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("UpperRawValue", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("number", this.number.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
		#endregion
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Current : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public System.Guid dataSetID { get; set; }
        
        public string description { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Current", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_dataSetID = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "dataSetID":
						this.dataSetID = new System.Guid(System.String.Intern(reader.Value));
						flag_dataSetID = true;
						continue;
					case  "description":
						this.description = System.String.Intern(reader.Value);
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_dataSetID, "dataSetID");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("Current", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("dataSetID", this.dataSetID.ToString());
			if ((null != this.description))
				writer.WriteAttributeString("description", this.description);
			writer.WriteEndElement();
		}
		#endregion

	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class Supported : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public Supported() {
			this.levelOfSupport = levelOfSupport.@partial;
        }
        public string nodeId { get; set; }
        
        public System.Guid dataSetID { get; set; }
        
        public levelOfSupport levelOfSupport { get; set; }
        
        public bool levelOfSupportSpecified { get; set; }
        
        public string description { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Supported", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_dataSetID = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "dataSetID":
						this.dataSetID = new System.Guid(System.String.Intern(reader.Value));
						flag_dataSetID = true;
						continue;
					case  "levelOfSupport":
						this.levelOfSupport = EnumerationHelper.ParselevelOfSupport(System.String.Intern(reader.Value));
						this.levelOfSupportSpecified = true;
						continue;
					case  "description":
						this.description = System.String.Intern(reader.Value);
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_dataSetID, "dataSetID");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("Supported", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("dataSetID", this.dataSetID.ToString());
			if ((this.levelOfSupportSpecified == true))
				writer.WriteAttributeString("levelOfSupport", EnumerationHelper.ToString(this.levelOfSupport));
			if ((null != this.description))
				writer.WriteAttributeString("description", this.description);
			writer.WriteEndElement();
		}
		#endregion

	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class DataSetFormats : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public Current Current { get; set; }
        
        public Supported[] Supported { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DataSetFormats", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			System.Collections.Generic.List<Supported> list_Supported = new System.Collections.Generic.List<Supported>();
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
								case  "Current":
									this.Current = new Current();
									this.Current.ReadXml(reader);
									break;
								case  "Supported":
									SerializerHelper.ReadNew(list_Supported, reader);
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
			SerializerHelper.ExpectElement(this.Current == null, "Current");
			this.Supported = list_Supported.ToArray();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("DataSetFormats", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			if ((null != this.Current))
				this.Current.WriteXml(writer);
			SerializerHelper.WriteXml(this.Supported, writer, null, null);
			writer.WriteEndElement();
		}
		#endregion
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ClassificationId : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public classificationId classificationId { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ClassificationId", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			System.Boolean flag_classificationId = false;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "classificationId":
						this.classificationId = EnumerationHelper.ParseclassificationId(System.String.Intern(reader.Value));
						flag_classificationId = true;
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			SerializerHelper.ExpectAttribute(!flag_classificationId, "classificationId");
			if (!_empty)
				while (reader.Read())
				{
					if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
						break;
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							System.String _localName = System.String.Intern(reader.LocalName);
							switch (reader.LocalName)
							{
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
			writer.WriteStartElement("ClassificationId", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			writer.WriteAttributeString("classificationId", EnumerationHelper.ToString(this.classificationId));
			writer.WriteEndElement();
		}
		#endregion

	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
    [System.SerializableAttribute()]
    public class ClassificationIds : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {
        public string nodeId { get; set; }
        
        public classificationDomainId classificationDomainId { get; set; }
        
        public bool classificationDomainIdSpecified { get; set; }
        
        public ClassificationId[] ClassificationId { get; set; }

		#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ClassificationIds", "x-schema:FDTDataTypesSchema.xml");
			System.Boolean _empty = reader.IsEmptyElement;
			while (reader.MoveToNextAttribute())
				switch (System.String.Intern(reader.Name))
				{
					case  "xmlns":
						continue;
					case  "nodeId":
						this.nodeId = System.String.Intern(reader.Value);
						continue;
					case  "classificationDomainId":
						this.classificationDomainId = EnumerationHelper.ParseclassificationDomainId(System.String.Intern(reader.Value));
						this.classificationDomainIdSpecified = true;
						continue;
					default:
						if ((reader.Prefix == "xmlns"))
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			System.Collections.Generic.List<ClassificationId> list_ClassificationId = new System.Collections.Generic.List<ClassificationId>();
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
								case  "ClassificationId":
									SerializerHelper.ReadNew(list_ClassificationId, reader);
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
			this.ClassificationId = list_ClassificationId.ToArray();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ClassificationIds", "x-schema:FDTDataTypesSchema.xml");
			if ((null != this.nodeId))
				writer.WriteAttributeString("nodeId", this.nodeId);
			if ((this.classificationDomainIdSpecified == true))
				writer.WriteAttributeString("classificationDomainId", EnumerationHelper.ToString(this.classificationDomainId));
			SerializerHelper.WriteXml(this.ClassificationId, writer, null, null);
			writer.WriteEndElement();
		}
		#endregion
	}
}
