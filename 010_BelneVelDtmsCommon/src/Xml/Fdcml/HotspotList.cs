/*
 * Collects the "hotspot" children of a "hotspotList" element into the Hotspots array. Each hotspot
 * element is read by a new Hotspot object, which consumes it up to its end tag before this loop
 * moves on. The list element carries no attributes of its own apart from namespace declarations.
 * Writing back is not possible, because WriteXml throws.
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
	public class HotspotList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Non-null after ReadXml. It holds one entry per hotspot child, in document order, and is
		/// empty for &lt;hotspotList/&gt;.
		/// </summary>
		public Hotspot[] Hotspots { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			List<Hotspot> hotspots = new List<Hotspot>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "hotspotList");

			Debug.Assert(reader != null, "reader");
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Any attribute that is neither a bare xmlns nor xmlns-prefixed goes to
				// UnexpectedAttribute, since this element defines no attributes.
				if (((string.Intern(reader.Name) == "xmlns") == false) && ((reader.Prefix == "xmlns") == false))
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
				// Reads sibling nodes until this element's end tag. Nested content is consumed by
				// each Hotspot.ReadXml.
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
								case "hotspot":
								{
									Hotspot hotspot = new Hotspot();
									hotspot.ReadXml(reader);
									hotspots.Add(hotspot);
									break;
								}
								default:
									// Only "hotspot" children are known, so every other element
									// name is reported.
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
			// Assigned after the loop, so an empty or childless list yields a zero-length array
			// rather than null.
			this.Hotspots = hotspots.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
