/*
 * Maps a program interface description between XML and objects. PidRoot reads the ProgramInterface
 * element and passes each child element to the matching class. That class reads its own attributes
 * and children, then returns with the reader on its closing tag, or still on the element if it is
 * self-closed, so the parent's loop can go on to the next sibling. Every ReadXml first checks the
 * element name through SerializerHelper, then walks the attributes, then the child nodes, skipping
 * comments, whitespace and namespace declarations. WriteXml uses the same element and attribute
 * names and leaves out null children.
 */
using System.Collections.Generic;
using System.Xml;

namespace BelneVel.Dtms.Common.Tci.Pid {
   
/// <summary>
/// Holds one named optional feature; the element carries only a Name attribute, and any child
/// element goes to UnexpectedElement.
/// </summary>
public class OptionalFeature : IXmlReadable, IXmlWritable {


		public string Name {
			get;
			set;
		}

		public OptionalFeature() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "OptionalFeature");
			// IsEmptyElement is captured before moving to the attributes because, once the reader
			// sits on an attribute, the property reports false, and a self-closed element would
			// then be read as if it had content.
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				// Attributes are visited last to first; each name sets a different property, so
				// the order does not change the result. Namespace declarations, bare xmlns or
				// xmlns-prefixed, are skipped because they carry no data.
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "Name":
						// The value is interned so equal strings read across many objects share
						// one instance.
						this.Name = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			// A self-closed element has no end tag, so returning here leaves the reader on its
			// last attribute; the caller's next Read moves past the whole element.
			if (isEmptyElement)
				return;


