/*
 * Reads a const element: the href, format, unit and xml:lang attributes are kept as raw strings,
 * and the typed child becomes Value. Each child tag is dispatched by local name to a new ADataType
 * subclass that reads itself from the shared reader; when several children appear, the last one
 * wins. Accepted tags include unsigned64 and the float types as well as visibleString, array,
 * record and octetString, but not udt.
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
		public class Const : IXmlSerializable, IXmlReadable, IXmlWritable
		{

			public System.String Href
			{
				get;
				set;
			}

			public System.String Format
			{
				get;
				set;
			}

			public System.String Unit
			{
				get;
				set;
			}
		
			public ADataType Value
			{
				get;
				set;
			}

			public System.String XmlLanguage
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "const");

				// Taken before the attributes are visited. On an attribute node IsEmptyElement is
				// false, so checking later would send <const/> into the child loop and read on
				// into its parent's content.
				bool isEmptyElement = reader.IsEmptyElement;

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// Names compare by qualified name: xml:lang matches with its prefix, while a
					// prefixed p:unit would not match unit and falls to the default branch. Values
					// are stored as read, with no check of format or unit.
					switch (System.String.Intern(reader.Name))
					{
						case "xmlns":
							continue;

						case "href":
							Href = reader.ReadContentAsString();
							continue;

						case "format":
							Format = reader.ReadContentAsString();
							continue;

						case "unit":
							Unit = reader.ReadContentAsString();
							continue;

						case "xml:lang":
							XmlLanguage = reader.ReadContentAsString();
							continue;

						default:
							// Prefixed xmlns:p declarations are let through; anything else is
							// reported through SerializerHelper.UnexpectedAttribute.
							if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
							break;
					}
				}

				// A self-closing element leaves the reader on its start tag or on attribute 0, and
				// the caller's next Read moves past it.
				if (!isEmptyElement)
				{
					// The first Read from the start tag or from an attribute lands on the first
					// child node.
					while (reader.Read())
					{
						// Stops at this element's end tag. This relies on each child ReadXml
						// finishing on its own end tag, or on its start tag when empty, which the
						// next Read steps past.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									// Example: <const unit="mm"><float32>2.5</float32></const>
									// sets Unit to mm and Value to a Float32 filled by
									// Float32.ReadXml.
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

										case "visibleString":
											Value = new Fdcml.VisibleString();
											Value.ReadXml(reader);
											continue;

										case "array":
											Value = new Fdcml.Array();
											Value.ReadXml(reader);
											continue;

										case "record":
											Value = new Fdcml.Record();
											Value.ReadXml(reader);
											continue;

										case "octetString":
											Value = new Fdcml.OctetString();
											Value.ReadXml(reader);
											continue;

										// Unknown tags go to SerializerHelper.UnexpectedElement,
										// and reading then continues from wherever that call
										// leaves the reader.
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

						// Only text, CDATA, processing instructions and node types other than
						// element, comment and whitespace reach this call.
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
