/*
 * Reads a "file" element into a File object, keeping its xml:link and href attribute values as
 * plain strings. The element is expected to have no child elements: comments and whitespace are
 * skipped, and all other content is reported through SerializerHelper. There is no writing path,
 * because WriteXml throws.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	using System;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class File : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string XmlLink { get; set; }

		public string Href { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "file");

			Debug.Assert(reader != null, "reader");
			// Saved first, because after MoveToAttribute the reader no longer reports on the
			// element itself.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Switches on the qualified name, so xml:link matches only with the exact prefix
				// xml, while href must be unprefixed.
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
					{
						break;
					}
					case "xml:link":
					{
						// Stored as text exactly as it appears in the document. No link resolution
						// or validation happens here.
						this.XmlLink = reader.ReadContentAsString();
						break;
					}
					case "href":
					{
						this.Href = reader.ReadContentAsString();
						break;
					}
					default:
					{
						// Namespace declarations with the xmlns prefix are accepted without
						// comment. Other unknown attributes are reported.
						if ((reader.Prefix == "xmlns") == false)
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
						break;
					}
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
				// Loops until the first end tag, which is this element's own because it has no
				// known children.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}

					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							string s = reader.LocalName;
							SerializerHelper.UnexpectedElement(reader);
							break;
						}
						case XmlNodeType.Comment:
						{
							break;
						}
						case XmlNodeType.Whitespace:
						{
							break;
						}
						default:
							// Text content is not expected and is treated like any other
							// unexpected node kind.
							SerializerHelper.UnexpectedNodeType(reader); break;
					}
				}
			}
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
