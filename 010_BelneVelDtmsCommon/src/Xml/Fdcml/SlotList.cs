/*
 * Collects the "slot" children of a "slotList" element into the Slots array. Each slot element is
 * handed to a new Slot, whose ReadXml reads that slot's attributes and children up to its end tag
 * before control returns here. The list element itself accepts only namespace declarations as
 * attributes. PhysicalConnectionPointList creates this object for its slotList child, and WriteXml
 * throws.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SlotList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Non-null after ReadXml, holding slots in document order. It is empty when no slot
		/// children exist.
		/// </summary>
		public Slot[] Slots { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			List<Slot> slots = new List<Slot>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "slotList");

			Debug.Assert(reader != null, "reader");
			// Captured on the element node, before the attribute loop moves away from it.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Any attribute besides xmlns and xmlns-prefixed declarations is reported.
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
								case "slot":
								{
									Slot slot = new Slot();
									slot.ReadXml(reader);
									slots.Add(slot);
									break;
								}
								default:
									// Only "slot" is a valid child name.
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
			// Converted after the whole list has been read. For example, three slot children give
			// Slots.Length == 3.
			this.Slots = slots.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
