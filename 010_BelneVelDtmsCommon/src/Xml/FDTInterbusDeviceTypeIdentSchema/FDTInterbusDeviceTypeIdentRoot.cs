namespace BelneVel.Dtms.Common.Xml.FDTInterbusDeviceTypeIdentSchema
{
	using System.Linq;
	using System.Xml.Serialization;
	using System;
	using System.Xml.Schema;
	using System.Xml;
	using BelneVel.Dtms.Common.Xml;

	/// <summary>
	/// Root element of the FDTInterbusDeviceTypeIdentSchema document.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class FDTInterbusDeviceTypeIdentRoot : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private DeviceIdentifications _DeviceIdentificationsField;
		
		/// <summary>
		/// Gets or sets the DeviceIdentifications
		/// </summary>
		public DeviceIdentifications DeviceIdentifications
		{
			get
			{
				return _DeviceIdentificationsField;
			}
			set
			{
				_DeviceIdentificationsField = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Parse the xml string into a new FDTInterbusDeviceTypeIdentRoot object.
		/// </summary>
		/// <param name="value">Xml string to parse.</param>
		/// <returns>A new FDTInterbusDeviceTypeIdentRoot object.</returns>
		public static FDTInterbusDeviceTypeIdentRoot Parse(string value)
		{
			return BelneVel.Dtms.Common.SerializerHelper.Parse<FDTInterbusDeviceTypeIdentRoot>(value);
		}
		
		/// <summary>
		/// Load the xml file into a new FDTInterbusDeviceTypeIdentRoot object.
		/// </summary>
		/// <param name="filename">File name.</param>
		/// <returns>A new FDTInterbusDeviceTypeIdentRoot object.</returns>
		public static FDTInterbusDeviceTypeIdentRoot Load(string filename)
		{
			return BelneVel.Dtms.Common.SerializerHelper.LoadFromFile<FDTInterbusDeviceTypeIdentRoot>(filename);
		}
		
		/// <summary>
		/// Write this object as xml to a file.
		/// </summary>
		/// <param name="filename">File name.</param>
		public void Save(string filename)
		{
			BelneVel.Dtms.Common.SerializerHelper.WriteToFile(this, filename);
		}
		
		/// <summary>
		/// Returns a string that represents the FDTInterbusDeviceTypeIdentRoot object.
		/// </summary>
		/// <returns>An string that represents the current FDTInterbusDeviceTypeIdentRoot object.</returns>
		public override string ToString()
		{
			return BelneVel.Dtms.Common.SerializerHelper.ToString((IXmlSerializable)this);
		}
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						if ((localName == "DeviceIdentifications"))
						{
							DeviceIdentifications = new DeviceIdentifications();
							DeviceIdentifications.ReadXml(reader);
							continue;
						}
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectElement((DeviceIdentifications == null), "DeviceIdentifications");
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDT", @"x-schema:FDTInterbusDeviceTypeIdentSchema.xml");
			writer.WriteAttributeString("xmlns", "dt", null, @"urn:schemas-microsoft-com:datatypes");
			writer.WriteAttributeString("xmlns", "ibsident", null, @"x-schema:FDTInterbusIdentSchema.xml");
			writer.WriteAttributeString("xmlns", "fdt", null, @"x-schema:FDTDataTypesSchema.xml");
			if ((DeviceIdentifications != null))
			{
				DeviceIdentifications.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
}
