/*
 * Reads a "no" element into a No object, keeping its optional default attribute together with all
 * of its label and help children. Each label or help element is parsed by its own object and
 * appended in document order. The lists are turned into arrays at the end. Comments and whitespace
 * are skipped, and everything else is reported through SerializerHelper. Writing is unsupported.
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
	public class No : IXmlSerializable, IXmlReadable, IXmlWritable
	{
		/// <summary>
		/// Holds the parsed default attribute. It keeps the YesNo type's default value when the
		/// attribute is absent.
		/// </summary>
		public YesNo Default { get; set; }

		public Label[] Labels { get; set; }

		public Help[] Helps { get; set; }

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			// Temporary buffers. Their contents become the Labels and Helps arrays once the
			// element has been fully read.
			List<Label> labels = new List<Label>();
			List<Help> helps = new List<Help>();

			SerializerHelper.Expect(reader, XmlNodeType.Element, "no");

			Debug.Assert(reader != null, "reader");
			// Taken while the reader is still on the element node, before the attribute loop moves
			// it.
			bool empty = reader.IsEmptyElement;
			// READ ATTRIBUTES *********************************

			int i;
			string s;
			for (i = reader.AttributeCount - 1; i > -1; i--)
			{
				reader.MoveToAttribute(i);
				s = string.Intern(reader.Name);

				if ((s == "xmlns"))
				{
				}
				else if ((s == "default"))
				{
					// Attribute text is turned into a YesNo by EnumHelper.ParseYesNo. Handling of
					// unknown text is left to that helper.
					this.Default = EnumHelper.ParseYesNo(reader.ReadContentAsString());
				}
				else
				{
					if (((reader.Prefix == "xmlns") == false))
					{
						SerializerHelper.UnexpectedAttribute(reader);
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
							s = reader.LocalName;
							// Child names are compared case-sensitively by local name, ignoring
							// any prefix.
							switch (s)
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
								default:
									// Elements other than label and help, for example a data-type
									// element, are handed to UnexpectedElement.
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
			// Set on every path that returns normally, giving empty arrays when no children were
			// present.
			this.Labels = labels.ToArray();
			this.Helps = helps.ToArray();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
	}
}
