/*
 * Holds the flags of a data type member: an Access value, plus optional Category, PdoMapping,
 * SafetyMapping, SdoAccess, Backup and Setting, each paired with a Specified flag. ReadXml
 * converts enum text through the EnumHelper parse methods and booleans through XmlConvert, and
 * sets the matching flag on each read. WriteXml always writes Access but writes each other member
 * only when its flag is set. It converts enums back through EnumHelper.ToXmlString under a Flags
 * element.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class MemberFlags : global::BelneVel.Dtms.Common.IXmlReadable
	{
		/// <summary>
		/// Set to Access.ReadWrite at the start of each ReadXml, so a Flags element without an
		/// Access child reads as ReadWrite.
		/// </summary>
		public Access Access { get; set; }

		public Category Category { get; set; }

		public bool CategorySpecified { get; set; }

		public PdoMapping PdoMapping { get; set; }

		public bool PdoMappingSpecified { get; set; }

		public SafetyMapping SafetyMapping { get; set; }

		public bool SafetyMappingSpecified { get; set; }

		public SdoAccess SdoAccess { get; set; }

		public bool SdoAccessSpecified { get; set; }

		public bool Backup { get; set; }

		public bool BackupSpecified { get; set; }

		public bool Setting { get; set; }

		public bool SettingSpecified { get; set; }
		#region Constructors
		public MemberFlags()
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
				// Access gets its default here so that it has a defined value even when the
				// document leaves it out. WriteXml depends on this because it writes Access every
				// time.
				Access = Access.ReadWrite;
				CategorySpecified = false;
				BackupSpecified = false;
				SettingSpecified = false;
				// An empty <Flags/> skips the loop and keeps Access at ReadWrite, because no child
				// is required.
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
									case "Access":
										// The value read here is written back through
										// EnumHelper.ToXmlString, so the parse and write helpers
										// must agree on the XML spelling.
										Access = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseAccess(reader.ReadString());
										break;
									case "Category":
										Category = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseCategory(reader.ReadString());
										CategorySpecified = true;
										break;
									case "PdoMapping":
										PdoMapping = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParsePdoMapping(reader.ReadString());
										PdoMappingSpecified = true;
										break;
									case "Backup":
										// XmlConvert.ToBoolean accepts true, false, 1 and 0.
										// <Backup>0</Backup> sets Backup to false and
										// BackupSpecified to true, so the element is still written
										// back.
										Backup = global::System.Xml.XmlConvert.ToBoolean(reader.ReadString());
										BackupSpecified = true;
										break;
									case "Setting":
										Setting = global::System.Xml.XmlConvert.ToBoolean(reader.ReadString());
										SettingSpecified = true;
										break;
									case "SdoAccess":
										SdoAccess = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseSdoAccess(reader.ReadString());
										SdoAccessSpecified = true;
										break;
									case "SafetyMapping":
										SafetyMapping = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseSafetyMapping(reader.ReadString());
										SafetyMappingSpecified = true;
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
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Flags");
			{
				global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Access", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.Access));
				// Each optional member is guarded by its Specified flag rather than by its value,
				// so a specified member holding its default enum value is still written.
				if (CategorySpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Category", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.Category));
				if (PdoMappingSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "PdoMapping", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.PdoMapping));
				if (SdoAccessSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "SdoAccess", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.SdoAccess));
				if (SafetyMappingSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "SafetyMapping", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.SafetyMapping));
				if (BackupSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Backup", Backup);
				if (SettingSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "Setting", Setting);
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
