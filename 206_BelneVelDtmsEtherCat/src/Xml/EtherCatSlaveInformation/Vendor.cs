using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	[GeneratedCode("xsd", "2.0.50727.42")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "")]
	internal class Vendor : IImageProvider, IXmlReadable
	{
		[XmlElement("Id")]
		public uint Id { get; set; }

		[XmlElement("Name")]
		public Localized[] Name { get; set; }

		[XmlElement("Image16x14")]
		public string Image { get; set; }

		[XmlElement("ImageData16x14", DataType = "hexBinary")]
		public byte[] ImageData { get; set; }

		[XmlElement("ImageFile16x14")]
		public string ImageFile { get; set; }

		[XmlElement("URL")]
		public Localized[] Url { get; set; }

		[XmlElement("Comment")]
		public string Comment { get; set; }

		[XmlAttribute(AttributeName = "FileVersion")]
		public int FileVersion { get; set; }

		[XmlIgnore]
		public bool FileVersionSpecified { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				var name = reader.Name;
				if (name != "xmlns")
				{
					if (name == "FileVersion")
					{
						FileVersion = reader.ReadContentAsInt();
						FileVersionSpecified = true;
					}
					else if (reader.Prefix != "xmlns")
					{
						SerializerHelper.UnexpectedAttribute(reader);
					}
				}
			}

			var idFound = false;
			var urls = new List<Localized>();
			var names = new List<Localized>();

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
								case "Id":
									Id = reader.ReadElementContentAsEtherCatUInt();
									idFound = true;
									break;
								case "Name":
									names.ReadNewEx(reader);
									break;
								case "Image16x14":
									Image = reader.ReadString();
									break;
								case "ImageData16x14":
									ImageData = SerializerHelper.ParseHexBinary(reader.ReadString());
									break;
								case "ImageFile16x14":
									ImageFile = reader.ReadString();
									break;
								case "URL":
									urls.ReadNewEx(reader);
									break;
								case "Comment":
									Comment = reader.ReadString();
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

			if (idFound == false)
			{
				SerializerHelper.ExpectElement("Id");
			}

			if (names.Count == 0)
			{
				SerializerHelper.ExpectElement("Name");
			}

			Name = names.ToArray();
			Url = urls.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Vendor");
			if (FileVersionSpecified)
			{
				writer.WriteAttributeString("FileVersion", FileVersion.ToString());
			}

			SerializerHelper.WriteElement(writer, "Id", Id);
			foreach (var name in Name)
			{
				name.WriteXml("Name", writer);
			}

			foreach (var url in Url)
			{
				url.WriteXml("URL", writer);
			}

			SerializerHelper.WriteElement(writer, "Image16x14", Image);
			SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", ImageData);
			SerializerHelper.WriteElement(writer, "ImageFile16x14", ImageFile);
			SerializerHelper.WriteElement(writer, "Comment", Comment);
			writer.WriteEndElement();
		}
	}
}
