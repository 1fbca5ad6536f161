/*
 * Gathers general device information: the mailbox, state machine, electrical, execution unit and
 * vendor-specific sections as nested objects, a list of Port entries, and several optional flags
 * and values. ReadXml clears the nested sections, then handles each child element by name. It
 * passes nested sections to SerializerHelper.Read and collects the Port entries, and no child is
 * required. WriteXml writes only the sections that are present or marked as specified, in a fixed
 * order that differs from the order of the cases in ReadXml.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	internal class Info : global::BelneVel.Dtms.Common.IXmlReadable
	{
		public MailboxInfo Mailbox { get; set; }

		public Statemachine StateMachine { get; set; }

		public Electrical Electrical { get; set; }

		public ushort IdentificationAdo { get; set; }

		/// <summary>
		/// True only after an IdentificationAdo child was read, and it decides whether
		/// IdentificationAdo is written.
		/// </summary>
		public bool IdentificationAdoSpecified { get; set; }

		public Port[] Port { get; set; }

		public ExecutionUnit ExecutionUnit { get; set; }

		public VendorSpecific VendorSpecific { get; set; }

		/// <summary>
		/// WriteXml leaves this element out whenever the value is
		/// StationAliasSupportLevel.NotSupported.
		/// </summary>
		public StationAliasSupportLevel StationAliasSupported { get; set; }

		public bool IdentificationReg134 { get; set; }

		public bool IdentificationReg134Specified { get; set; }
		#region Constructors
		public Info()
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
				// The nested sections are reset to null so that a section missing from the
				// document is also missing on the write side, which writes each one only when it
				// is non-null.
				this.Mailbox = null;
				this.StateMachine = null;
				this.Electrical = null;
				this.ExecutionUnit = null;
				this.VendorSpecific = null;
				// This list is created outside the emptiness check, so after reading an empty
				// <Info/> Port is a zero-length array rather than null.
				global::System.Collections.Generic.List<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Port> Port__ = new global::System.Collections.Generic.List<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Port>();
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
									case "Mailbox":
										this.Mailbox = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.MailboxInfo>(reader);
										break;
									case "StateMachine":
										this.StateMachine = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Statemachine>(reader);
										break;
									case "Electrical":
										this.Electrical = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Electrical>(reader);
										break;
									case "IdentificationAdo":
										// IdentificationAdo is parsed by
										// EtherCatSerializerHelper.ParseUShort rather than
										// XmlConvert, so the text forms it accepts are the ones
										// that helper accepts.
										IdentificationAdo = global::BelneVel.Dtms.EtherCat.EtherCatSerializerHelper.ParseUShort(reader.ReadString());
										IdentificationAdoSpecified = true;
										break;
									case "Port":
										global::BelneVel.Dtms.Common.SerializerHelper.ReadNewEx(Port__, reader);
										break;
									case "ExecutionUnit":
										this.ExecutionUnit = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.ExecutionUnit>(reader);
										break;
									case "VendorSpecific":
										this.VendorSpecific = global::BelneVel.Dtms.Common.SerializerHelper.Read<global::BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.VendorSpecific>(reader);
										break;
									case "StationAliasSupported":
										StationAliasSupported = global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ParseStationAliasSupportLevel(reader.ReadString());
										break;
									case "IdentificationReg134":
										// XmlConvert.ToBoolean accepts true, false, 1 and 0, so
										// <IdentificationReg134>1</IdentificationReg134> sets the
										// value to true and marks it as specified.
										IdentificationReg134 = global::System.Xml.XmlConvert.ToBoolean(reader.ReadString());
										IdentificationReg134Specified = true;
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
				// Port is assigned after the loop so that it holds all Port children in document
				// order.
				this.Port = Port__.ToArray();
			}
		}
		#endregion
		#region IXmlWritable
		public void WriteXml(global::System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Info");
			{
				if (this.Mailbox != null)
				{
					this.Mailbox.WriteXml(writer);
				}
				if (this.StateMachine != null)
				{
					this.StateMachine.WriteXml(writer);
				}
				if (this.Electrical != null)
				{
					this.Electrical.WriteXml(writer);
				}
				if (IdentificationAdoSpecified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "IdentificationAdo", IdentificationAdo);
				if (IdentificationReg134Specified)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "IdentificationReg134", IdentificationReg134);
				global::BelneVel.Dtms.Common.SerializerHelper.WriteArray(writer, this.Port);
				if (this.ExecutionUnit != null)
				{
					this.ExecutionUnit.WriteXml(writer);
				}
				if (StationAliasSupported != global::BelneVel.Dtms.EtherCat.StationAliasSupportLevel.NotSupported)
					global::BelneVel.Dtms.Common.SerializerHelper.WriteElement(writer, "StationAliasSupported", global::BelneVel.Dtms.EtherCat.Xml.EnumHelper.ToXmlString(this.StationAliasSupported));
				if (this.VendorSpecific != null)
				{
					this.VendorSpecific.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
