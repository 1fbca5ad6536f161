/*
 * Reads picture and hotspot elements from XML into objects, and writing is not supported. A
 * picture takes its sizes, name, type and classification from attributes. It collects label and
 * help children and reads one hotspotList child through HotspotList's own ReadXml. A hotspot is
 * built only from attributes (sizes, radius, position and a hotElement string), and any child
 * element it has goes to SerializerHelper.UnexpectedElement.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Picture : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public uint XSize { get; set; }

		public uint YSize { get; set; }

		public string PicName { get; set; }

		public string PicType { get; set; }

		public string PicClassification { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		public HotspotList HotspotList { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var labelList = new List<Label>();
			var helpList = new List<Help>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "picture");
			var isEmpty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
						break;
					case "xSize":
						// Numeric sizes are converted by SerializerHelper.ReadContentAsUInt, and
						// when the attribute is missing the property stays 0.
						XSize = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "ySize":
						YSize = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "picName":
						PicName = reader.ReadContentAsString();
						break;
					case "picType":
						PicType = reader.ReadContentAsString();
						break;
					case "picClassification":
						PicClassification = reader.ReadContentAsString();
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
							var localName = reader.LocalName;
							switch (localName)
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
								case "hotspotList":
									// A later hotspotList element replaces an earlier one, and
									// without one the property stays null.
									HotspotList = new HotspotList();
									HotspotList.ReadXml(reader);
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

			// Labels and Helps are set to arrays even when empty, while HotspotList is not touched
			// here.
			Labels = labelList.ToArray();
			Helps = helpList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Holds one hotspot of a picture, taking all of its data from attributes.
	/// </summary>
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Hotspot : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public uint XSize { get; set; }

		public uint YSize { get; set; }

		public uint Radius { get; set; }

		public uint XPos { get; set; }

		public uint YPos { get; set; }

		public string HotElement { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "hotspot");
			// Stored before moving to attributes. For <hotspot xPos="10" yPos="20"/> it is true
			// and the element loop below does not run.
			bool isEmpty = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
						break;
					case "xSize":
						XSize = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "ySize":
						YSize = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "radius":
						Radius = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "xPos":
						XPos = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "yPos":
						YPos = SerializerHelper.ReadContentAsUInt(reader);
						break;
					case "hotElement":
						HotElement = reader.ReadContentAsString();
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
						// Hotspot defines no child elements, so every element child goes to
						// UnexpectedElement, while comments and whitespace are skipped.
						case XmlNodeType.Element:
							SerializerHelper.UnexpectedElement(reader);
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
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
