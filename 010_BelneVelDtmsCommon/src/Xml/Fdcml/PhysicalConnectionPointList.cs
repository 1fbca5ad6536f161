/*
 * Reads a "physicalConnectionPointList" element, which groups up to three sub-lists: MAUs,
 * terminals and slots. Each sub-list child is delegated to a new MauList, TerminalList or SlotList
 * object, whose own ReadXml consumes that child, and the result is stored on the matching
 * property. No attributes except namespace declarations are accepted, and WriteXml throws.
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
	public class PhysicalConnectionPointList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Null unless a MAUList child was read. The same holds for TerminalList and SlotList.
		/// </summary>
		public MauList MauList { get; set; }

		public TerminalList TerminalList { get; set; }

		public SlotList SlotList { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "physicalConnectionPointList");

			Debug.Assert(reader != null, "reader");
			// Must be read before the attribute loop repositions the reader onto an attribute.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// The element defines no attributes, so only bare xmlns and xmlns-prefixed
				// declarations pass without a report.
				if (((string.Intern(reader.Name) == "xmlns") == false) && ((reader.Prefix == "xmlns") == false))
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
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
							switch (reader.LocalName)
							{
								// The name is matched case-sensitively with the capitals MAU, so
								// "mauList" would be reported as unexpected.
								case "MAUList":
								{
									this.MauList = new MauList();
									// A second MAUList child would replace the first, because the
									// property is overwritten rather than appended to.
									this.MauList.ReadXml(reader);
									break;
								}
								case "terminalList":
								{
									this.TerminalList = new TerminalList();
									this.TerminalList.ReadXml(reader);
									break;
								}
								case "slotList":
								{
									this.SlotList = new SlotList();
									this.SlotList.ReadXml(reader);
									break;
								}
								default:
									// Any child name other than the three list names is reported.
									SerializerHelper.UnexpectedElement(reader); break;
							}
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
