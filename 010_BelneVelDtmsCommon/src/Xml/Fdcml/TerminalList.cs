/*
 * Collects the "terminal" children of a "terminalList" element into the Terminals array. Each
 * terminal child is parsed by a fresh Terminal, which consumes it completely before this loop
 * continues with the next sibling. Only namespace declarations are accepted as attributes.
 * PhysicalConnectionPointList creates this object for its terminalList child, and WriteXml throws.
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
	public class TerminalList : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Non-null after ReadXml. It holds one Terminal per terminal child, in document order.
		/// </summary>
		public Terminal[] Terminals { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			List<Terminal> terminals = new List<Terminal>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "terminalList");

			Debug.Assert(reader != null, "reader");
			// Captured on the element node, before attribute navigation changes what
			// IsEmptyElement reports.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// This element defines no attributes of its own, so anything but xmlns
				// declarations is reported.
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
								case "terminal":
								{
									// A new Terminal per child, so no state carries over between
									// terminals.
									Terminal terminal = new Terminal();
									terminal.ReadXml(reader);
									terminals.Add(terminal);
									break;
								}
								default:
									// Any child other than "terminal" is reported, including a
									// terminal misspelled in case.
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
			// Converted after the loop, so <terminalList/> gives a zero-length array rather than
			// null.
			this.Terminals = terminals.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
