/*
 * Reads a parameterItemList element and its parameterItem children into objects, and writing is
 * not supported. The list accepts no attributes besides namespace declarations and holds labels,
 * helps and parameter items. ParameterItem carries access, signal type and enablement attributes
 * and can contain text children for the access path and byte and bit positions. It can also hold a
 * datatype object, edit, enumeration and range definitions, specific properties, and nested
 * parameterItem elements read recursively. Both classes check the start tag, read attributes, then
 * dispatch each direct child by local name until the closing tag.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ParameterItemList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public ParameterItem[] ParameterItems { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			var parameterItemList = new List<ParameterItem>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "parameterItemList");
			var isEmpty = reader.IsEmptyElement;
			// Only xmlns and xmlns-prefixed attributes are accepted, and every other attribute
			// name is passed to SerializerHelper.UnexpectedAttribute.
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
						break;
					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}

			if (!isEmpty)
				while (reader.Read())
				{
					var nodeType = reader.NodeType;
					// Nested ReadXml calls stop on their own end tags, so the EndElement seen here
					// closes parameterItemList itself.
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "label":
									var label = new Label();
									label.ReadXml(reader);
									labelList.Add(label);
									break;
								case "help":
									var help = new Help();
									help.ReadXml(reader);
									helpList.Add(help);
									break;
								case "parameterItem":
									var item = new ParameterItem();
									item.ReadXml(reader);
									parameterItemList.Add(item);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case XmlNodeType.Comment:
							break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

			// An empty <parameterItemList/> yields three zero-length arrays, not null.
			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
			ParameterItems = parameterItemList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Holds one parameter definition and collects repeated children into lists that become arrays
	/// at the closing tag. Nested parameterItem elements are read with a new instance of this
	/// class.
	/// </summary>
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ParameterItem : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string UniqueId { get; set; }

		public Access Access { get; set; }

		public SignalType SignalType { get; set; }

		public string ParameterItemType { get; set; }

		public YesNo Enabled { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public string AccessPath { get; set; }

		public DataType DataType { get; set; }

		public ParameterItem[] ParameterItems { get; set; }

		public SpecificProperty[] SpecificProperties { get; set; }

		/// <summary>
		/// Kept as raw text from the bytePos element, with no numeric conversion done here.
		/// </summary>
		public string BytePos { get; set; }

		public string BitPos { get; set; }

		public Edit[] Edits { get; set; }

		public Enumeration[] Enumerations { get; set; }

		public Range[] Ranges { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			var parameterItemList = new List<ParameterItem>();
			var specificPropertyList = new List<SpecificProperty>();
			var editList = new List<Edit>();
			var enumerationList = new List<Enumeration>();
			var rangeList = new List<Range>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "parameterItem");
			// Read before moving onto attributes, since IsEmptyElement refers only to the element
			// node. For <parameterItem uniqueID="p1"/> it is true and no child scan happens.
			var isEmpty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
						break;
					case "uniqueID":
						UniqueId = reader.ReadContentAsString();
						break;
					case "access":
						Access = EnumHelper.ParseAccess(reader.ReadContentAsString());
						break;
					case "signalType":
						SignalType = EnumHelper.ParseSignalType(reader.ReadContentAsString());
						break;
					case "parameterItemType":
						ParameterItemType = reader.ReadContentAsString();
						break;
					case "enabled":
						Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					default:
						if (reader.Prefix != "xmlns")
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
						break;
				}
			}

			if (!isEmpty)
				while (reader.Read())
				{
					var nodeType = reader.NodeType;
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "label":
									var label = new Label();
									label.ReadXml(reader);
									labelList.Add(label);
									break;
								case "help":
									var help = new Help();
									help.ReadXml(reader);
									helpList.Add(help);
									break;
								case "parameterItem":
									var item = new ParameterItem();
									item.ReadXml(reader);
									parameterItemList.Add(item);
									break;
								case "specificProperty":
									var property = new SpecificProperty();
									property.ReadXml(reader);
									specificPropertyList.Add(property);
									break;
								case "accessPath":
									// AccessPath, BytePos and BitPos take the element's text
									// through ReadString, which leaves the reader at the child's
									// end so the next Read reaches the following sibling. A
									// repeated element overwrites the earlier value.
									AccessPath = reader.ReadString();
									break;
								case "bytePos":
									BytePos = reader.ReadString();
									break;
								case "bitPos":
									BitPos = reader.ReadString();
									break;
								case "datatype":
									// Only one datatype object is kept, and a second datatype
									// element replaces the first.
									DataType = new DataType();
									DataType.ReadXml(reader);
									break;
								case "edit":
									var edit = new Edit();
									edit.ReadXml(reader);
									editList.Add(edit);
									break;
								case "enumeration":
									var enumeration = new Enumeration();
									enumeration.ReadXml(reader);
									enumerationList.Add(enumeration);
									break;
								case "range":
									var range = new Range();
									range.ReadXml(reader);
									rangeList.Add(range);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}
							break;
						case XmlNodeType.Comment:
							break;
                        case XmlNodeType.Whitespace:
                            break;
                        default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

			// The seven arrays are rebuilt from local lists on each call, so they never carry
			// items from an earlier read and are empty when no such child exists.
			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
			ParameterItems = parameterItemList.ToArray();
			SpecificProperties = specificPropertyList.ToArray();
			Edits = editList.ToArray();
			Enumerations = enumerationList.ToArray();
			Ranges = rangeList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
