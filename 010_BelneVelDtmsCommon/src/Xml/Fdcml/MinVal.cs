/*
 * Reads a minVal element into Value, its one typed child; apart from namespace declarations it
 * takes no attributes. Children are matched by local name and built as new ADataType subclasses,
 * each of which reads itself from the shared reader. The case list is the same as MaxVal's:
 * boolean, bool, bitstring, octetString1 to 16, integer, unsigned and float tags, with no
 * visibleString, octetString, record, array or udt case.
 */
using System;
using System.CodeDom;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil;



namespace BelneVel.Dtms.Common.Xml.Fdcml
{
		[CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class MinVal : IXmlSerializable, IXmlReadable, IXmlWritable
		{


			public ADataType Value
			{
				get;
				set;
			}


			public System.Xml.Schema.XmlSchema GetSchema()
			{
				return null;
			}



			public void ReadXml(XmlReader reader)
			{
				SerializerHelper.Expect(reader, XmlNodeType.Element, "minVal");

				// Taken on the element itself; once MoveToAttribute has run, IsEmptyElement is
				// false even for <minVal/>.
				bool isEmptyElement = reader.IsEmptyElement;

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// The default and prefixed namespace declarations are skipped; every other
					// attribute, xml:lang included, is passed to UnexpectedAttribute.
					if (System.String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				// A self-closing minVal leaves the reader on its start tag or on attribute 0 for
				// the caller's next Read.
				if (!isEmptyElement)
				{
					while (reader.Read())
					{
						// Assumes each child ReadXml has already stopped on its own end tag, so
						// the end tag met here closes minVal.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									// Example: <minVal><float64>-1.5</float64></minVal> sets Value
									// to a Float64; a later child from the list would replace it.
									switch (reader.LocalName)
									{
										case "boolean":
											Value = new Fdcml.Boolean();
											Value.ReadXml(reader);
											continue;

										case "bool":
											Value = new Fdcml.Bool();
											Value.ReadXml(reader);
											continue;

										case "bitstring":
											Value = new Fdcml.Bitstring();
											Value.ReadXml(reader);
											continue;

										case "bitstring8":
											Value = new Fdcml.Bitstring8();
											Value.ReadXml(reader);
											continue;

										case "bitstring16":
											Value = new Fdcml.Bitstring16();
											Value.ReadXml(reader);
											continue;

										case "bitstring32":
											Value = new Fdcml.Bitstring32();
											Value.ReadXml(reader);
											continue;

										case "bitstring64":
											Value = new Fdcml.Bitstring64();
											Value.ReadXml(reader);
											continue;

										case "octetString1":
											Value = new Fdcml.OctetString1();
											Value.ReadXml(reader);
											continue;

										case "octetString2":
											Value = new Fdcml.OctetString2();
											Value.ReadXml(reader);
											continue;

										case "octetString4":
											Value = new Fdcml.OctetString4();
											Value.ReadXml(reader);
											continue;

										case "octetString8":
											Value = new Fdcml.OctetString8();
											Value.ReadXml(reader);
											continue;

										case "octetString16":
											Value = new Fdcml.OctetString16();
											Value.ReadXml(reader);
											continue;

										case "integer8":
											Value = new Fdcml.Integer8();
											Value.ReadXml(reader);
											continue;

										case "integer16":
											Value = new Fdcml.Integer16();
											Value.ReadXml(reader);
											continue;

										case "integer32":
											Value = new Fdcml.Integer32();
											Value.ReadXml(reader);
											continue;

										case "integer64":
											Value = new Fdcml.Integer64();
											Value.ReadXml(reader);
											continue;

										case "unsigned8":
											Value = new Fdcml.Unsigned8();
											Value.ReadXml(reader);
											continue;

										case "unsigned16":
											Value = new Fdcml.Unsigned16();
											Value.ReadXml(reader);
											continue;

										case "unsigned32":
											Value = new Fdcml.Unsigned32();
											Value.ReadXml(reader);
											continue;

										case "unsigned64":
											Value = new Fdcml.Unsigned64();
											Value.ReadXml(reader);
											continue;

										case "float32":
											Value = new Fdcml.Float32();
											Value.ReadXml(reader);
											continue;

										case "float64":
											Value = new Fdcml.Float64();
											Value.ReadXml(reader);
											continue;

										// String, record, array and udt tags fall here and go to
										// UnexpectedElement.
										default:
											{
												SerializerHelper.UnexpectedElement(reader);
												continue;
											}
									}
								}
							case XmlNodeType.Comment:
								continue;
							case XmlNodeType.Whitespace:
								continue;
						}

						// Reached only for nodes that are not elements, comments or whitespace,
						// such as text or CDATA.
						SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}


			public void WriteXml(XmlWriter writer)
			{
				throw new NotSupportedException();
			}
		}


}
