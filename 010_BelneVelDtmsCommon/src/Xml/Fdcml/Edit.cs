/*
 * Reads an edit element with the same href, format, unit and xml:lang attributes as Const. Its
 * value child may only be visibleString or octetString, and any other tag goes to
 * SerializerHelper.UnexpectedElement. The chosen child parses itself through its own ReadXml and
 * replaces Value.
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
		public class Edit : IXmlSerializable, IXmlReadable, IXmlWritable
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "edit");

				// Captured while still on the element, since IsEmptyElement reads false once
				// MoveToAttribute moves the reader to an attribute.
				bool isEmptyElement = reader.IsEmptyElement;

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					// Matching is by qualified name, so xml:lang needs its prefix and p:href would
					// fall to the default branch.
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
							if (reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
							break;
					}
				}

				if (!isEmptyElement)
				{
					while (reader.Read())
					{
						// Ends at this element's end tag. For that to hold, each child ReadXml
						// must stop on its child's end tag, which the next Read steps over.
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
										case "visibleString":
											Value = new Fdcml.VisibleString();
											Value.ReadXml(reader);
											continue;

										case "octetString":
											Value = new Fdcml.OctetString();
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
