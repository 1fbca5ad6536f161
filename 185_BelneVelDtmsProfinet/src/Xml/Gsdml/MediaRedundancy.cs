/*
 * Reads a GSDML MediaRedundancy element's attributes into properties, pairing each value with a
 * Specified flag that records whether the attribute was present. ReadXml checks the element name
 * and namespace, then walks the attributes. Afterwards it accepts only whitespace, comments and
 * the end tag as content, sending anything else to SerializerHelper. No attribute is required, so
 * on a fresh object an absent one leaves its value at the type default and its flag false.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantNameQualifier
// ReSharper disable UseNameofExpression
namespace BelneVel.Dtms.Profinet.Xml.Gsdml {
	// ReSharper restore RedundantNameQualifier

#pragma warning disable 1591, 162, 219
	// ReSharper disable InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer

	public class MediaRedundancy : IMediaRedundancy, IXmlReadable {
		public void ReadXml(XmlReader reader) {
			SerializerHelper.Expect(reader, XmlNodeType.Element, "MediaRedundancy", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var empty = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; --i) {
				reader.MoveToAttribute(i);
				switch(reader.Name) {
				case "xmlns":
					continue;

				case "SupportedRole":
					// Enumerations.SupportedRole is written out because inside this class the bare
					// name SupportedRole binds to the property, whose type has no Unknown member.
					// The lambda turns a string into a SupportedRole, giving Unknown to ParseEnum
					// as the fallback, and the attribute text is interned before TokenList1Ex
					// parses it.
					SupportedRole = TokenList1Ex<SupportedRole>.Parse((string x) => EnumHelper.ParseEnum(x, Enumerations.SupportedRole.Unknown), string.Intern(reader.ReadContentAsString()));
					SupportedRoleSpecified = true;
					continue;

				case "SupportedMultipleRole":
					// Same parse as SupportedRole, stored in its own property and flag.
					SupportedMultipleRole = TokenList1Ex<SupportedRole>.Parse((string x) => EnumHelper.ParseEnum(x, Enumerations.SupportedRole.Unknown), string.Intern(reader.ReadContentAsString()));
					SupportedMultipleRoleSpecified = true;
					continue;

				case "MaxMRP_Instances":
					// Parsed through SerializerHelper as an unsigned 16-bit value.
					MaxMRP_Instances = SerializerHelper.ReadContentAsUShort(reader);
					MaxMRP_InstancesSpecified = true;
					continue;

				case "MRPD_Supported":
					MRPD_Supported = reader.ReadContentAsBoolean();
					MRPD_SupportedSpecified = true;
					continue;

				case "MRT_Supported":
					MRT_Supported = reader.ReadContentAsBoolean();
					MRT_SupportedSpecified = true;
					continue;

				case "AdditionalProtocolsSupported":
					AdditionalProtocolsSupported = reader.ReadContentAsBoolean();
					AdditionalProtocolsSupportedSpecified = true;
					continue;

				// This name is known but its value is not stored; it goes to IgnoredAttribute
				// instead of UnexpectedAttribute.
				case "RT_MediaRedundancySupported":
					SerializerHelper.IgnoredAttribute(reader);
					continue;

				default:
					if (reader.Prefix != "xmlns")
						SerializerHelper.UnexpectedAttribute(reader);
					break;
				}
			}

			// IsEmptyElement was saved before the attribute loop; a self-closing element has no
			// content to read.
			if (empty) return;
			// Any child element is reported as unexpected, and the method returns at the first
			// EndElement, which is this element's end tag.
			while (reader.Read()) {
				switch(reader.NodeType) {
				case XmlNodeType.EndElement:
					return;
				case XmlNodeType.Element:
					// ReSharper disable once UnusedVariable
					var tag = reader.LocalName;
					SerializerHelper.UnexpectedElement(reader);
					break;
				case XmlNodeType.Comment:
				case XmlNodeType.Whitespace:
					break;
				default:
					SerializerHelper.UnexpectedNodeType(reader);
					break;
				}
			}
		}

		[PublicAPI]
		[SupportedVersion(GSDML.V2_25)]
		[Optional]
		public bool  AdditionalProtocolsSupported { get; set; }

		[PublicAPI]
		public bool  AdditionalProtocolsSupportedSpecified { get; set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_31)]
		[Optional]
		public ushort  MaxMRP_Instances { get; internal set; }

		[PublicAPI]
		public bool  MaxMRP_InstancesSpecified { get; internal set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_3)]
		[Optional]
		public bool  MRPD_Supported { get; set; }

		[PublicAPI]
		public bool  MRPD_SupportedSpecified { get; internal set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_3)]
		[Optional]
		public bool  MRT_Supported { get; internal set; }

		[PublicAPI]
		public bool  MRT_SupportedSpecified { get; internal set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_31)]
		[Optional]
		public TokenList1Ex<SupportedRole>  SupportedMultipleRole { get; internal set; }

		[PublicAPI]
		public bool  SupportedMultipleRoleSpecified { get; internal set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_1)]
		[Optional]
		public TokenList1Ex<SupportedRole>  SupportedRole { get; internal set; }

		[PublicAPI]
		public bool  SupportedRoleSpecified { get; internal set; }
	}

	// ReSharper restore InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer
#pragma warning restore 1591, 162, 219
}
