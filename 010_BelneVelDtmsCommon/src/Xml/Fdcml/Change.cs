/*
 * Reads a change element into its ref attribute and one typed value. Child elements are dispatched
 * by local name to a fresh ADataType subclass, whose own ReadXml consumes that child, and each
 * result replaces Value. The accepted tags are the boolean, bitstring, octet string and integer
 * types, unsigned 8 to 32, udt, visibleString, record and array. Float and unsigned64 tags have no
 * case here.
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
		public class Change : IXmlSerializable, IXmlReadable, IXmlWritable
		{


			public ADataType Value
			{
				get;
				set;
			}

			public System.String Ref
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "change");

				// Read before the attribute loop, because once MoveToAttribute puts the reader on
				// an attribute node, IsEmptyElement reports false and a self-closing <change/>
				// would be treated as having content.
				bool isEmptyElement = reader.IsEmptyElement;

				// MoveToAttribute(index) repositions the reader on every pass, so wherever
				// ReadContentAsString leaves it does not affect the next attribute.
				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);
					string attrName = System.String.Intern(reader.Name);

					if (attrName == "xmlns") continue;
					// Attributes match by qualified Name, so p:ref is not taken as ref. xmlns:p
					// declarations pass the Prefix check below, and xml:lang is reported as
					// unexpected.
					if (attrName == "ref")
					{
						Ref = reader.ReadContentAsString();
						continue;
					}
					else if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				if (!isEmptyElement)
				{
					while (reader.Read())
					{
						// Any end tag stops the loop and is taken as this element's own. That
						// holds only if each child ReadXml leaves the reader on the child's last
						// node (its end tag, or its start tag when empty), so the next Read steps
						// past it.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									var localName = reader.LocalName;

									// Matching ignores prefix and namespace. For
									// <change><integer8>1</integer8><unsigned16>2</unsigned16></change>,
									// Value is first an Integer8 and is then replaced by an
									// Unsigned16.
									switch (localName)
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

										case "udt":
											Value = new Fdcml.Udt();
											Value.ReadXml(reader);
											continue;

										case "visibleString":
											Value = new Fdcml.VisibleString();
											Value.ReadXml(reader);
											continue;

										case "octetString":
											Value = new Fdcml.OctetString();
											Value.ReadXml(reader);
											continue;

										case "record":
											Value = new Fdcml.Record();
											Value.ReadXml(reader);
											continue;

										case "array":
											Value = new Fdcml.Array();
											Value.ReadXml(reader);
											continue;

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

						// Reached for text, CDATA, processing instructions and any other node that
						// is not an element, comment or whitespace, since every Element branch
						// ends in continue.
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
