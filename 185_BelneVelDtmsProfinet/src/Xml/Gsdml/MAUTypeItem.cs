/*
 * Reads one MAUTypeItem element's attributes into properties whose private setters leave ReadXml
 * as the only way to fill them.
 */
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
// ReSharper disable PossibleNullReferenceException
// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable RedundantNameQualifier
// ReSharper disable UseNameofExpression
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	// ReSharper restore RedundantNameQualifier

#pragma warning disable 1591, 162, 219
	// ReSharper disable InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer

	[PublicAPI]
	public class MAUTypeItem : IXmlReadable
	{
		public void ReadXml(XmlReader reader)
		{
			var empty = reader.IsEmptyElement;
			// Unlike the sibling readers, attributes are walked first to last, and no element-name
			// check is made before reading them.
			for (var i = 0; i < reader.AttributeCount; ++i)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						continue;

					case "AdjustSupported":
						AdjustSupported = reader.ReadContentAsBoolean();
						AdjustSupportedSpecified = true;
						continue;

					case "Extension":
						Extension = SerializerHelper.ReadContentAsUShort(reader);
						ExtensionSpecified = true;
						continue;

					case "Value":
						// Value has no Specified flag and nothing after the loop checks for it, so
						// a missing Value attribute leaves it at 0.
						Value = SerializerHelper.ReadContentAsUShort(reader);
						continue;

					default:
						SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}

			if (!empty)
				while (reader.Read())
				{
					// Any node before the end tag, including whitespace or a comment, is handed to
					// UnexpectedNodeType, so the element is expected to have no content at all.
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					SerializerHelper.UnexpectedNodeType(reader);
				}
		}

		[PublicAPI]
		[SupportedVersion(GSDML.V2_32)]
		[Conditional]
		public bool AdjustSupported { get; private set; }

		[PublicAPI]
		public bool AdjustSupportedSpecified { get; private set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_32)]
		[Optional]
		public ushort Extension { get; private set; }

		[PublicAPI]
		public bool ExtensionSpecified { get; private set; }

		[PublicAPI]
		[SupportedVersion(GSDML.V2_32)]
		[Mandatory]
		public ushort Value { get; private set; }
	}

	// ReSharper restore InconsistentNaming, ConditionIsAlwaysTrueOrFalse, JoinDeclarationAndInitializer
#pragma warning restore 1591, 162, 219
}
