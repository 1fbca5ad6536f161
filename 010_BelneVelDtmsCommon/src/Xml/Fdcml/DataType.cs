/*
 * Reads a datatype element that has no attributes of its own beyond namespace declarations and
 * wraps one typed child in Value. The child tag is matched by local name and handed to a new
 * ADataType subclass, whose ReadXml consumes the child from the same reader. It accepts every tag
 * that Const accepts, plus udt.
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
		public class DataType : IXmlSerializable, IXmlReadable, IXmlWritable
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "datatype");

				// Captured while the reader is still on the element. After MoveToAttribute,
				// IsEmptyElement is false, which would make <datatype/> read on into its parent's
				// content.
				bool isEmptyElement = reader.IsEmptyElement;

				// Iterates from the last attribute to the first, and MoveToAttribute(index)
				// repositions the reader on each pass. If there are attributes, the reader is left
				// on attribute 0.
				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// Accepts the default xmlns and any xmlns:p declaration without storing it.
					// Every other attribute, xml:lang included, is passed to
					// SerializerHelper.UnexpectedAttribute.
					if (System.String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				if (!isEmptyElement)
				{
					// Each Read steps to the next child node; from an attribute it moves past the
					// owning start tag to the first child.
					while (reader.Read())
					{
						// The end tag reached here is this element's own, provided each child
						// ReadXml stops on its child's last node: the end tag, or the start tag
						// when the child is empty.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									// Matching uses local names only; prefixes and namespaces are
									// ignored. With an integer8 child followed by a udt child,
									// Value is first an Integer8 and ends as a Udt.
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

										// Unrecognised child tags are handed to
										// SerializerHelper.UnexpectedElement before the loop reads
										// on.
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

						// Text, CDATA, processing instructions and other nodes that are not
						// elements, comments or whitespace end up here.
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
