/*
 * Holds one enumeration entry: an integer Enum value and one or more localized Text children.
 * ReadXml collects the Text entries in a list, reads Enum as an int, and requires at least one
 * Text and an Enum. WriteXml writes each Text and then the Enum under an EnumInfo element.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class EnumInfo : global::BelneVel.Dtms.Common.IXmlReadable, global::BelneVel.Dtms.Common.IXmlWritable
	{
		public Localized[] Text { get; set; }

		public int Enum { get; set; }
		#region Constructors
		public EnumInfo()
		{
		}
		#endregion
		#region IXmlReadable
		public void ReadXml(global::System.Xml.XmlReader reader)
		{
			bool Reader_IsEmptyElement = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
					continue;
				global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			{
				global::System.Collections.Generic.List<Localized> Text__e = new global::System.Collections.Generic.List<Localized>();
				bool hasEnum = false;
				if (!Reader_IsEmptyElement)
				{
					while (reader.Read())
					{
						if (reader.NodeType == global::System.Xml.XmlNodeType.EndElement)
							break;
						switch (reader.NodeType)
						{
							case global::System.Xml.XmlNodeType.Element:
								switch (reader.LocalName)
								{
									case "Text":
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(Text__e, reader);
										break;
									case "Enum":
										// ReadStartElement moves past the Enum start tag so that
										// ReadContentAsInt can parse the text content. For
										// example, <Enum>3</Enum> gives 3.
										reader.ReadStartElement();
										Enum = reader.ReadContentAsInt();
										hasEnum = true;
										break;
									default:
										global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
										break;
								}
								break;
							case global::System.Xml.XmlNodeType.Comment:
							case global::System.Xml.XmlNodeType.Whitespace:
								break;
							default:
								global::BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
								break;
						}
					}
				}
				// Text can repeat, so its presence is judged by count: zero Text children is
				// reported even when Enum is present.
				if (Text__e.Count == 0)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("Text");
				if (!hasEnum)
					global::BelneVel.Dtms.Common.SerializerHelper.ExpectElement("Enum");
				Text = Text__e.ToArray();
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("EnumInfo");
			{
				// The foreach needs a non-null Text array, and each entry is written under the
				// element name Text.
				foreach (var Text__k in Text)
				{
					Text__k.WriteXml("Text", writer);
				}
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Enum", Enum);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
