using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	[GeneratedCode("xsd", "2.0.50727.42")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "")]
	internal class DetailedPdo : IXmlReadable, IXmlWritable
	{
		[XmlAttribute(AttributeName = "RefName")]
		public string ReferencedName { get; set; }

		[XmlElement("Name")]
		public ChannelSpecificName Name { get; set; }

		[XmlElement("Index")]
		public ChannelSpecificIndex Index { get; set; }

		[XmlElement("Exclude")]
		public ChannelSpecificIndex Exclude { get; set; }

		[DebuggerNonUserCode]
		[XmlElement("Entry")]
		public Entry[] Entry { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				var name = reader.Name;
				if (name != "xmlns")
				{
					if (name == "RefName")
					{
						ReferencedName = reader.ReadContentAsString();
					}
					else if (reader.Prefix != "xmlns")
					{
						SerializerHelper.UnexpectedAttribute(reader);
					}
				}
			}

			Name = null;
			Index = null;
			Exclude = null;

			var entries = new List<Entry>();

			if (isEmptyElement == false)
			{
				while (true)
				{
					if (reader.Read() == false)
					{
						break;
					}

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
								case "Name":
									Name = SerializerHelper.Read<ChannelSpecificName>(reader);
									break;
								case "Index":
									Index = SerializerHelper.Read<ChannelSpecificIndex>(reader);
									break;
								case "Exclude":
									Exclude = SerializerHelper.Read<ChannelSpecificIndex>(reader);
									break;
								case "Entry":
									entries.ReadNewEx(reader);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						}
						case XmlNodeType.Whitespace:
						case XmlNodeType.Comment:
							break;

						default:
						{
							SerializerHelper.UnexpectedNodeType(reader);
						}
							break;
					}
				}
			}

			Entry = entries.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Pdo");
			SerializerHelper.WriteAttribute(writer, "RefName", ReferencedName);

			if (Name != null)
			{
				Name.WriteXml(writer);
			}

			if (Index != null)
			{
				Index.WriteXml("Index", writer);
			}

			if (Exclude != null)
			{
				Exclude.WriteXml("Exclude", writer);
			}

			SerializerHelper.WriteArray(writer, Entry);
			writer.WriteEndElement();
		}
	}
}
