/*
 * Reads the InterfaceSubmoduleItem element that describes a device's Ethernet interface submodule,
 * adding its own attributes and child elements on top of those handled by AnySubmoduleItemBase.
 * ReadXml first clears several flags and nested objects. It then maps each known attribute to a
 * property and its Specified flag, and falls back to the base class's ReadAttribute and
 * ReadElement for names it does not handle. The ApplicationRelations, RT_Class3Properties,
 * SynchronisationMode and MediaRedundancy children are each built and read by their own ReadXml.
 * GetIoData returns a fixed IoData with IoCsLength and IoPsLength of 1 and no process data.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	/// <summary>
	/// <para>This modul represents the Ethernet interface. If present the tag must be present only once</para>
	/// <para>Xsd-Type: InterfaceSubmoduleItem</para>
	/// </summary>
	public class InterfaceSubmoduleItem : AnySubmoduleItemBase, IInterfaceSubmoduleItem
	{
		/// <summary>
		/// Backing field for SubslotNumber. Writes should go through the property so that
		/// FixedInSubslots stays in step with the number.
		/// </summary>
		private UInt16 subslotNumber;

		public IApplicationRelations ApplicationRelations { get; set; }

		public bool DcpBoundarySupported { get; set; }

		public bool DcpBoundarySupportedSpecified { get; set; }

		public bool DcpHelloSupported { get; set; }

		public bool DcpHelloSupportedSpecified { get; set; }

		public bool DelayMeasurementSupported { get; set; }

		public bool DelayMeasurementSupportedSpecified { get; set; }

		/// <summary>
		/// Kept as the raw interned attribute text. It is not parsed into a token list the way
		/// SupportedRT_Classes is.
		/// </summary>
		public string IsochroneModeInRTClasses { get; set; }

		public bool IsochroneModeInRTClassesSpecified { get; set; }

		[PublicAPI]
		public bool IsochroneModeSupported { get; set; }

		public bool IsochroneModeSupportedSpecified { get; set; }

		public IMediaRedundancy MediaRedundancy { get; set; }

		public bool MulticastBoundarySupported { get; set; }

		public bool MulticastBoundarySupportedSpecified { get; set; }

		public bool NetworkComponentDiagnosisSupported { get; set; }

		public bool NetworkComponentDiagnosisSupportedSpecified { get; set; }

		public bool ParameterizationDisallowed { get; set; }

		public bool ParameterizationDisallowedSpecified { get; set; }

		public bool PtpBoundarySupported { get; set; }

		public bool PtpBoundarySupportedSpecified { get; set; }

		public RT_Class3Properties RtClass3Properties { get; set; }

		/// <summary>
		/// This property and the next three value properties have private setters, so only ReadXml
		/// in this class assigns them. Each has a Specified flag that is set in the same step.
		/// </summary>
		[PublicAPI]
		[Conditional]
		[SupportedVersion(GSDML.V2_32)]
		public bool PDEV_CombinedObjectSupported { get; private set; }

		[PublicAPI]
		public bool PDEV_CombinedObjectSupportedSpecified { get; private set; }

		[PublicAPI]
		[Conditional]
		[SupportedVersion(GSDML.V2_31)]
		public UInt16 MinNRT_Gap { get; private set; }

		[PublicAPI]
		public bool MinNRT_GapSpecified { get; private set; }

		[PublicAPI]
		[Conditional]
		[SupportedVersion(GSDML.V2_31)]
		public UInt16 MaxFrameStartTime { get; private set; }

		[PublicAPI]
		public bool MaxFrameStartTimeSpecified { get; private set; }

		[PublicAPI]
		[Optional]
		[SupportedVersion(GSDML.V2_32)]
		public bool UsesStaticARP_CacheEntries { get; private set; }

		[PublicAPI]
		public bool UsesStaticARP_CacheEntriesSpecified { get; private set; }

	
		/// <summary>
		/// Setting the number also replaces FixedInSubslots with a Range built from that single
		/// value, so the two never disagree after an assignment.
		/// </summary>
		public UInt16 SubslotNumber
		{
			get => subslotNumber;
			set
			{
				subslotNumber = value;
				FixedInSubslots = new Range<ushort>(subslotNumber);
			}
		}

		public bool SubslotNumberSpecified { get; set; }

		public string SupportedMibs { get; set; }

		/// <summary>
		/// The internal setter means only code in this assembly, such as ReadXml, assigns the
		/// parsed token list.
		/// </summary>
		public TokenList<SupportedProtocol> SupportedProtocols { get; internal set; }

		public SupportedRealtimeClass SupportedRealtimeClass { get; set; }

		public bool SupportedRealtimeClassSpecified { get; set; }

		[PublicAPI]
		[Conditional]
		[SupportedVersion(GSDML.V2_1)]
		public TokenList1<SupportedRealtimeClasses> SupportedRT_Classes { get; internal set; }

		[PublicAPI]
		public SynchronisationMode SynchronisationMode { get; internal set; }

		public override void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "InterfaceSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// Clears part of the state left by any earlier read. SubmoduleIdentNumberSpecified
			// starts out false so that the check after the attribute loop can detect a missing
			// SubmoduleIdentNumber attribute.
			SubmoduleIdentNumberSpecified = false;
			IsochroneModeSupportedSpecified = false;
			NetworkComponentDiagnosisSupportedSpecified = false;
			DcpBoundarySupportedSpecified = false;
			PtpBoundarySupportedSpecified = false;
			ApplicationRelations = null;
			RtClass3Properties = null;
			SynchronisationMode = null;
			MediaRedundancy = null;
			PtpBoundarySupportedSpecified = false;
			DcpBoundarySupportedSpecified = false;
			// Default subslot, used when the element has no SubslotNumber attribute. Because the
			// value is assigned through the property, FixedInSubslots is also set to a range of
			// this one value.
			SubslotNumber = 0x8000;
			var isEmptyElement = reader.IsEmptyElement;
			// Attributes are walked from last to first. Two pairs of spellings write the same
			// property: PtpBoundarySupported with PTP_BoundarySupported, and DcpBoundarySupported
			// with DCP_BoundarySupported. If both spellings of a pair appear, the one written
			// first in the element is read last and wins.
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "SupportedRT_Class":
						// string.Intern makes equal attribute texts share one string instance
						// across the many items of a document.
						SupportedRealtimeClass = string.Intern(reader.ReadContentAsString()).ParseEnum(SupportedRealtimeClass.Unknown);
						SupportedRealtimeClassSpecified = true;
						continue;
					case "SupportedRT_Classes":
						// Unlike SupportedRealtimeClass, this list-valued attribute has no
						// Specified flag. On a freshly created instance, a null
						// SupportedRT_Classes shows that the attribute was absent.
						SupportedRT_Classes = TokenList1<SupportedRealtimeClasses>.Parse(x => x.ParseEnum(SupportedRealtimeClasses.Unknown), EnumHelper.ToXmlString, string.Intern(reader.ReadContentAsString()));
						continue;
					case "SupportedProtocols":
						SupportedProtocols = TokenList<SupportedProtocol>.Parse(x => x.ParseEnum(SupportedProtocol.Unknown), string.Intern(reader.ReadContentAsString()));
						continue;
					case "SupportedMibs":
						SupportedMibs = string.Intern(reader.ReadContentAsString());
						continue;
					case "NetworkComponentDiagnosisSupported":
						NetworkComponentDiagnosisSupported = reader.ReadContentAsBoolean();
						NetworkComponentDiagnosisSupportedSpecified = true;
						continue;
					case "SubslotNumber":
						SubslotNumber = reader.ReadContentAsUShort();
						SubslotNumberSpecified = true;
						continue;
					case "IsochroneModeSupported":
						IsochroneModeSupported = reader.ReadContentAsBoolean();
						IsochroneModeSupportedSpecified = true;
						continue;
					case "DcpBoundarySupported":
						DcpBoundarySupported = reader.ReadContentAsBoolean();
						DcpBoundarySupportedSpecified = true;
						continue;
					case "PtpBoundarySupported":
						PtpBoundarySupported = reader.ReadContentAsBoolean();
						PtpBoundarySupportedSpecified = true;
						continue;
					case "DCP_HelloSupported":
						DcpHelloSupported = reader.ReadContentAsBoolean();
						DcpHelloSupportedSpecified = true;
						continue;
					case "PTP_BoundarySupported":
						PtpBoundarySupported = reader.ReadContentAsBoolean();
						PtpBoundarySupportedSpecified = true;
						continue;
					case "DCP_BoundarySupported":
						DcpBoundarySupported = reader.ReadContentAsBoolean();
						DcpBoundarySupportedSpecified = true;
						continue;
					case "MulticastBoundarySupported":
						MulticastBoundarySupported = reader.ReadContentAsBoolean();
						MulticastBoundarySupportedSpecified = true;
						continue;
					case "ParameterizationDisallowed":
						ParameterizationDisallowed = reader.ReadContentAsBoolean();
						ParameterizationDisallowedSpecified = true;
						continue;
					case "DelayMeasurementSupported":
						DelayMeasurementSupported = reader.ReadContentAsBoolean();
						DelayMeasurementSupportedSpecified = true;
						continue;
					case "IsochroneModeInRT_Classes":
						IsochroneModeInRTClasses = string.Intern(reader.ReadContentAsString());
						IsochroneModeInRTClassesSpecified = true;
						continue;
					case "PDEV_CombinedObjectSupported":
						PDEV_CombinedObjectSupported = reader.ReadContentAsBoolean();
						PDEV_CombinedObjectSupportedSpecified = true;
						continue;
					case "MinNRT_Gap":
						MinNRT_Gap = reader.ReadContentAsUShort();
						MinNRT_GapSpecified = true;
						continue;
					case "MaxFrameStartTime":
						MaxFrameStartTime = reader.ReadContentAsUShort();
						MaxFrameStartTimeSpecified = true;
						continue;
					case "UsesStaticARP_CacheEntries":
						UsesStaticARP_CacheEntries = reader.ReadContentAsBoolean();
						UsesStaticARP_CacheEntriesSpecified = true;
						continue;
				}
				// Namespace declarations with the xmlns prefix are dropped before the base class
				// is offered the attribute.
				if (reader.Prefix == "xmlns")
				{
					continue;
				}
				// No case in the switch above handles SubmoduleIdentNumber, so it can only be
				// consumed through this ReadAttribute call to AnySubmoduleItemBase. Only names
				// that ReadAttribute also rejects are reported as unexpected.
				if (!ReadAttribute(reader, reader.Name))
				{
					SerializerHelper.UnexpectedAttribute(reader);
				}
			}
			// Reported when no attribute set SubmoduleIdentNumberSpecified. This check runs before
			// any child content is read.
			SerializerHelper.ExpectIf(reader, !SubmoduleIdentNumberSpecified, XmlNodeType.Attribute, "SubmoduleIdentNumber");
			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							// Each known child replaces any earlier object of the same type, so
							// only the last occurrence of a repeated child element is kept. Other
							// element names are passed to the base class's ReadElement.
							switch (reader.LocalName)
							{
								case "ApplicationRelations":
									ApplicationRelations = new ApplicationRelations();
									((ApplicationRelations) ApplicationRelations).ReadXml(reader);
									continue;
								case "RT_Class3Properties":
									RtClass3Properties = new RT_Class3Properties();
									RtClass3Properties.ReadXml(reader);
									continue;
								case "SynchronisationMode":
									SynchronisationMode = new SynchronisationMode();
									SynchronisationMode.ReadXml(reader);
									continue;
								case "MediaRedundancy":
									MediaRedundancy = new MediaRedundancy();
									MediaRedundancy.ReadXml(reader);
									continue;
							}
							if (ReadElement(reader, reader.LocalName))
							{
								continue;
							}
							SerializerHelper.UnexpectedElement(reader);
							continue;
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
		}

		/// <summary>
		/// Returns a new IoData on every call, with IoCsLength and IoPsLength of 1, no Input or
		/// Output, and both Specified flags left false.
		/// </summary>
		public override IIoData GetIoData()
		{
			return new IoData
			{
				IoCsLength = 1,
				IoPsLength = 1
			};
		}

	}
}
