/*
 * Reads a "slotItem" element, keeping its ref attribute as text and its default attribute as a
 * YesNo. The element takes no child elements: comments and whitespace are skipped, and other
 * content goes to SerializerHelper. Slot.ReadXml creates one of these per slotItem child. WriteXml
 * throws.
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
	public class SlotItem : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Keeps the YesNo type's default value unless a default attribute is present.
		/// </summary>
		public YesNo Default { get; set; }

		/// <summary>
		/// The raw ref attribute text. Nothing here checks that it refers to anything.
		/// </summary>
		public string Ref { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "slotItem");

			Debug.Assert(reader != null, "reader");
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Exact, case-sensitive match on the qualified attribute name.
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
					{
						break;
					}
					case "ref":
					{
						this.Ref = reader.ReadContentAsString();
						break;
					}
					case "default":
					{
						// Conversion from text is delegated to EnumHelper.ParseYesNo.
						this.Default = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					}
					default:
					{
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
				// Reached only for a non-empty element, and ends on its end tag so that Slot's
				// loop can carry on.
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
							// No child element is defined for slotItem, so any element found is
							// reported.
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
