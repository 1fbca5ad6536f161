/*
 * Reads a "terminal" element into a Terminal. Its uniqueID, enabled and direction attributes are
 * parsed first, then label, help and specificProperty children, any number of each and in any
 * order. Each child is read by a fresh object that consumes its own element. The children are
 * buffered in lists and exposed as arrays when the element ends. TerminalList builds one Terminal
 * per terminal child, and WriteXml throws.
 */
namespace BelneVel.Dtms.Common.Xml.Fdcml
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;

	[System.CLSCompliant(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Terminal : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// From the uniqueID attribute. It is null when that attribute is absent.
		/// </summary>
		public string UniqueId { get; set; }

		public YesNo Enabled { get; set; }

		/// <summary>
		/// Parsed by EnumHelper.ParseTerminalDirection. It keeps the TerminalDirection type's
		/// default value when no direction attribute is given.
		/// </summary>
		public TerminalDirection Direction { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		/// <summary>
		/// One entry per specificProperty child, in document order. It is empty, not null, when
		/// there are none.
		/// </summary>
		public SpecificProperty[] SpecificProperties { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			List<Label> labels = new List<Label>();
			List<Help> helps = new List<Help>();
			// Buffers for the three repeatable child kinds. The array properties are set from them
			// only after the loop.
			List<SpecificProperty> specificProperties = new List<SpecificProperty>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "terminal");

			Debug.Assert(reader != null, "reader");
			// Stored before the attribute loop, because once on an attribute the reader reports
			// IsEmptyElement as false.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			for (int i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);

				// Full-name comparison, so attribute names must be unprefixed and match case
				// exactly.
				switch (string.Intern(reader.Name))
				{
					case "xmlns":
					{
						break;
					}
					case "enabled":
					{
						this.Enabled = EnumHelper.ParseYesNo(reader.ReadContentAsString());
						break;
					}
					case "direction":
					{
						this.Direction = EnumHelper.ParseTerminalDirection(reader.ReadContentAsString());
						break;
					}
					case "uniqueID":
					{
						this.UniqueId = reader.ReadContentAsString();
						break;
					}
					default:
					{
						// Namespace declarations with the xmlns prefix are let through. Other
						// unknown attributes are reported.
						if ((reader.Prefix == "xmlns") == false)
						{
							SerializerHelper.UnexpectedAttribute(reader);
						}
						break;
					}
				}
			}

			// READ ELEMENTS ***********************************
			if ((empty == false))
			{
				while (reader.Read())
				{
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
								case "label":
								{
									Label label = new Label();
									label.ReadXml(reader);
									labels.Add(label);
									break;
								}
								case "help":
								{
									Help help = new Help();
									help.ReadXml(reader);
									helps.Add(help);
									break;
								}
								case "specificProperty":
								{
									// The child reads its own element and leaves the reader on its
									// end tag, which this loop's next Read steps past.
									SpecificProperty specificProperty = new SpecificProperty();
									specificProperty.ReadXml(reader);
									specificProperties.Add(specificProperty);
									break;
								}
								default:
									SerializerHelper.UnexpectedElement(reader); break;
							}
							break;
						}
						case XmlNodeType.Comment:
						{
							break;
						}
						case XmlNodeType.Whitespace:
						{
							break;
						}
						default:
							SerializerHelper.UnexpectedNodeType(reader); break;
					}
				}
			}
			// Set on every normal return, so an empty terminal element yields three zero-length
			// arrays.
			this.Labels = labels.ToArray();
			this.Helps = helps.ToArray();
			this.SpecificProperties = specificProperties.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
