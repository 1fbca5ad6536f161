/*
 * Builds an Enable object from an "enable" XML element and keeps only its ref attribute. Comments
 * and whitespace inside are ignored, and any child element or other content goes to the
 * SerializerHelper reporting calls. Writing is not supported, because WriteXml throws
 * NotSupportedException.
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
	public class Enable : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		public string Ref { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "enable");

			Debug.Assert(reader != null, "reader");
			// Read before MoveToAttribute, because IsEmptyElement is false while the reader sits
			// on an attribute.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			int i;
			string s;
			// Visits the attributes from the last index down to 0.
			for (i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);
				s = string.Intern(reader.Name);

				if ((s == "xmlns"))
				{
				}
				else if ((s == "ref"))
				{
					this.Ref = reader.ReadContentAsString();
				}
				else
				{
					// Lets prefixed namespace declarations such as xmlns:p through without a
					// report.
					if (((reader.Prefix == "xmlns") == false))
					{
						SerializerHelper.UnexpectedAttribute(reader);
					}
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
				// Skipped for a self-closing element, whose reader stays on an attribute or on the
				// element itself for the caller to advance from.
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
							s = reader.LocalName;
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
							// Anything that is not an element, a comment or whitespace, such as
							// text, is passed to UnexpectedNodeType.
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
