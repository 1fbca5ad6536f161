/*
 * Turns GSDML device-description XML into object graphs, reading one element at a time from an
 * XmlReader that is positioned on that element's start tag. Each ReadXml checks the element name
 * and namespace, parses the attributes it knows and passes the rest to SerializerHelper, then
 * reads child nodes until the first end tag, skipping whitespace and comments. Nested elements are
 * handed to their own ReadXml or to SerializerHelper.ReadArray. The port submodule classes share
 * parsing through ReadAttribute and ReadElement overrides, which fall back to
 * AnySubmoduleItemBase. The *Specified flags record whether a value-typed attribute was present at
 * all, because its default value alone cannot show that.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
	#region ModuleItem
	/// <summary>
	/// Holds one module definition: its identity attributes, the ModuleInfo child (which must be
	/// present), and the optional lists of subslots, virtual submodules, system-defined submodules
	/// and usable submodule references.
	/// </summary>
	public class ModuleItem  : IXmlReadable, IModuleItem
	{
		public string Id { get; set; }
		public uint ModuleIdentNumber { get; set; }
		public bool ModuleIdentNumberSpecified { get; set; }
		public IModuleInfo ModuleInfo { get; set; }
		public Range<ushort> PhysicalSubslots { get; set; }
		public ISubslotItem[] SubslotList { get; set; }
		public Primitives.VersionString RequiredSchemaVersion { get; set; }
		public ISystemDefinedSubModuleList SystemDefinedSubmoduleList { get; set; }
		public ISubmoduleItemRef[] UseableSubmodules { get; set; }
		public IVirtualSubmoduleItem[] VirtualSubmoduleList { get; set; }

		/// <summary>
		/// The reader must be on a ModuleItem start tag in the GSDML DeviceProfile namespace. The
		/// method reads attributes first, then children, and then applies the ModuleInfo and
		/// SubslotList defaults after the loop.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ModuleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			ModuleIdentNumberSpecified = false;
			// IsEmptyElement is read before MoveToAttribute because XmlReader reports false for it
			// while positioned on an attribute. For an empty tag such as <ModuleItem .../>, the
			// child loop below is skipped entirely.
			var isEmptyElement = reader.IsEmptyElement;
			Id = null;
			ModuleInfo = null;
			PhysicalSubslots = null;
			// Attributes are visited from the last to the first. None of the assignments here
			// depend on another attribute, so the order does not change the result.
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						break;
					case "ID":
						// string.Intern makes equal attribute values from a large file share one
						// string instance.
						Id = string.Intern(reader.ReadContentAsString());
						break;
					case "ModuleIdentNumber":
						ModuleIdentNumber = GsdmlExtensions.UintFromHex(string.Intern(reader.ReadContentAsString()));
						ModuleIdentNumberSpecified = true;
						break;
					case "RequiredSchemaVersion":
						RequiredSchemaVersion = VersionString.Parse(string.Intern(reader.ReadContentAsString()));
						break;
					case "PhysicalSubslots":
						PhysicalSubslots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
						break;
					// Attributes with the xmlns prefix are namespace declarations (for example
					// xmlns:xsi) and are ignored. Every other unknown attribute is reported.
					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}
			// These checks run only after all attributes have been seen. A missing ID or
			// ModuleIdentNumber is reported through ExpectIf, with the condition being true when
			// the attribute is absent.
			SerializerHelper.ExpectIf(reader, Id == null, XmlNodeType.Attribute, "ID");
			SerializerHelper.ExpectIf(reader, !ModuleIdentNumberSpecified, XmlNodeType.Attribute, "ModuleIdentNumber");

			if (!isEmptyElement)
			{
				// Reading from an attribute position moves to the first node after the start tag.
				// Each nested reader is expected to consume its child through that child's end
				// tag, so the first EndElement reached here is this element's own.
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							// A goto is used because a break would only leave the switch, not the
							// while loop.
							goto ExitWhile;

						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "ModuleInfo":
									ModuleInfo = new ModuleInfo();
									ModuleInfo.ReadXml(reader);
									break;
								case "VirtualSubmoduleList":
									// ReadArray is given the item element name and namespace. It
									// returns the items of the list element, which replace any
									// earlier VirtualSubmoduleList.
									var virtualSubmoduleItem = SerializerHelper.ReadArray<VirtualSubmoduleItem>(reader, "VirtualSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
									VirtualSubmoduleList = virtualSubmoduleItem;
									break;
								case "SubslotList":
									var subslotItem = SerializerHelper.ReadArray<SubslotItem>(reader, "SubslotItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
									SubslotList = subslotItem;
									break;
								case "SystemDefinedSubmoduleList":
									SystemDefinedSubmoduleList = new SystemDefinedSubModuleList();
									SystemDefinedSubmoduleList.ReadXml(reader);
									break;
								case "UseableSubmodules":
									var submoduleItemRef = SerializerHelper.ReadArray<SubmoduleItemRef>(reader, "SubmoduleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
									UseableSubmodules = submoduleItemRef;
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						case XmlNodeType.Whitespace:
							continue;

						case XmlNodeType.Comment:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}

			// The ModuleInfo check runs after the children, because ModuleInfo can only be found
			// among them.
			SerializerHelper.ExpectIf(reader, ModuleInfo == null, XmlNodeType.Element, "ModuleInfo", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// When there is no SubslotList child, an empty array is stored instead, so code that
			// walks SubslotList does not need a null check.
			if (SubslotList == null)
			{
				var subslotItem = new SubslotItem[0];
				SubslotList = subslotItem;
			}
		}
	}
	#endregion

	#region ModuleItemRef
	/// <summary>
	/// A reference from a slot definition to a module through ModuleItemTarget, with optional range
	/// lists for allowed, fixed and used slots. Every attribute is optional, and no children are
	/// allowed.
	/// </summary>
	public class ModuleItemRef  : IXmlReadable, IModuleItemRef
	{
		public Data.Range<ushort> AllowedInSlots { get; set; }
		public Data.Range<ushort> FixedInSlots { get; set; }
		public string ModuleItemTarget { get; set; }
		public Range<ushort> UsedInSlots { get; set; }

		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ModuleItemRef", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			ModuleItemTarget = null;
			AllowedInSlots = null;
			FixedInSlots = null;
			UsedInSlots = null;
			// IsEmptyElement is captured here after the resets but still before MoveToAttribute,
			// which is the order that matters.
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						break;
					case "ModuleItemTarget":
						ModuleItemTarget = string.Intern(reader.ReadContentAsString());
						break;
					case "AllowedInSlots":
						AllowedInSlots = Data.Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
						break;
					case "FixedInSlots":
						FixedInSlots = Data.Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
						break;
					case "UsedInSlots":
						UsedInSlots = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
						break;
					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}

			// Only whitespace and comments are accepted as content. Any child element goes to
			// UnexpectedElement.
			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							goto ExitWhile;

						case XmlNodeType.Element:
							SerializerHelper.UnexpectedElement(reader);

							break;
						case XmlNodeType.Whitespace:
							continue;

						case XmlNodeType.Comment:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}
		}
	}
	#endregion

	#region Name
	/// <summary>
	/// Reads a Name element as a text reference. The element name is passed to the TextReference
	/// base.
	/// </summary>
	public class Name : TextReference
	{
		public Name() : base("Name") {  }
	}
	#endregion

	#region OrderNumber
	/// <summary>
	/// Reads an OrderNumber element as a plain string value, using the StringValue base.
	/// </summary>
	public class OrderNumber : StringValue
	{
		public OrderNumber() : base("OrderNumber") {  }
	}
	#endregion

	#region Output
	/// <summary>
	/// Reads an Output element through the shared ProcessData base.
	/// </summary>
	public class Output : ProcessData
	{
		public Output() : base("Output") {  }
	}
	#endregion

	#region ParameterRecordDataItem
	/// <summary>
	/// Describes one parameter record: where it is written (Index, Length, TransferSequence), its
	/// Ref and Const children, and an optional Name. ChangeableWithBump is marked as supported from
	/// GSDML V2.32 on.
	/// </summary>
	public class ParameterRecordDataItem : IXmlReadable, IParameterRecordDataItem
	{
		[PublicAPI, Optional, SupportedVersion(GSDML.V2_32)]
		public bool ChangeableWithBump { get; private set; }
		[PublicAPI]
		public bool ChangeableWithBumpSpecified { get; private set; }
		public IConstant[] Consts { get; set; }
		public ushort Index { get; set; }
		public bool IndexSpecified { get; set; }
		public ushort Length { get; set; }
		public bool LengthSpecified { get; set; }
		public ITextReference Name { get; set; }
		public IRef[] Refs { get; set; }
		public ushort TransferSequence { get; set; }
		public bool TransferSequenceSpecified { get; set; }

		/// <summary>
		/// Index and Length are required. After the call, Refs and Consts always hold arrays, and
		/// these are empty when the element has no such children.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "ParameterRecordDataItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			IndexSpecified = false;
			LengthSpecified = false;
			Name = null;
			Consts = null;
			Refs = null;
			// This must run before the attribute loop moves the reader off the element node.
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						break;
					case "Index":
						Index = SerializerHelper.ReadContentAsUShort(reader);
						IndexSpecified = true;
						break;
					case "Length":
						Length = SerializerHelper.ReadContentAsUShort(reader);
						LengthSpecified = true;
						break;
					case "TransferSequence":
						TransferSequence = SerializerHelper.ReadContentAsUShort(reader);
						TransferSequenceSpecified = true;
						break;
                    // ReadContentAsBoolean follows XML Schema boolean lexical rules, so "true",
                    // "false", "1" and "0" are accepted.
                    case "ChangeableWithBump":
	                    ChangeableWithBump = reader.ReadContentAsBoolean();
	                    ChangeableWithBumpSpecified = true;
	                    break;
					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}
			// Length is checked before Index. When both are missing, the Length failure is the one
			// raised first.
			SerializerHelper.ExpectIf(reader, !LengthSpecified, XmlNodeType.Attribute, "Length");
			SerializerHelper.ExpectIf(reader, !IndexSpecified, XmlNodeType.Attribute, "Index");
			// The children are collected in lists because their count is unknown until the end
			// tag. They are copied into arrays afterwards.
			var refs = new System.Collections.Generic.List<Ref>();
			var consts = new System.Collections.Generic.List<Constant>();

			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							goto ExitWhile;

						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "Ref":
									var @ref = new Ref();
									@ref.ReadXml(reader);
									// A Ref whose DataType is not a supported Profinet data type
									// is dropped. Here continue acts on the while loop, so
									// refs.Add is skipped for it.
									if (!@ref.DataType.IsSupportedProfinetDataType())
										continue;
									refs.Add(@ref);
									break;
								case "Const":
									var @const = new Constant();
									@const.ReadXml(reader);
									consts.Add(@const);
									break;
								case "Name":
									Name = new Name();
									Name.ReadXml(reader);
									break;
								case "MenuList":
									// MenuList is passed over up to its end tag, including its children.
									reader.ReadSubtree().Dispose();
									break;	
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						// Unlike the other readers in this file, processing instructions are
						// tolerated here along with comments and whitespace.
						case XmlNodeType.ProcessingInstruction:
                        case XmlNodeType.Comment:
						case XmlNodeType.Whitespace:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}

			// These assignments happen after the loop even for an empty element, which yields two
			// empty arrays.
			Refs = refs.ToArray();
			Consts = consts.ToArray();
		}
	}
	#endregion

	#region PortSubmoduleItemBase
	/// <summary>
	/// Holds port-specific attributes (MAU types, delays, ring-port and fiber-optic settings) and
	/// the MAUTypeList child, shared by built-in and pluggable port submodules. Subclasses call
	/// ReadAttribute and ReadElement for every name they do not handle themselves.
	/// </summary>
	public abstract class PortSubmoduleItemBase : AnySubmoduleItemBase, IPortSubmoduleItemBase, IAnySubmoduleItemBase
	{
		public bool CheckMAUTypeSupported { get; set; }
		public bool CheckMAUTypeSupportedSpecified { get; set; }
		[PublicAPI]
		public bool CheckMAUTypeDifferenceSupported { get; private set; }
		[PublicAPI]
		public bool CheckMAUTypeDifferenceSupportedSpecified { get; private set; }
		public Range<ushort> FiberOpticTypes { get; set; }
		public bool IsDefaultRingport { get; set; }
		public bool IsDefaultRingportSpecified { get; set; }
		public string LinkStateDiagnosisCapability { get; set; }
		public MauType MauType { get; set; }
		public bool MauTypeSpecified { get; set; }
		[PublicAPI, Optional, SupportedVersion(GSDML.V2_1)]
		public Range<ushort> MauTypes { get; set; }
		public MAUTypeList MAUTypeList { get; private set; }
		public uint MaxPortRxDelay { get; set; }
		public bool MaxPortRxDelaySpecified { get; set; }
		public uint MaxPortTxDelay { get; set; }
		public bool MaxPortTxDelaySpecified { get; set; }
		public bool ParameterizationDisallowed { get; set; }
		public bool ParameterizationDisallowedSpecified { get; set; }
		public bool PortDeactivationSupported { get; set; }
		public bool PortDeactivationSupportedSpecified { get; set; }
		public bool PowerBudgetControlSupported { get; set; }
		public bool PowerBudgetControlSupportedSpecified { get; set; }
		public bool ShortPreamble100MBitSupported { get; set; }
		public bool ShortPreamble100MBitSupportedSpecified { get; set; }
		public bool SupportsRingportConfig { get; set; }
		public bool SupportsRingportConfigSpecified { get; set; }
		public Range<int> Writeable_IM_Records { get; set; }
		/// <summary>
		/// A port submodule always reports an IO consumer status and IO provider status length of
		/// 1, whatever attributes were read.
		/// </summary>
		public override IIoData GetIoData()
		{
			return new IoData
			{
				IoCsLength = 1,
				IoPsLength = 1
			};
		}

		/// <summary>
		/// Returns true when the element was consumed. MAUTypeList is handled here, and all other
		/// names go to the base class, whose false result makes the caller report the element.
		/// </summary>
		protected override bool ReadElement(XmlReader reader, string elementName)
		{
			if (elementName == "MAUTypeList")
			{
				MAUTypeList = new MAUTypeList();
				MAUTypeList.ReadXml(reader);
				return true;
			}
			return base.ReadElement(reader, elementName);
		}

		/// <summary>
		/// Returns true for each port attribute it parses, and otherwise defers to the base class.
		/// A final false from the chain means the caller reports the attribute as unexpected.
		/// </summary>
		protected override bool ReadAttribute(XmlReader reader, string attributeName)
		{
			switch (attributeName)
			{
				case "MaxPortRxDelay":
					MaxPortRxDelay = SerializerHelper.ReadContentAsUInt(reader);
					MaxPortRxDelaySpecified = true;
					return true;
				case "MaxPortTxDelay":
					MaxPortTxDelay = SerializerHelper.ReadContentAsUInt(reader);
					MaxPortTxDelaySpecified = true;
					return true;
				case "LinkStateDiagnosisCapability":
					LinkStateDiagnosisCapability = string.Intern(reader.ReadContentAsString());
					return true;
				case "MAUType":
					// The MAUType text is parsed into the MauType enum, with MauType.Unknown
					// passed as the fallback value.
					MauType = EnumHelper.ParseEnum<MauType>(string.Intern(reader.ReadContentAsString()), MauType.Unknown);
					MauTypeSpecified = true;
					return true;
				case "MAUTypes":
					// MAUTypes, FiberOpticTypes and Writeable_IM_Records are range-list attributes
					// parsed by Range.ParseList. They have no *Specified flag, so null means
					// absent.
					MauTypes = Data.Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
					return true;
				case "PortDeactivationSupported":
					PortDeactivationSupported = reader.ReadContentAsBoolean();
					PortDeactivationSupportedSpecified = true;
					return true;
				case "SupportsRingportConfig":
					SupportsRingportConfig = reader.ReadContentAsBoolean();
					SupportsRingportConfigSpecified = true;
					return true;
				case "IsDefaultRingport":
					IsDefaultRingport = reader.ReadContentAsBoolean();
					IsDefaultRingportSpecified = true;
					return true;
				case "PowerBudgetControlSupported":
					PowerBudgetControlSupported = reader.ReadContentAsBoolean();
					PowerBudgetControlSupportedSpecified = true;
					return true;
				case "FiberOpticTypes":
					FiberOpticTypes = Data.Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
					return true;
				case "ParameterizationDisallowed":
					ParameterizationDisallowed = reader.ReadContentAsBoolean();
					ParameterizationDisallowedSpecified = true;
					return true;
				case "CheckMAUTypeSupported":
					CheckMAUTypeSupported = reader.ReadContentAsBoolean();
					CheckMAUTypeSupportedSpecified = true;
					return true;
				case "ShortPreamble100MBitSupported":
					ShortPreamble100MBitSupported = reader.ReadContentAsBoolean();
					ShortPreamble100MBitSupportedSpecified = true;
					return true;
				case "Writeable_IM_Records":
					Writeable_IM_Records = Data.Range<int>.ParseList(string.Intern(reader.ReadContentAsString()));
					return true;
				case "CheckMAUTypeDifferenceSupported":
					CheckMAUTypeDifferenceSupported = reader.ReadContentAsBoolean();
					CheckMAUTypeDifferenceSupportedSpecified = true;
					return true;
			}
			return base.ReadAttribute(reader, attributeName);
		}
	}
	#endregion

	#region PortSubmoduleItemBuiltin
	/// <summary>
	/// A port that is built into its module at a fixed subslot. It requires SubslotNumber, TextId
	/// and SubmoduleIdentNumber.
	/// </summary>
	public class PortSubmoduleItemBuiltin : PortSubmoduleItemBase, IPortSubmoduleItemBuiltin, IPortSubmoduleItemBase, IAnySubmoduleItemBase
	{
		private ushort subslotNumber;
		/// <summary>
		/// Setting SubslotNumber also pins FixedInSubslots to that single subslot. For example,
		/// 32769 gives FixedInSubslots = new Range&lt;ushort&gt;(32769).
		/// </summary>
		public ushort SubslotNumber
		{
			get => subslotNumber;
			set
			{
				subslotNumber = value;
				FixedInSubslots = new Range<ushort>(subslotNumber);
			}
		}
		public bool SubslotNumberSpecified { get; set; }

		/// <summary>
		/// The tag checked is PortSubmoduleItem, the same one the pluggable variant checks. Which
		/// class reads a given tag is decided by the caller.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "PortSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			// These resets clear the flags and values that this reader and its required checks
			// depend on before a new element is parsed.
			SubslotNumberSpecified = false;
			SubmoduleIdentNumberSpecified = false;
			IsDefaultRingportSpecified = false;
			SupportsRingportConfigSpecified = false;
			PortDeactivationSupportedSpecified = false;
			PowerBudgetControlSupportedSpecified = false;
			TextId = null;
			LinkStateDiagnosisCapability = null;
			MauTypeSpecified = false;
			MauTypes = null;
			MaxPortRxDelaySpecified = false;
			MaxPortTxDelaySpecified = false;
			CheckMAUTypeSupportedSpecified = false;
			ShortPreamble100MBitSupportedSpecified = false;
			FiberOpticTypes = null;
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "SubslotNumber":
						SubslotNumber = SerializerHelper.ReadContentAsUShort(reader);
						SubslotNumberSpecified = true;
						break;
					default:
						// Every attribute except SubslotNumber is offered to the ReadAttribute
						// chain by its qualified name. An attribute is reported only when no level
						// of the chain handles it.
						if (reader.Prefix != "xmlns" && !ReadAttribute(reader, reader.Name))
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}
			// These checks run after every attribute has passed through the ReadAttribute chain,
			// which is where TextId and the submodule ident number get set.
			SerializerHelper.ExpectIf(reader, TextId == null, XmlNodeType.Attribute, "TextId");
			SerializerHelper.ExpectIf(reader, !SubslotNumberSpecified, XmlNodeType.Attribute, "SubslotNumber");
			SerializerHelper.ExpectIf(reader, !SubmoduleIdentNumberSpecified, XmlNodeType.Attribute, "SubmoduleIdentNumber");

			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							goto ExitWhile;

						case XmlNodeType.Element:
							// Each child element goes through the ReadElement chain. A false
							// result means no level recognised it.
							if (ReadElement(reader, reader.LocalName))
								break;
							SerializerHelper.UnexpectedElement(reader);
							break;
						case XmlNodeType.Whitespace:
							continue;

						case XmlNodeType.Comment:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}
		}
	}
	#endregion

	#region PortSubmoduleItemPluggable
	/// <summary>
	/// A port submodule that can be plugged in, with its own ModuleInfo, Graphics and an optional
	/// RequiredSchemaVersion. Of the required checks, only SubmoduleIdentNumber is enforced here.
	/// </summary>
	public class PortSubmoduleItemPluggable : PortSubmoduleItemBase, IPortSubmoduleItemPluggable
	{
		public Graphics Graphics { get; set; }
		public IModuleInfo ModuleInfo { get; set; }
		public Primitives.VersionString RequiredSchemaVersion { get; set; }
		public bool RequiredSchemaVersionSpecified { get; set; }
		/// <summary>
		/// Attributes are parsed before children, so a TextId attribute is already set by the time
		/// ModuleInfo is read, and it takes precedence.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "PortSubmoduleItem", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						break;
					case "RequiredSchemaVersion":
						RequiredSchemaVersion = VersionString.Parse(string.Intern(reader.ReadContentAsString()));
						RequiredSchemaVersionSpecified = true;
						break;
					default:
						// This reader passes LocalName to ReadAttribute, whereas the built-in
						// variant passes the qualified Name.
						if (reader.Prefix != "xmlns" && !ReadAttribute(reader, reader.LocalName))
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}
			SerializerHelper.ExpectIf(reader, !SubmoduleIdentNumberSpecified, XmlNodeType.Attribute, "SubmoduleIdentNumber");

			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							goto ExitWhile;

						case XmlNodeType.Element:
							var localName = reader.LocalName;
							switch (localName)
							{
								case "ModuleInfo":
									ModuleInfo = new ModuleInfo();
									ModuleInfo.ReadXml(reader);
									// TextId is taken from ModuleInfo's Name only when no TextId
									// attribute supplied one. For example, with no TextId
									// attribute and a Name TextId of "T_Port", TextId becomes
									// "T_Port".
									if (ModuleInfo != null && ModuleInfo.Name != null && string.IsNullOrEmpty(TextId))
										TextId = ModuleInfo.Name.TextId;
									break;
								case "Graphics":
									Graphics = new Graphics();
									Graphics.ReadXml(reader);
									break;
								default:
									if (!ReadElement(reader, reader.LocalName))
										SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						case XmlNodeType.Whitespace:
							continue;

                        case XmlNodeType.Comment:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}
		}
	}
	#endregion

	#region PrimaryLanguage
	/// <summary>
	/// Reads the PrimaryLanguage block, which consists only of Text children. Every non-namespace
	/// attribute is reported as unexpected.
	/// </summary>
	public class PrimaryLanguage : IXmlReadable, IPrimaryLanguage
	{
		public IText[] Texts { get; set; }
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "PrimaryLanguage", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
			var isEmptyElement = reader.IsEmptyElement;
			for (var i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);
				switch (reader.Name)
				{
					case "xmlns":
						break;

					default:
						if (reader.Prefix != "xmlns")
							SerializerHelper.UnexpectedAttribute(reader);
						break;
				}
			}
			// Text children are gathered here in document order.
			var texts = new System.Collections.Generic.List<Text>();

			if (!isEmptyElement)
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							goto ExitWhile;

						case XmlNodeType.Element:
							switch (reader.LocalName)
							{
								case "Text":
									var text = new Text();
									text.ReadXml(reader);
									texts.Add(text);
									break;
								default:
									SerializerHelper.UnexpectedElement(reader);
									break;
							}

							break;
						case XmlNodeType.Whitespace:
							continue;

                        case XmlNodeType.Comment:
							continue;

						default:
							SerializerHelper.UnexpectedNodeType(reader);
							break;
					}
				}

				ExitWhile:;
			}

			// An empty PrimaryLanguage element still produces an empty array rather than null.
			Texts = texts.ToArray();
		}
	}
	#endregion
}
