using System;
using System.CodeDom.Compiler;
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
	internal class ChannelSpecificName : IXmlReadable, IXmlWritable
	{
		[XmlAttribute(AttributeName = "ChnFac")]
		public byte ChnFac { get; set; }

		[XmlIgnore]
		public bool ChnFacSpecified { get; set; }

		[XmlText]
		public string Value { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			ChnFacSpecified = false;

			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "ChnFac")
				{
					ChnFac = SerializerHelper.ReadContentAsByte(reader);
					ChnFacSpecified = true;
				}
				else if (reader.Prefix != "xmlns")
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}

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
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						}
						case XmlNodeType.Text:
							Value = reader.Value;
							break;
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

			if (Value == null)
			{
				SerializerHelper.ExpectText();
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Name");
			if (ChnFacSpecified)
			{
				SerializerHelper.WriteAttribute(writer, "ChnFac", ChnFac);
			}

			writer.WriteString(Value);
			writer.WriteEndElement();
		}
	}
}
