/*
 * Reads a pictureList element into an array of Picture objects, each read by Picture.ReadXml, and
 * writing is not supported.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PictureList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public Picture[] Pictures { get; set; }

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var pictureList = new List<Picture>();
			SerializerHelper.Expect(reader, XmlNodeType.Element, "pictureList");
			var isEmpty = reader.IsEmptyElement;
			// Only namespace declarations are allowed as attributes on pictureList.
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
					if (nodeType == XmlNodeType.EndElement)
						break;
					switch (nodeType)
					{
						case XmlNodeType.Element:
							// Only picture children are accepted, and any other element name is
							// passed to SerializerHelper.UnexpectedElement.
							if (reader.LocalName == "picture")
							{
								var picture = new Picture();
								picture.ReadXml(reader);
								pictureList.Add(picture);
							}
							else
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

			// An empty or childless pictureList yields a zero-length array, never null.
			Pictures = pictureList.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			throw new System.NotSupportedException();
		}
	}
}
