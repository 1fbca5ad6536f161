/*
 * Reads a maxVal element whose content is a typed child, stored in Value; attributes other than
 * namespace declarations are reported through SerializerHelper. The child tag picks a new
 * ADataType subclass that reads itself from the same reader. Accepted tags are the boolean,
 * bitstring, octetString1 to octetString16, integer, unsigned and float types, while
 * visibleString, octetString, record, array and udt have no case.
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
		public class MaxVal : IXmlSerializable, IXmlReadable, IXmlWritable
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "maxVal");

				// Read before the attributes are visited. On an attribute node IsEmptyElement is
				// false, so <maxVal/> would otherwise be read past its end.
				bool isEmptyElement = reader.IsEmptyElement;

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// Lets xmlns and xmlns:p through; xml:lang and all other names go to
					// UnexpectedAttribute.
					if (System.String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				// For an empty element the reader is left on the start tag or on attribute 0, and
				// the caller's Read moves on.
				if (!isEmptyElement)
				{
					while (reader.Read())
					{
						// This end tag is maxVal's own only if each child ReadXml finishes on its
						// child's end tag, which the following Read steps over.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									// Prefixes are ignored and each match replaces Value. For
									// example,
									// <maxVal><integer16>5</integer16><integer32>7</integer32></maxVal>
									// ends with an Integer32.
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

										// A visibleString, octetString, record, array or udt child
										// lands here in UnexpectedElement.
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

						// Only text, CDATA and node types other than element, comment and
						// whitespace reach this call.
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
