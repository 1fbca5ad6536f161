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
	internal class SafetyParaMapping : IXmlReadable
	{
		[XmlAttribute(AttributeName = "Fixed")]
		public bool Fixed { get; set; }

		[XmlIgnore]
		public bool FixedSpecified { get; set; }

		[XmlElement("Index")]
		public ushort Index { get; set; }

		[XmlElement("Name")]
		public string Name { get; set; }

		[DebuggerNonUserCode]
		[XmlElement("Entry")]
		public Entry[] Entry { get; set; }

		[XmlAttribute(AttributeName = "SRA_Parameter")]
		public bool SRA_Parameter { get; set; }

		[XmlIgnore]
		public bool SRA_ParameterSpecified { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "Fixed":
						Fixed = reader.ReadContentAsBoolean();
						FixedSpecified = true;
						break;
					case "SRA_Parameter":
						SRA_Parameter = reader.ReadContentAsBoolean();
						SRA_ParameterSpecified = true;
						break;
					default:
					{
						if (reader.Prefix != "xmlns")
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
					}
						break;
				}
			}

			var indexFound = false;
			Name = null;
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
								case "Index":
									Index = reader.ReadElementContentAsEtherCatUShort();
									indexFound = true;
									break;
								case "Name":
									Name = reader.ReadString();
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

			if (indexFound == false)
			{
				SerializerHelper.ExpectElement("Index");
			}

			Entry = entries.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("SafetyParaMapping");
			
			if (FixedSpecified)
			{
				SerializerHelper.WriteAttribute(writer, "Fixed", Fixed);
			}
			
			if (SRA_ParameterSpecified)
			{
				SerializerHelper.WriteAttribute(writer, "SRA_Parameter", SRA_Parameter);
			}

			SerializerHelper.WriteElement(writer, "Index", Index);
			SerializerHelper.WriteElement(writer, "Name", Name);
			SerializerHelper.WriteArray(writer, Entry);
			writer.WriteEndElement();
		}
	}
}
