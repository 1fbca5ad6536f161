using System;
using System.Xml;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIOScanIdentSchema {
	using System.Xml.Serialization;
	using System.Collections.Generic;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class ScanIdentification_DCP : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		private configuredState configuredStateField;
		
		private bool configuredStateFieldSpecified;
		
		public configuredState configuredState {
			get {
				return this.configuredStateField;
			}
			set {
				this.configuredStateField = value;
			}
		}
		
		public bool configuredStateSpecified {
			get {
				return this.configuredStateFieldSpecified;
			}
			set {
				this.configuredStateFieldSpecified = value;
			}
		}

		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

		public IdBusProtocol IdBusProtocol { get; set; }
		
		public IdAddress IdAddress { get; set; }

		public IdManufacturer IdManufacturer { get; set; }

		public IdTypeID IdTypeID { get; set; }

		public IdDeviceRole IdDeviceRole { get; set; }

		public ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

		#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentification_DCP", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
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
				case "configuredState":
					this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
					configuredStateSpecified = true;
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
							case "CommunicationError":
								fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
								fdt_CommunicationError.ReadXml(reader);
								break;
							case "IdBusProtocol":
								this.IdBusProtocol = new IdBusProtocol();
								this.IdBusProtocol.ReadXml(reader);
								break;
							case "IdAddress":
								this.IdAddress = new IdAddress();
								this.IdAddress.ReadXml(reader);
								break;
							case "IdManufacturer":
								this.IdManufacturer = new IdManufacturer();
								this.IdManufacturer.ReadXml(reader);
								break;
							case "IdTypeID":
								this.IdTypeID = new IdTypeID();
								this.IdTypeID.ReadXml(reader);
								break;
							case "IdDeviceRole":
								this.IdDeviceRole = new IdDeviceRole();
								this.IdDeviceRole.ReadXml(reader);
								break;
							case "ManufacturerSpecificExtension":
								this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
								this.ManufacturerSpecificExtension.ReadXml(reader);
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
			SerializerHelper.ExpectElement((this.IdBusProtocol == null), "IdBusProtocol");
			SerializerHelper.ExpectElement((this.IdAddress == null), "IdAddress");
			SerializerHelper.ExpectElement((this.IdManufacturer == null), "IdManufacturer");
			SerializerHelper.ExpectElement((this.IdTypeID == null), "IdTypeID");
			SerializerHelper.ExpectElement((this.IdDeviceRole == null), "IdDeviceRole");
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ScanIdentification_DCP", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
			// write the attributes
			if (configuredStateSpecified)
				writer.WriteAttributeString("configuredState", null, EnumerationHelper.ToString(this.configuredState));
			
			// write the child nodes
			if (fdt_CommunicationError != null)
				fdt_CommunicationError.WriteXml(writer);
			if (this.IdBusProtocol != null)
				this.IdBusProtocol.WriteXml(writer);
			if (this.IdAddress != null)
				this.IdAddress.WriteXml(writer);
			if (this.IdManufacturer != null)
				this.IdManufacturer.WriteXml(writer);
			if (this.IdTypeID != null)
				this.IdTypeID.WriteXml(writer);
			if (this.IdDeviceRole != null)
				this.IdDeviceRole.WriteXml(writer);
			if (this.ManufacturerSpecificExtension != null)
				this.ManufacturerSpecificExtension.WriteXml(writer);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // ScanIdentification_DCP
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class ScanIdentification_IM : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		private configuredState configuredStateField;
		
		private bool configuredStateFieldSpecified;
		
		public configuredState configuredState {
			get {
				return this.configuredStateField;
			}
			set {
				this.configuredStateField = value;
			}
		}
		
		public bool configuredStateSpecified {
			get {
				return this.configuredStateFieldSpecified;
			}
			set {
				this.configuredStateFieldSpecified = value;
			}
		}

		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError fdt_CommunicationError { get; set; }

		public IdBusProtocol IdBusProtocol { get; set; }
		
		public IdAddress IdAddress { get; set; }

		public IdManufacturer IdManufacturer { get; set; }

		public IdTypeID IdTypeID { get; set; }

		public IdDeviceRole IdDeviceRole { get; set; }

		public ManufacturerSpecificExtension ManufacturerSpecificExtension { get; set; }

		public IdOrder IdOrder { get; set; }
		
		public IdSerialNumber IdSerialNumber { get; set; }
		
		public IdSoftwareRevision IdSoftwareRevision { get; set; }
		
		public IdHardwareRevision IdHardwareRevision { get; set; }
		
		public ProfileID ProfileID { get; set; }
		
		public ProfileSpecificType ProfileSpecificType { get; set; }

		#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentification_IM", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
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
				case "configuredState":
					this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
					configuredStateSpecified = true;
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
							case "CommunicationError":
								fdt_CommunicationError = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.CommunicationError();
								fdt_CommunicationError.ReadXml(reader);
								break;
							case "IdBusProtocol":
								this.IdBusProtocol = new IdBusProtocol();
								this.IdBusProtocol.ReadXml(reader);
								break;
							case "IdAddress":
								this.IdAddress = new IdAddress();
								this.IdAddress.ReadXml(reader);
								break;
							case "IdManufacturer":
								this.IdManufacturer = new IdManufacturer();
								this.IdManufacturer.ReadXml(reader);
								break;
							case "IdTypeID":
								this.IdTypeID = new IdTypeID();
								this.IdTypeID.ReadXml(reader);
								break;
							case "IdDeviceRole":
								this.IdDeviceRole = new IdDeviceRole();
								this.IdDeviceRole.ReadXml(reader);
								break;
							case "ManufacturerSpecificExtension":
								this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
								this.ManufacturerSpecificExtension.ReadXml(reader);
								break;
							case "IdOrder":
								this.IdOrder = new IdOrder();
								this.IdOrder.ReadXml(reader);
								break;
							case "IdSerialNumber":
								this.IdSerialNumber = new IdSerialNumber();
								this.IdSerialNumber.ReadXml(reader);
								break;
							case "IdSoftwareRevision":
								this.IdSoftwareRevision = new IdSoftwareRevision();
								this.IdSoftwareRevision.ReadXml(reader);
								break;
							case "IdHardwareRevision":
								this.IdHardwareRevision = new IdHardwareRevision();
								this.IdHardwareRevision.ReadXml(reader);
								break;
							case "ProfileID":
								this.ProfileID = new ProfileID();
								this.ProfileID.ReadXml(reader);
								break;
							case "ProfileSpecificType":
								this.ProfileSpecificType = new ProfileSpecificType();
								this.ProfileSpecificType.ReadXml(reader);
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
			SerializerHelper.ExpectElement((this.IdBusProtocol == null), "IdBusProtocol");
			SerializerHelper.ExpectElement((this.IdAddress == null), "IdAddress");
			SerializerHelper.ExpectElement((this.IdManufacturer == null), "IdManufacturer");
			SerializerHelper.ExpectElement((this.IdTypeID == null), "IdTypeID");
			SerializerHelper.ExpectElement((this.IdDeviceRole == null), "IdDeviceRole");
			SerializerHelper.ExpectElement((this.IdOrder == null), "IdOrder");
			SerializerHelper.ExpectElement((this.IdSerialNumber == null), "IdSerialNumber");
			SerializerHelper.ExpectElement((this.IdSoftwareRevision == null), "IdSoftwareRevision");
			SerializerHelper.ExpectElement((this.IdHardwareRevision == null), "IdHardwareRevision");
			SerializerHelper.ExpectElement((this.ProfileID == null), "ProfileID");
			SerializerHelper.ExpectElement((this.ProfileSpecificType == null), "ProfileSpecificType");
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ScanIdentification_IM", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
			// write the attributes
			if (configuredStateSpecified)
				writer.WriteAttributeString("configuredState", null, EnumerationHelper.ToString(this.configuredState));
			
			// write the child nodes
			if (fdt_CommunicationError != null)
				fdt_CommunicationError.WriteXml(writer);
			if (this.IdBusProtocol != null)
				this.IdBusProtocol.WriteXml(writer);
			if (this.IdAddress != null)
				this.IdAddress.WriteXml(writer);
			if (this.IdManufacturer != null)
				this.IdManufacturer.WriteXml(writer);
			if (this.IdTypeID != null)
				this.IdTypeID.WriteXml(writer);
			if (this.IdDeviceRole != null)
				this.IdDeviceRole.WriteXml(writer);
			if (this.ManufacturerSpecificExtension != null)
				this.ManufacturerSpecificExtension.WriteXml(writer);
			if (this.IdOrder != null)
				this.IdOrder.WriteXml(writer);
			if (this.IdSerialNumber != null)
				this.IdSerialNumber.WriteXml(writer);
			if (this.IdSoftwareRevision != null)
				this.IdSoftwareRevision.WriteXml(writer);
			if (this.IdHardwareRevision != null)
				this.IdHardwareRevision.WriteXml(writer);
			if (this.ProfileID != null)
				this.ProfileID.WriteXml(writer);
			if (this.ProfileSpecificType != null)
				this.ProfileSpecificType.WriteXml(writer);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // ScanIdentification_IM
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class ScanIdentifications : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		public System.Guid fdt_busCategory { get; set; }

		public resultState resultState { get; set; }
		
		public ScanIdentification_DCP[] ScanIdentification_DCP { get; set; }

		public ScanIdentification_IM[] ScanIdentification_IM { get; set; }

		#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ScanIdentifications", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
			bool isEmpty = reader.IsEmptyElement;
			
			// read the attributes
			bool fdt_busCategory_Specified = false;
			bool resultState_Specified = false;
			for (int i = (reader.AttributeCount - 1); 0 <= i; --i)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
				case "xmlns":
					// do nothing, it is handled by the XmlSerializer
					break;
				case "fdt:busCategory":
					fdt_busCategory = new System.Guid(string.Intern(reader.Value));
					fdt_busCategory_Specified = true;
					break;
				case "resultState":
					this.resultState = EnumerationHelper.ParseresultState(string.Intern(reader.Value));
					resultState_Specified = true;
					break;
				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}
			
			// validate the data
			SerializerHelper.ExpectAttribute(!fdt_busCategory_Specified, "busCategory");
			SerializerHelper.ExpectAttribute(!resultState_Specified, "resultState");
			
			// read the sub-nodes into child class list
			List<ScanIdentification_DCP> __x_ScanIdentification_DCP_list = new List<ScanIdentification_DCP>();
			List<ScanIdentification_IM> __x_ScanIdentification_IM_list = new List<ScanIdentification_IM>();
			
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
							case "ScanIdentification_DCP":
								SerializerHelper.ReadNew<ScanIdentification_DCP>(__x_ScanIdentification_DCP_list, reader);
								break;
							case "ScanIdentification_IM":
								SerializerHelper.ReadNew<ScanIdentification_IM>(__x_ScanIdentification_IM_list, reader);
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
			
			ScanIdentification_DCP = __x_ScanIdentification_DCP_list.ToArray();
			ScanIdentification_IM = __x_ScanIdentification_IM_list.ToArray();
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ScanIdentifications", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
			// write the attributes
			writer.WriteAttributeString("busCategory", @"x-schema:FDTDataTypesSchema.xml", this.fdt_busCategory.ToString());
			writer.WriteAttributeString("resultState", null, EnumerationHelper.ToString(this.resultState));
			
			// write the child nodes
			SerializerHelper.WriteXml<ScanIdentification_DCP>(this.ScanIdentification_DCP, writer, null, null);
			SerializerHelper.WriteXml<ScanIdentification_IM>(this.ScanIdentification_IM, writer, null, null);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // ScanIdentifications
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	[System.SerializableAttribute()]
	public class FDTProfinetIOScanIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable  {
		
		public ScanIdentifications ScanIdentifications { get; set; }

		public static FDTProfinetIOScanIdentRoot Parse(string value) { return SerializerHelper.Parse<FDTProfinetIOScanIdentRoot>(value); }
public static FDTProfinetIOScanIdentRoot Load(string filename) { return SerializerHelper.LoadFromFile<FDTProfinetIOScanIdentRoot>(filename); }
public void Save(string filename) { SerializerHelper.WriteToFile(this, filename); }
public override string ToString() { return SerializerHelper.ToString((IXmlSerializable)this); }

		#region Schema
		public System.Xml.Schema.XmlSchema GetSchema() { return(null); }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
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
							case "ScanIdentifications":
								{
									ScanIdentifications = new ScanIdentifications();
									ScanIdentifications.ReadXml(reader);
								}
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
			SerializerHelper.ExpectElement((this.ScanIdentifications == null), "ScanIdentifications");
		} // ReadXml()
		
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDT", @"x-schema:FDTProfinetIOScanIdentSchema.xml");
			
			// write the attributes
			writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
			writer.WriteAttributeString("xmlns", "pnioident", null, "x-schema:FDTProfinetIOIdentSchema.xml");
			writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
			
			// write the child nodes
			if (ScanIdentifications != null)
				ScanIdentifications.WriteXml(writer);
			
			writer.WriteEndElement();
		} // WriteXml()
		#endregion
	} // FDTProfinetIOScanIdentRoot

	#region Enumeration Support Classes
	internal static class EnumerationHelper
	{
		#region Enumeration resultState
		internal static resultState ParseresultState(string value) { switch (value) { case "provisional": return resultState.provisional; case "final": return resultState.final; case "error": return resultState.error; default: throw new System.InvalidOperationException(value + " is invalid for resultState"); } }

	internal static string ToString(this resultState value)
	{
		switch (value)
		{
		case resultState.provisional: return "provisional"; case resultState.final: return "final"; case resultState.error: return "error";
		}
		throw new System.InvalidOperationException(value + " is invalid fo resultState");
	} // ToString()
	#endregion

	#region Enumeration configuredState
		internal static configuredState ParseconfiguredState(string value) { switch (value) { case "configuredAndPhysicallyAvailable": return configuredState.configuredAndPhysicallyAvailable; case "configuredAndNotPhysicallyAvailable": return configuredState.configuredAndNotPhysicallyAvailable; case "availableButNotConfigured": return configuredState.availableButNotConfigured; case "notApplicable": return configuredState.notApplicable; default: throw new System.InvalidOperationException(value + " is invalid for configuredState"); } }

	internal static string ToString(this configuredState value)
	{
		switch (value)
		{
		case configuredState.configuredAndPhysicallyAvailable: return "configuredAndPhysicallyAvailable"; case configuredState.configuredAndNotPhysicallyAvailable: return "configuredAndNotPhysicallyAvailable"; case configuredState.availableButNotConfigured: return "availableButNotConfigured"; case configuredState.notApplicable: return "notApplicable";
		}
		throw new System.InvalidOperationException(value + " is invalid fo configuredState");
	} // ToString()
	#endregion
	} // class EnumerationHelper
	#endregion
} // x-schema:FDTProfinetIOScanIdentSchema.xml
