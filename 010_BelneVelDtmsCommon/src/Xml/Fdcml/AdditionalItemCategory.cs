/*
 * Reads an additionalItemCategory element and its nested additionalItem elements from an XmlReader
 * into plain objects, and writing is not supported. Each ReadXml checks the start tag through
 * SerializerHelper.Expect, copies known attributes into properties, and then walks the direct
 * children. Each recognised child goes to a new object's ReadXml, and the results are collected.
 * AdditionalItem can contain further additionalItem elements, so reading recurses to any depth.
 * Every nested ReadXml must leave the reader on its own last node so that the parent's next Read
 * lands on the following sibling.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AdditionalItemCategory : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string UniqueId { get; set; }

		public YesNo Enabled { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public AdditionalItem[] AdditionalItems { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			var additionalItemList = new List<AdditionalItem>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "additionalItemCategory");
			// Captured before the attribute loop because once the reader moves onto an attribute,
			// IsEmptyElement no longer describes the element. For <additionalItemCategory
			// uniqueID="a"/> it is true and the child loop is skipped.
			var isEmpty = reader.IsEmptyElement;
			// Attributes are visited from last to first, and since each name sets a different
			// property the order does not change the result. The reader ends on the first
			// attribute, and the child loop's Read moves from there to the first child node.
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					// The default namespace declaration is ignored here, and prefixed declarations
					// such as xmlns:x are skipped by the Prefix test below.
					case "xmlns":
						break;
					case "uniqueID":
						UniqueId = reader.ReadContentAsString();
						break;
					case "enabled":
						Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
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
					// Child readers stop on their own end tags and the next Read steps past them,
					// so the first EndElement seen here is this element's closing tag, which ends
					// the loop with the reader on it.
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							// Child elements are matched by LocalName only, so their prefix is not
							// checked.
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
								case "additionalItem":
									var additionalItem = new AdditionalItem();
									additionalItem.ReadXml(reader);
									additionalItemList.Add(additionalItem);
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

			// The arrays are built even when the element was empty, so they are empty rather than
			// null. The lists are local, so a second ReadXml replaces these arrays, while
			// attributes absent from the new input keep earlier values.
			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
			AdditionalItems = additionalItemList.ToArray();
		}

		/// <summary>
		/// Only reading is implemented, and serializing throws NotSupportedException.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Uses the same read pattern as the category, plus an additionalItemType attribute and const
	/// and specificProperty children, and it reads nested additionalItem children with this same
	/// class.
	/// </summary>
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AdditionalItem : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string UniqueId { get; set; }

		public string AdditionalItemType { get; set; }

		public YesNo Enabled { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public AdditionalItem[] AdditionalItems { get; set; }

		public Const[] Consts { get; set; }

		public SpecificProperty[] SpecificProperties { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			var additionalItemList = new List<AdditionalItem>();
			var constList = new List<Const>();
			var specificPropertyList = new List<SpecificProperty>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "additionalItem");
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
					case "additionalItemType":
						AdditionalItemType = reader.ReadContentAsString();
						break;
					case "enabled":
						Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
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
								case "additionalItem":
									var additionalItem = new AdditionalItem();
									additionalItem.ReadXml(reader);
									additionalItemList.Add(additionalItem);
									break;
								case "const":
									var @const = new Const();
									@const.ReadXml(reader);
									constList.Add(@const);
									break;
								case "specificProperty":
									var specificProperty = new SpecificProperty();
									specificProperty.ReadXml(reader);
									specificPropertyList.Add(specificProperty);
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

			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
			AdditionalItems = additionalItemList.ToArray();
			Consts = constList.ToArray();
			SpecificProperties = specificPropertyList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