			// Read Elements
			while (reader.Read()) {
				// Read first moves off the attributes to the first child node; the loop stops on
				// this element's own end tag, which the caller's Read then steps over.
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						var elementName = reader.LocalName;
						SerializerHelper.UnexpectedElement(reader);
						continue;
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						// Text, CDATA and any other node kind are not stored; they go to the
						// helper's unexpected-node call.
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("OptionalFeature");
			SerializerHelper.WriteAttribute(writer, "Name", this.Name);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A named conformance class with zero or more OptionalFeature children, kept in document
	/// order.
	/// </summary>
	public class ConformanceClass : IXmlReadable, IXmlWritable {


		public string Name {
			get;
			set;
		}


		public OptionalFeature[] OptionalFeatures {
			get;
			set;
		}

		public ConformanceClass() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ConformanceClass");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "Name":
						this.Name = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;
			// The list is created only after the empty-element return, so a self-closed element
			// leaves OptionalFeatures null, while an element with an end tag but no features gets
			// an empty array.
			var optionalFeaturesList = new List<OptionalFeature>();

			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						// Children are matched by local name, so a prefix on the tag is ignored;
						// the child's ReadXml is called while the reader is still on the child's
						// start tag, where its own Expect check looks.
						if (reader.LocalName == "OptionalFeature") {
							var item = new OptionalFeature();
							item.ReadXml(reader);
							optionalFeaturesList.Add(item);
							continue;
						}
						SerializerHelper.UnexpectedElement(reader);
						continue;
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
			this.OptionalFeatures = optionalFeaturesList.ToArray();
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ConformanceClass");
			SerializerHelper.WriteAttribute(writer, "Name", this.Name);
			// A null array writes no child elements, the same output as an empty array.
			if (this.OptionalFeatures != null) {
				foreach (var item in this.OptionalFeatures) {
					item.WriteXml(writer);
				}
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Describes a tool through three attributes: language, tool name and description text.
	/// </summary>
	public class ToolDescription : IXmlReadable, IXmlWritable {


		public string Language {
			get;
			set;
		}


		public string ToolName {
			get;
			set;
		}


		public string Description {
			get;
			set;
		}

		public ToolDescription() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ToolDescription");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					// The language is matched by its qualified name xml:lang, while the other
					// attributes here have no prefix.
					case "xml:lang":
						this.Language = string.Intern(reader.Value);
						continue;
					case "ToolName":
						this.ToolName = string.Intern(reader.Value);
						continue;
					// The Description property is stored under the attribute name ToolDescription,
					// the same name as the element itself.
					case "ToolDescription":
						this.Description = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;


			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						var elementName = reader.LocalName;
						SerializerHelper.UnexpectedElement(reader);
						continue;
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("ToolDescription");
			// The reserved xml prefix is used so the language is written as xml:lang, matching the
			// name the reader looks for.
			SerializerHelper.WriteAttribute(writer, "xml", "lang", null, this.Language);
			SerializerHelper.WriteAttribute(writer, "ToolName", this.ToolName);
			SerializerHelper.WriteAttribute(writer, "ToolDescription", this.Description);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Carries only a Name attribute and has the same read and write shape as OptionalFeature under
	/// another element name.
	/// </summary>
	public class InvocationPrefix : IXmlReadable, IXmlWritable {


		public string Name {
			get;
			set;
		}

		public InvocationPrefix() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "InvocationPrefix");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "Name":
						this.Name = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;


			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						var elementName = reader.LocalName;
						SerializerHelper.UnexpectedElement(reader);
						continue;
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("InvocationPrefix");
			SerializerHelper.WriteAttribute(writer, "Name", this.Name);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A vendor name attribute, any number of ToolDescription children and one InvocationPrefix
	/// child.
	/// </summary>
	public class General : IXmlReadable, IXmlWritable {


		public string VendorName {
			get;
			set;
		}



		public ToolDescription[] ToolDescription {
			get;
			set;
		}



		public InvocationPrefix InvocationPrefix {
			get;
			set;
		}

		public General() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "General");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			string propertyName;
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				propertyName = string.Intern(reader.Name);
				switch (propertyName) {
					case "xmlns":
						continue;
					case "VendorName":
						this.VendorName = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;
			// As in ConformanceClass, a self-closed General leaves ToolDescription null, while an
			// element with an end tag gets an array, possibly empty.
			var toolDescriptionList = new List<ToolDescription>();

			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						propertyName = reader.LocalName;
						switch (propertyName) {
							case "ToolDescription":
								var item = new ToolDescription();
								item.ReadXml(reader);
								toolDescriptionList.Add(item);
								continue;
							case "InvocationPrefix":
								// A second InvocationPrefix element replaces the first, so only
								// the last one read is kept.
								this.InvocationPrefix = new InvocationPrefix();
								this.InvocationPrefix.ReadXml(reader);
								continue;
							default:
								SerializerHelper.UnexpectedElement(reader);
								continue;
						}
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
			this.ToolDescription = toolDescriptionList.ToArray();
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("General");
			SerializerHelper.WriteAttribute(writer, "VendorName", this.VendorName);
			// Tool descriptions are written before the prefix; the reader takes the two in any
			// order.
			if (this.ToolDescription != null) {
				foreach (var item in this.ToolDescription) {
					item.WriteXml(writer);
				}
			}
			if (this.InvocationPrefix != null) {
				this.InvocationPrefix.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Holds the document's Version attribute. It is the only element here whose name is both
	/// checked and written together with a namespace URI.
	/// </summary>
	public class DocumentInfo : IXmlReadable, IXmlWritable {


		public string Version {
			get;
			set;
		}

		public DocumentInfo() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "DocumentInfo", "http://www.profibus.com/TCI/2006/03/Primitives");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					case "Version":
						this.Version = string.Intern(reader.Value);
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;


			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						var elementName = reader.LocalName;
						SerializerHelper.UnexpectedElement(reader);
						continue;
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
		}


		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("DocumentInfo", "http://www.profibus.com/TCI/2006/03/Primitives");
			SerializerHelper.WriteAttribute(writer, "Version", this.Version);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Root object for the ProgramInterface element; each of its four parts stays null unless a
	/// matching child element is read.
	/// </summary>
	public class PidRoot : IXmlReadable, IXmlWritable {


		public DocumentInfo DocumentInfo {
			get;
			set;
		}



		public General General {
			get;
			set;
		}



		public ConformanceClass ConformanceClass {
			get;
			set;
		}



		public EntryPoint[] EntryPoints {
			get;
			set;
		}

		public PidRoot() {
		}

		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ProgramInterface");
			var isEmptyElement = reader.IsEmptyElement;
			// Read Attributes
			for (int index = reader.AttributeCount - 1; index >= 0; --index) {
				reader.MoveToAttribute(index);
				switch (string.Intern(reader.Name)) {
					case "xmlns":
						continue;
					default:
						if (reader.Prefix == "xmlns")
							continue;
						// Attributes with the xsi prefix are skipped on the root only; on the
						// other elements they would reach UnexpectedAttribute.
						if (reader.Prefix == "xsi")
							continue;
						SerializerHelper.UnexpectedAttribute(reader);
						continue;
				}
			}

			if (isEmptyElement)
				return;


			// Read Elements
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						var elementName = reader.LocalName;
						switch (elementName) {
							case "DocumentInfo":
								this.DocumentInfo = new DocumentInfo();
								this.DocumentInfo.ReadXml(reader);
								continue;
							case "General":
								this.General = new General();
								this.General.ReadXml(reader);
								continue;
							case "ConformanceClass":
								this.ConformanceClass = new ConformanceClass();
								this.ConformanceClass.ReadXml(reader);
								continue;
							case "EntryPoints":
								// EntryPoints is read through the shared array helper with its
								// wrapper element name, instead of the list loop used for the
								// other arrays.
								this.EntryPoints = SerializerHelper.ReadArray<EntryPoint>(reader, "EntryPoints");
								continue;
							default:
								SerializerHelper.UnexpectedElement(reader);
								continue;
						}
					case XmlNodeType.Comment:
						continue;
					case XmlNodeType.Whitespace:
						continue;
					default:
						SerializerHelper.UnexpectedNodeType(reader);
						continue;
				}
			}
		}


		public void WriteXml(XmlWriter writer) {
			// The root is started with a null namespace, while DocumentInfo inside it sets its own
			// namespace URI.
			writer.WriteStartElement("ProgramInterface", null);
			if (this.DocumentInfo != null) {
				this.DocumentInfo.WriteXml(writer);
			}
			if (this.General != null) {
				this.General.WriteXml(writer);
			}
			if (this.ConformanceClass != null) {
				this.ConformanceClass.WriteXml(writer);
			}
			if (this.EntryPoints != null) {
				SerializerHelper.WriteArray<EntryPoint>(writer, "EntryPoints", this.EntryPoints);
			}
			writer.WriteEndElement();
		}


		public override string ToString() {
			return SerializerHelper.ToString(this);
		}
	}
}
