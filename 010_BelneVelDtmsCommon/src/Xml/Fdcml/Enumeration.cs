/*
 * Reads one "enumeration" element into an Enumeration: an optional default attribute, at most one
 * data-typed value, any number of labels and helps, and an optional relations block. Each
 * recognised child element is handed to a fresh object of the matching type, whose own ReadXml
 * consumes it and returns on its end tag. This loop then continues with the next sibling. Labels
 * and helps are gathered in local lists and published as arrays only after the whole element has
 * been read.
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
	public class Enumeration : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Set by whichever data-type child element appears. If several appear, the last one read
		/// wins. It stays null when none appears.
		/// </summary>
		public ADataType Value { get; set; }

		public YesNo Default { get; set; }

		/// <summary>
		/// After ReadXml returns this is a non-null array, which is empty when no label elements
		/// were present.
		/// </summary>
		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		/// <summary>
		/// Null unless a relations child element was read. A repeated relations element replaces
		/// the earlier one.
		/// </summary>
		public Relations Relations { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			// Collected locally and copied into the array properties after the loop, so a partial
			// read never leaves half-filled arrays on the object.
			List<Label> labels = new List<Label>();
			List<Help> helps = new List<Help>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "enumeration");

			Debug.Assert(reader != null, "reader");
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			int i;
			string s;
			for (i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);
				s = string.Intern(reader.Name);

				if ((s == "xmlns"))
				{
				}
				else if ((s == "default"))
				{
					// The attribute text is converted by EnumHelper.ParseYesNo. Without the
					// attribute, Default keeps the YesNo type's default value.
					this.Default = EnumHelper.ParseYesNo(reader.ReadContentAsString());
				}
				else
				{
					if (((reader.Prefix == "xmlns") == false))
					{
						SerializerHelper.UnexpectedAttribute(reader);
					}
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
							s = reader.LocalName;
							// Matched on LocalName, so a prefixed child such as p:label selects
							// the same case as label. The match is case-sensitive.
							switch (s)
							{
								case "boolean":
								{
									// Each of the 23 data-type cases follows the same pattern:
									// create the concrete ADataType, store it in Value, and let it
									// read its own element.
									this.Value = new Boolean();
									this.Value.ReadXml(reader);
									break;
								}
								case "bool":
								{
									this.Value = new Bool();
									this.Value.ReadXml(reader);
									break;
								}
								case "bitstring":
								{
									this.Value = new Bitstring();
									this.Value.ReadXml(reader);
									break;
								}
								case "bitstring8":
								{
									this.Value = new Bitstring8();
									this.Value.ReadXml(reader);
									break;
								}
								case "bitstring16":
								{
									this.Value = new Bitstring16();
									this.Value.ReadXml(reader);
									break;
								}
								case "bitstring32":
								{
									this.Value = new Bitstring32();
									this.Value.ReadXml(reader);
									break;
								}
								case "bitstring64":
								{
									this.Value = new Bitstring64();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString1":
								{
									this.Value = new OctetString1();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString2":
								{
									this.Value = new OctetString2();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString4":
								{
									this.Value = new OctetString4();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString8":
								{
									this.Value = new OctetString8();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString16":
								{
									this.Value = new OctetString16();
									this.Value.ReadXml(reader);
									break;
								}
								case "integer8":
								{
									this.Value = new Integer8();
									this.Value.ReadXml(reader);
									break;
								}
								case "integer16":
								{
									this.Value = new Integer16();
									this.Value.ReadXml(reader);
									break;
								}
								case "integer32":
								{
									this.Value = new Integer32();
									this.Value.ReadXml(reader);
									break;
								}
								case "integer64":
								{
									this.Value = new Integer64();
									this.Value.ReadXml(reader);
									break;
								}
								case "unsigned8":
								{
									this.Value = new Unsigned8();
									this.Value.ReadXml(reader);
									break;
								}
								case "unsigned16":
								{
									this.Value = new Unsigned16();
									this.Value.ReadXml(reader);
									break;
								}
								case "unsigned32":
								{
									this.Value = new Unsigned32();
									this.Value.ReadXml(reader);
									break;
								}
								case "visibleString":
								{
									this.Value = new VisibleString();
									this.Value.ReadXml(reader);
									break;
								}
								case "octetString":
								{
									this.Value = new OctetString();
									this.Value.ReadXml(reader);
									break;
								}
								case "udt":
								{
									this.Value = new Udt();
									this.Value.ReadXml(reader);
									break;
								}
								case "record":
								{
									this.Value = new Record();
									this.Value.ReadXml(reader);
									break;
								}
								case "label":
								{
									// Labels accumulate in document order. For example, three
									// label children give a Labels array of length 3 in that
									// order.
									Label label = new Label();
									label.ReadXml(reader);
									labels.Add(label);
									break;
								}
								case "help":
								{
									Help help = new Help();
									help.ReadXml(reader);
									helps.Add(help);
									break;
								}
								case "relations":
								{
									this.Relations = new Relations();
									this.Relations.ReadXml(reader);
									break;
								}
								default:
									// Names outside the 26 known ones, for example "Label" with a
									// capital letter, go to UnexpectedElement.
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
			// Runs for empty and non-empty elements alike. For example, <enumeration/> yields
			// zero-length Labels and Helps and leaves Value and Relations null.
			this.Labels = labels.ToArray();
			this.Helps = helps.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
