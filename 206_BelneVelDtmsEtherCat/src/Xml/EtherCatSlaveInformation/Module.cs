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
	internal class Module : IXmlReadable, IXmlWritable, IImageProvider
	{
		[XmlAttribute(AttributeName = "Crc32")]
		public uint Crc32 { get; set; }

		[XmlIgnore]
		public bool Crc32Specified { get; set; }

		[XmlElement("Type")]
		public ModuleType Type { get; set; }

		[XmlElement("Name")]
		public Localized[] Name { get; set; }

		[XmlElement("Profile")]
		public Profile Profile { get; set; }

		[XmlElement("Image16x14")]
		public string Image { get; set; }

		[XmlElement("ImageData16x14", DataType = "hexBinary")]
		public byte[] ImageData { get; set; }

		[XmlElement("ImageFile16x14")]
		public string ImageFile { get; set; }

		[XmlElement("TxPdo")]
		public PdoDescription TxPdo { get; set; }

		[XmlElement("RxPdo")]
		public PdoDescription RxPdo { get; set; }

		[XmlElement("SafetyParaMapping")]
		public SafetyParaMapping SafetyParaMapping { get; set; }

		[XmlElement("Mailbox")]
		public MailboxDescription Mailbox { get; set; }

		public void ReadXml(XmlReader reader)
		{
			var isEmptyElement = reader.IsEmptyElement;
			Crc32Specified = false;

			for (var i = reader.AttributeCount - 1; i >= 0; --i)
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "Crc32")
				{
					Crc32 = reader.ReadContentAsEtherCatUInt();
					Crc32Specified = true;
				}
				else if (reader.Prefix != "xmlns")
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}

			Type = null;
			Profile = null;
			Image = null;
			ImageData = null;
			ImageFile = null;
			TxPdo = null;
			RxPdo = null;
			SafetyParaMapping = null;
			Mailbox = null;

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
								case "Type":
									Type = SerializerHelper.Read<ModuleType>(reader);
									break;
								case "Name":
									names.ReadNewEx(reader);
									break;
								case "Profile":
									Profile = SerializerHelper.Read<Profile>(reader);
									break;
								case "Image16x14":
									Image = reader.ReadString();
									break;
								case "ImageData16x14":
									ImageData = SerializerHelper.ReadElementContentAsBinHex(reader);
									break;
								case "ImageFile16x14":
									ImageFile = reader.ReadString();
									break;
								case "TxPdo":
									TxPdo = SerializerHelper.Read<PdoDescription>(reader);
									break;
								case "RxPdo":
									RxPdo = SerializerHelper.Read<PdoDescription>(reader);
									break;
								case "SafetyParaMapping":
									SafetyParaMapping = SerializerHelper.Read<SafetyParaMapping>(reader);
									break;
								case "Mailbox":
									Mailbox = SerializerHelper.Read<MailboxDescription>(reader);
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

			Name = names.ToArray();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Module");
			if (Crc32Specified)
			{
				SerializerHelper.WriteAttribute(writer, "Crc32", Crc32);
			}

			if (Type != null)
			{
				Type.WriteXml(writer);
			}

			foreach (var x in Name)
			{
				x.WriteXml("Name", writer);
			}

			if (Profile != null)
			{
				Profile.WriteXml(writer);
			}

			SerializerHelper.WriteElement(writer, "Image16x14", Image);
			SerializerHelper.WriteElementBinHex(writer, "ImageData16x14", ImageData);
			SerializerHelper.WriteElement(writer, "ImageFile16x14", ImageFile);
			if (TxPdo != null)
			{
				TxPdo.WriteXml("TxPdo", writer);
			}

			if (RxPdo != null)
			{
				RxPdo.WriteXml("RxPdo", writer);
			}

			if (Mailbox != null)
			{
				Mailbox.WriteXml(writer);
			}

			if (SafetyParaMapping != null)
			{
				SafetyParaMapping.WriteXml(writer);
			}

			writer.WriteEndElement();
		}
	}
}
