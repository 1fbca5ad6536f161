/*
 * Reads a stepVal element whose typed child is limited to the integer8 to 64, unsigned8 to 64,
 * float32 and float64 tags; any other tag, boolean and bitstring included, goes to
 * SerializerHelper.UnexpectedElement. The chosen ADataType subclass reads itself and replaces
 * Value, and namespace declarations are the only attributes let through without a report.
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
		public class StepVal : IXmlSerializable, IXmlReadable, IXmlWritable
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
				SerializerHelper.Expect(reader, XmlNodeType.Element, "stepVal");

				// Captured on the element itself; after MoveToAttribute, IsEmptyElement would be
				// false even for <stepVal/>.
				bool isEmptyElement = reader.IsEmptyElement;

				for (int attrIdx = reader.AttributeCount - 1; attrIdx >= 0; attrIdx--)
				{
					reader.MoveToAttribute(attrIdx);

					if (System.String.Intern(reader.Name) != "xmlns" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
				}

				if (!isEmptyElement)
				{
					while (reader.Read())
					{
						// Ends on stepVal's end tag, relying on each child ReadXml to leave the
						// reader on its own end tag.
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							break;
						}

						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								{
									// Example: <stepVal><unsigned8>1</unsigned8></stepVal> sets
									// Value to an Unsigned8; a second child from the list would
									// replace it.
									switch (reader.LocalName)
									{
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
