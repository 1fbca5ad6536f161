using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema
{
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class Port : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Port>
	{
		public string fdt_name
		{
			get;
			set;
		}
		
		public string label
		{
			get;
			set;
		}
		
		public uint color
		{
			get;
			set;
		}
		
		public bool colorSpecified
		{
			get;
			set;
		}

		public bool Equals(Port other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			return string.Equals(fdt_name, other.fdt_name) && string.Equals(label, other.label) && color == other.color && colorSpecified == other.colorSpecified;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, null)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((Port) obj);
		}

		public override int GetHashCode()
		{
			return (int) HashCodeBuilder.With(HashCodeBuilder.With(HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, fdt_name), label), color), colorSpecified);
		}

		public static bool operator ==(Port left, Port right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(Port left, Port right)
		{
			return !Equals(left, right);
		}

		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "Port", @"x-schema:FDTEtherCATParameterSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "fdt:name":
						fdt_name = string.Intern(reader.Value);
						continue;
					case "label":
						label = string.Intern(reader.Value);
						continue;
					case "color":
						color = uint.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
						colorSpecified = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(fdt_name == null, "name");
			SerializerHelper.ExpectAttribute(label == null, "label");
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
			writer.WriteStartElement("Port", @"x-schema:FDTEtherCATParameterSchema.xml");
			writer.WriteAttributeString("name", @"x-schema:FDTDataTypesSchema.xml", fdt_name);
			writer.WriteAttributeString("label", null, label);
			if (colorSpecified)
				writer.WriteAttributeString("color", null, this.color.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
		
		public Port() {
		}
	}
	
	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class Landalia : IXmlSerializable, IXmlWritable, IXmlReadable, IEquatable<Landalia>
	{
		public ushort retriesForStateChange
		{
			get;
			set;
		}
		
		public ushort retriesForStateChangeToPreop
		{
			get;
			set;
		}

		public bool Equals(Landalia other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			return retriesForStateChange == other.retriesForStateChange && retriesForStateChangeToPreop == other.retriesForStateChangeToPreop && mailboxPolltime == other.mailboxPolltime && mailboxPolltimeSpecified == other.mailboxPolltimeSpecified && Port.EnumerableEqual(other.Port);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, null)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((Landalia) obj);
		}

		public override int GetHashCode()
		{
			return (int) HashCodeBuilder.WithMany(HashCodeBuilder.With(HashCodeBuilder.With(HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, retriesForStateChange), retriesForStateChangeToPreop), mailboxPolltime), mailboxPolltimeSpecified), this.Port);
		}

		public static bool operator ==(Landalia left, Landalia right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(Landalia left, Landalia right)
		{
			return !Equals(left, right);
		}

		public ushort mailboxPolltime
		{
			get;
			set;
		}
		
		public bool mailboxPolltimeSpecified
		{
			get;
			set;
		}
		
		public Port[] Port
		{
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "Landalia", @"x-schema:FDTEtherCATParameterSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			bool HasBeenSetRetriesForStateChange = false;
			bool HasBeenSetRetriesForStateChangeToPreop = false;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "retriesForStateChange":
						retriesForStateChange = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
						HasBeenSetRetriesForStateChange = true;
						continue;
					case "retriesForStateChangeToPreop":
						retriesForStateChangeToPreop = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
						HasBeenSetRetriesForStateChangeToPreop = true;
						continue;
					case "mailboxPolltime":
						mailboxPolltime = ushort.Parse(string.Intern(reader.Value), CultureInfo.InvariantCulture);
						mailboxPolltimeSpecified = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(!HasBeenSetRetriesForStateChange, "retriesForStateChange");
			SerializerHelper.ExpectAttribute(!HasBeenSetRetriesForStateChangeToPreop, "retriesForStateChangeToPreop");
			var listPort = new List<Port>();
			// nested nodes
			if (!isEmpty) {
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					switch (reader.NodeType) {
						case XmlNodeType.Element:
							switch (reader.LocalName) {
								case "Port":
									SerializerHelper.ReadNew(listPort, reader);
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
			this.Port = listPort.ToArray();
		}
		
		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("Landalia", @"x-schema:FDTEtherCATParameterSchema.xml");
			writer.WriteAttributeString("retriesForStateChange", null, this.retriesForStateChange.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("retriesForStateChangeToPreop", null, this.retriesForStateChangeToPreop.ToString(CultureInfo.InvariantCulture));
			if (mailboxPolltimeSpecified)
				writer.WriteAttributeString("mailboxPolltime", null, this.mailboxPolltime.ToString(CultureInfo.InvariantCulture));
			SerializerHelper.WriteXml(this.Port, writer);
			writer.WriteEndElement();
		}
		
		public Landalia() {
		}
	}

	[GeneratedCode("DomGenerator", "1.0.0.0")]
	[Serializable]
	public class PreviousPort : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		public string fdt_systemTag
		{
			get;
			set;
		}
		
		public port port
		{
			get;
			set;
		}
		
		public XmlSchema GetSchema() {
			return null;
		}
		
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "PreviousPort", @"x-schema:FDTEtherCATParameterSchema.xml");
			bool isEmpty = reader.IsEmptyElement;
			bool HasBeenSetPort = false;
			
			// attributes
			for (int i = reader.AttributeCount - 1; i >= 0; i--) {
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "fdt:systemTag":
						fdt_systemTag = string.Intern(reader.Value);
						continue;
					case "port":
						this.port = EnumerationHelper.Parseport(string.Intern(reader.Value));
						HasBeenSetPort = true;
						continue;
				}
				if (reader.Prefix == "xmlns") continue;
				SerializerHelper.UnexpectedAttribute(reader);
			}
			SerializerHelper.ExpectAttribute(fdt_systemTag == null, "systemTag");
			SerializerHelper.ExpectAttribute(!HasBeenSetPort, "port");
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
			writer.WriteStartElement("PreviousPort", @"x-schema:FDTEtherCATParameterSchema.xml");
			writer.WriteAttributeString("systemTag", @"x-schema:FDTDataTypesSchema.xml", fdt_systemTag);
			writer.WriteAttributeString("port", null, EnumerationHelper.ToString(this.port));
			writer.WriteEndElement();
		}
		
		public PreviousPort() {
		}
	}
}
