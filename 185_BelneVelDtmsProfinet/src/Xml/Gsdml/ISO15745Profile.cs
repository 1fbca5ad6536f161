/*
 * Reads the root ISO15745Profile element of a GSDML file, either from a path through LoadFromFile
 * or from an XmlReader already positioned on the element. ReadXml accepts only namespace and
 * schema-location attributes, builds ProfileHeader and ProfileBody from their child elements,
 * skips any Signature element, and requires both parts to be present. After a body has been read,
 * the conditional checker is run over the device access point list of its application process.
 */
using System;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	/// <summary>
	/// <para>Profile element</para>
	/// <para>Xsd-Type: ISO15745Profile</para>
	/// </summary>
	[PublicAPI]
	public class ISO15745Profile : IISO15745Profile, IXmlReadable
	{
		/// <summary>
		/// Set once in the constructor and never replaced afterwards. The parameterless constructor
		/// supplies a new GsdmlConditionalChecker.
		/// </summary>
		private readonly IGsdmlConditionalChecker conditionalChecker;

		public static ISO15745Profile LoadFromFile(string file)
		{
			return SerializerHelper.LoadFromFile<ISO15745Profile>(file);
		}

		/// <summary>
		/// Creates an instance of the class
		/// </summary>
		public ISO15745Profile() : this(new GsdmlConditionalChecker())
		{	
		}

		public ISO15745Profile(IGsdmlConditionalChecker gsdmlConditionalChecker)
		{
			// A null checker is rejected here, so every instance built through either constructor
			// holds one.
			if (gsdmlConditionalChecker == null) throw new ArgumentNullException("gsdmlConditionalChecker");
			conditionalChecker = gsdmlConditionalChecker;
		}

		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ISO15745Profile", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				var name = reader.Name;
				// The allowed attributes are the default xmlns declaration, xsi:schemaLocation and
				// any xmlns-prefixed declaration. Every other attribute is reported.
				if (!(name == "xmlns") && !(name == "xsi:schemaLocation") && reader.Prefix != "xmlns")
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}
			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							var name = reader.LocalName;
							switch (name)
							{
								case "ProfileHeader":
									ProfileHeader = new ProfileHeader();
									((ProfileHeader) ProfileHeader).ReadXml(reader);
									continue;
								case "ProfileBody":
									ProfileBody = new ProfileBody();
									((ProfileBody) ProfileBody).ReadXml(reader);
									continue;
								case "Signature":
									// Signature content is discarded without being examined,
									// because Skip moves the reader past the whole subtree.
									reader.Skip();
									continue;
								default:
									SerializerHelper.UnexpectedElement(reader);
									continue;
							}
						case XmlNodeType.Comment:
							continue;
						case XmlNodeType.Whitespace:
							continue;
						case XmlNodeType.EndElement:
							break;
						default:
							SerializerHelper.UnexpectedNodeType(reader);
							continue;
					}
					break;
				}
			}
			// Both checks run only after the content loop has reached the closing tag. A
			// ProfileHeader or ProfileBody missing from the file is therefore reported at that
			// point, not when it was expected.
			SerializerHelper.ExpectIf(reader, ProfileHeader == null, XmlNodeType.Element, "ProfileHeader", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			SerializerHelper.ExpectIf(reader, ProfileBody == null, XmlNodeType.Element, "ProfileBody", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			if(conditionalChecker == null)
				return;
			if (ProfileBody == null) return;

			conditionalChecker.ExpectStartupModeAdvanced(ProfileBody.ApplicationProcess.DeviceAccessPointList);
		}

		[PublicAPI]
		public IProfileBody ProfileBody { get; set; }

		[PublicAPI]
		public IProfileHeader ProfileHeader { get; set; }
	}
}
