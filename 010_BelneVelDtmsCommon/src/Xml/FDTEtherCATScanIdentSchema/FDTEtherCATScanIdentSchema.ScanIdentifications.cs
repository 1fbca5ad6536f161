using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATScanIdentSchema
{
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class ProductCode : IXmlSerializable, IXmlWritable, IXmlReadable {
		
		public string ethercatident_productCode {
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ProductCode", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "ethercatident:productCode":
						ethercatident_productCode = string.Intern(reader.Value);
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(ethercatident_productCode == null, "productCode");
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					switch (reader.NodeType) {
						case XmlNodeType.EndElement: return;
						case XmlNodeType.Element:
							switch (reader.LocalName) {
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
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ProductCode", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			writer.WriteAttributeString("productCode", @"x-schema:FDTEtherCATIdentSchema.xml", ethercatident_productCode);
			writer.WriteEndElement();
		}
		
		public ProductCode() {
		}
	}
	
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class RevisionNo : IXmlSerializable, IXmlWritable, IXmlReadable {
		
		public string ethercatident_revisionNo {
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "RevisionNo", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "ethercatident:revisionNo":
						ethercatident_revisionNo = string.Intern(reader.Value);
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(ethercatident_revisionNo == null, "revisionNo");
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					switch (reader.NodeType) {
						case XmlNodeType.EndElement: return;
						case XmlNodeType.Element:
							switch (reader.LocalName) {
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
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("RevisionNo", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			writer.WriteAttributeString("revisionNo", @"x-schema:FDTEtherCATIdentSchema.xml", ethercatident_revisionNo);
			writer.WriteEndElement();
		}
		
		public RevisionNo() {
		}
	}
	
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class ScanIdentification : IXmlSerializable, IXmlWritable, IXmlReadable {
		
		public configuredState configuredState {
			get;
			set;
		}
		
		public bool configuredStateSpecified {
			get;
			set;
		}
		
		public BusProtocol BusProtocol {
			get;
			set;
		}
		
		public ConfiguredStationAddress ConfiguredStationAddress {
			get;
			set;
		}
		
		public VendorId VendorId {
			get;
			set;
		}
		
		public ProductCode ProductCode {
			get;
			set;
		}
		
		public RevisionNo RevisionNo {
			get;
			set;
		}
		
		public SerialNumber SerialNumber {
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ScanIdentification", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "configuredState":
						this.configuredState = EnumerationHelper.ParseconfiguredState(string.Intern(reader.Value));
						configuredStateSpecified = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							switch (reader.LocalName) {
								case "BusProtocol":
									this.BusProtocol = new BusProtocol();
									this.BusProtocol.ReadXml(reader);
									continue;
								case "ConfiguredStationAddress":
									this.ConfiguredStationAddress = new ConfiguredStationAddress();
									this.ConfiguredStationAddress.ReadXml(reader);
									continue;
								case "VendorId":
									this.VendorId = new VendorId();
									this.VendorId.ReadXml(reader);
									continue;
								case "ProductCode":
									this.ProductCode = new ProductCode();
									this.ProductCode.ReadXml(reader);
									continue;
								case "RevisionNo":
									this.RevisionNo = new RevisionNo();
									this.RevisionNo.ReadXml(reader);
									continue;
								case "SerialNumber":
									this.SerialNumber = new SerialNumber();
									this.SerialNumber.ReadXml(reader);
									continue;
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
			SerializerHelper.ExpectElement(this.BusProtocol == null, "BusProtocol");
			SerializerHelper.ExpectElement(this.ConfiguredStationAddress == null, "ConfiguredStationAddress");
			SerializerHelper.ExpectElement(this.VendorId == null, "VendorId");
			SerializerHelper.ExpectElement(this.ProductCode == null, "ProductCode");
			SerializerHelper.ExpectElement(this.RevisionNo == null, "RevisionNo");
			SerializerHelper.ExpectElement(this.SerialNumber == null, "SerialNumber");
		}
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ScanIdentification", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			if (configuredStateSpecified)
				writer.WriteAttributeString("configuredState", null, EnumerationHelper.ToString(this.configuredState));
			if (this.BusProtocol != null)
				this.BusProtocol.WriteXml(writer);
			if (this.ConfiguredStationAddress != null)
				this.ConfiguredStationAddress.WriteXml(writer);
			if (this.VendorId != null)
				this.VendorId.WriteXml(writer);
			if (this.ProductCode != null)
				this.ProductCode.WriteXml(writer);
			if (this.RevisionNo != null)
				this.RevisionNo.WriteXml(writer);
			if (this.SerialNumber != null)
				this.SerialNumber.WriteXml(writer);
			writer.WriteEndElement();
		}
		
		public ScanIdentification() {
		}
	}
	
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class ScanIdentifications : IXmlSerializable, IXmlWritable, IXmlReadable {
		
		public Guid fdt_busCategory {
			get;
			set;
		}
		
		public resultState resultState {
			get;
			set;
		}
		
		public ScanIdentification[] ScanIdentification {
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ScanIdentifications", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			bool fdt_busCategoryHasBeenSet = false;
			bool resultStateHasBeenSet = false;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "fdt:busCategory":
						fdt_busCategory = new Guid(string.Intern(reader.Value));
						fdt_busCategoryHasBeenSet = true;
						continue;
					case "resultState":
						this.resultState = EnumerationHelper.ParseresultState(string.Intern(reader.Value));
						resultStateHasBeenSet = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(!fdt_busCategoryHasBeenSet, "busCategory");
			SerializerHelper.ExpectAttribute(!resultStateHasBeenSet, "resultState");
			var listScanIdentification = new List<ScanIdentification>();
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							switch (reader.LocalName) {
								case "ScanIdentification":
									SerializerHelper.ReadNew(listScanIdentification, reader);
									continue;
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
			this.ScanIdentification = listScanIdentification.ToArray();
		}
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ScanIdentifications", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			writer.WriteAttributeString("busCategory", @"x-schema:FDTDataTypesSchema.xml", fdt_busCategory.ToString());
			writer.WriteAttributeString("resultState", null, EnumerationHelper.ToString(this.resultState));
			SerializerHelper.WriteXml(this.ScanIdentification, writer);
			writer.WriteEndElement();
		}
		
		public ScanIdentifications() {
		}
	}
	
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class FDTEtherCATScanIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable {
		
		public FDTEtherCATScanIdentRoot() {
			schemaVersion = 1.0M;
		}

		public decimal schemaVersion {
			get;
			set;
		}
		
		public bool schemaVersionSpecified {
			get;
			set;
		}
		
		public ScanIdentifications ScanIdentifications {
			get;
			set;
		}
		
		public static FDTEtherCATScanIdentRoot Parse(string value) {
			return SerializerHelper.Parse<FDTEtherCATScanIdentRoot>(value);
		}
		
		public static FDTEtherCATScanIdentRoot Load(string filename) {
			return SerializerHelper.LoadFromFile<FDTEtherCATScanIdentRoot>(filename);
		}
		
		public void Save(string filename) {
			SerializerHelper.WriteToFile(this, filename);
		}
		
		public override string ToString() {
			return SerializerHelper.ToString((IXmlSerializable)this);
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "FDT", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "schemaVersion":
						schemaVersion = decimal.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
						schemaVersionSpecified = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							switch (reader.LocalName) {
								case "ScanIdentifications":
									this.ScanIdentifications = new ScanIdentifications();
									this.ScanIdentifications.ReadXml(reader);
									continue;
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
			SerializerHelper.ExpectElement(this.ScanIdentifications == null, "ScanIdentifications");
		}
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("FDT", @"x-schema:FDTEtherCATScanIdentSchema.xml");
			writer.WriteAttributeString("xmlns", "dt", null, @"urn:schemas-microsoft-com:datatypes");
			writer.WriteAttributeString("xmlns", "fdt", null, @"x-schema:FDTDataTypesSchema.xml");
			writer.WriteAttributeString("xmlns", "ethercatident", null, @"x-schema:FDTEtherCATIdentSchema.xml");
			if (schemaVersionSpecified)
				writer.WriteAttributeString("schemaVersion", null, this.schemaVersion.ToString(CultureInfo.InvariantCulture));
			if (this.ScanIdentifications != null)
				this.ScanIdentifications.WriteXml(writer);
			writer.WriteEndElement();
		}
	}
	
	#region Enumeration Helper

	internal static class EnumerationHelper {
		
		internal static configuredState ParseconfiguredState(string value) {
			switch (value) {
				case "configuredAndPhysicallyAvailable":
					return configuredState.configuredAndPhysicallyAvailable;
				case "configuredAndNotPhysicallyAvailable":
					return configuredState.configuredAndNotPhysicallyAvailable;
				case "availableButNotConfigured":
					return configuredState.availableButNotConfigured;
				case "notApplicable":
					return configuredState.notApplicable;
				default:
					throw new InvalidOperationException(value + " is invalid for configuredState");
			}
		}
		
		internal static string ToString(this configuredState value) {
			switch (value) {
				case configuredState.configuredAndPhysicallyAvailable:
					return "configuredAndPhysicallyAvailable";
				case configuredState.configuredAndNotPhysicallyAvailable:
					return "configuredAndNotPhysicallyAvailable";
				case configuredState.availableButNotConfigured:
					return "availableButNotConfigured";
				case configuredState.notApplicable:
					return "notApplicable";
				default:
					throw new InvalidOperationException(value.ToString() + " is invalid fo configuredState");
			}
		}		
		
		internal static resultState ParseresultState(string value) {
			switch (value) {
				case "provisional":
					return resultState.provisional;
				case "final":
					return resultState.final;
				case "error":
					return resultState.error;
				default:
					throw new InvalidOperationException(value + " is invalid for resultState");
			}
		}
		
		internal static string ToString(this resultState value) {
			switch (value) {
				case resultState.provisional:
					return "provisional";
				case resultState.final:
					return "final";
				case resultState.error:
					return "error";
				default:
					throw new InvalidOperationException(value.ToString() + " is invalid fo resultState");
			}
		}
	}
	
	#endregion
}
