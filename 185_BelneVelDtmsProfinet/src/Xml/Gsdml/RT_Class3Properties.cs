using System;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

#pragma warning disable 1591

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml RT_Class3Properties element
  /// </summary>
  
  [PublicAPI]
  public class RT_Class3Properties : IXmlReadable
  {

    #region Generated

    #region IXmlReadable Members

    /// <summary>
    /// Reads RT_Class3Properties. MaxBridgeDelay and MaxNumberIR_FrameData are required. Every
    /// other attribute is optional and has its own Specified flag.
    /// </summary>
    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RT_Class3Properties", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");

      // The two required flags are cleared first so a reused instance cannot pass the required
      // checks on stale values. The other Specified flags are not cleared, so on a reused instance
      // they may still reflect an earlier read.
      MaxBridgeDelaySpecified = false;
      MaxNumberIrFrameDataSpecified = false;
      bool isEmptyElement = reader.IsEmptyElement;
      // The default of 1024 applies when the attribute is missing. It must be set before the
      // attribute loop so that an explicit value read below can overwrite it.
      // MaxRangeIR_FrameIDSpecified stays false when the default is used.
      MaxRangeIR_FrameID = 1024;

      // Read attributes
      int attrCount = reader.AttributeCount;
      for (int i = attrCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
        case "xmlns":
          continue;
        case "MaxBridgeDelay":
          MaxBridgeDelay = SerializerHelper.ReadContentAsUInt(reader);
          MaxBridgeDelaySpecified = true;
          continue;
        case "MaxNumberIR_FrameData":
          MaxNumberIrFrameData = SerializerHelper.ReadContentAsUInt(reader);
          MaxNumberIrFrameDataSpecified = true;
          continue;

        case "StartupMode":
          // StartupMode holds a token list. Each token is mapped to an enum value separately, and
          // unknown tokens become StartupMode.Unknown instead of failing.
          StartupMode = TokenList1<StartupMode>.Parse(x => EnumHelper.ParseEnum(x, Enumerations.StartupMode.Unknown), string.Intern(reader.ReadContentAsString()));
          StartupModeSpecified = true;
          continue;
        case "MaxRangeIR_FrameID":
          MaxRangeIR_FrameID = SerializerHelper.ReadContentAsUInt(reader);
          MaxRangeIR_FrameIDSpecified = true;
          continue;
        case "ForwardingMode":
          // ForwardingMode is parsed the same way as StartupMode, one token at a time, and unknown
          // tokens become ForwardingMode.Unknown.
          ForwardingMode = TokenList1<ForwardingMode>.Parse(x=>EnumHelper.ParseEnum(x, Enumerations.ForwardingMode.Unknown), string.Intern(reader.ReadContentAsString()));
          ForwardingModeSpecified = true;
          continue;
        case "MaxBridgeDelayFFW":
          MaxBridgeDelayFFW = SerializerHelper.ReadContentAsUInt(reader);
          MaxBridgeDelayFFWSpecified = true;
          continue;
        case "MaxDFP_Feed":
          // ReadContentAsUShort limits the value to the range 0 through 65535.
          MaxDFP_Feed = SerializerHelper.ReadContentAsUShort(reader);
          MaxDFP_FeedSpecified = true;
          continue;
        case "MinYellowTime":
          MinYellowTime = SerializerHelper.ReadContentAsUInt(reader);
          MinYellowTimeSpecified = true;
          continue;
        case "YellowSafetyMargin":
          YellowSafetyMargin = SerializerHelper.ReadContentAsUShort(reader);
          YellowSafetyMarginSpecified = true;
          continue;
        case "MinRTC3_Gap":
          MinRTC3_Gap = SerializerHelper.ReadContentAsUShort(reader);
          MinRTC3_GapSpecified = true;
          continue;
        case "MinFSO":
          MinFSO = SerializerHelper.ReadContentAsUShort(reader);
          MinFSOSpecified = true;
          continue;
        case "MaxRedPeriodLength":
          MaxRedPeriodLength = SerializerHelper.ReadContentAsUShort(reader);
          MaxRedPeriodLengthSpecified = true;
          continue;
        case "FragmentationType":
          // This uses reader.Value directly instead of ReadContentAsString. A name that does not
          // parse becomes FragmentationType.Unknown.
          FragmentationType = EnumHelper.ParseEnum(reader.Value, Enumerations.FragmentationType.Unknown);
          FragmentationTypeSpecified = true;
          continue;
        case "AlignDFP_Subframes":
          AlignDFP_Subframes = reader.ReadContentAsBoolean();
          AlignDFP_SubframesSpecified = true;
          continue;
        case "MaxDFP_Frames":
          // The value is read as a byte, so only 0 through 255 is accepted, even though the
          // property is a UInt16.
          MaxDFP_Frames = SerializerHelper.ReadContentAsByte(reader);
          MaxDFP_FramesSpecified = true;
          continue;
          default:
          // Prefixed xmlns declarations are skipped. Any other unknown attribute is reported and
          // reading continues.
          if (reader.Prefix == "xmlns") continue;
          SerializerHelper.UnexpectedAttribute(reader);
          break;
        }
      }

      // Both required checks run after the attribute loop, so attribute order does not matter.
      SerializerHelper.ExpectIf(reader, !MaxBridgeDelaySpecified, System.Xml.XmlNodeType.Attribute, "MaxBridgeDelay");
      SerializerHelper.ExpectIf(reader, !MaxNumberIrFrameDataSpecified, System.Xml.XmlNodeType.Attribute, "MaxNumberIR_FrameData");


      // Read elements
      if (!isEmptyElement) while (reader.Read())
      {
        switch (reader.NodeType)
        {
        // For a non-empty element, the first EndElement seen is this element's closing tag.
        case System.Xml.XmlNodeType.EndElement:
          goto BreakOuterLoop;
        case System.Xml.XmlNodeType.Element:
          switch (reader.LocalName)
          {
          default:
            SerializerHelper.UnexpectedElement(reader);
            break;
          }

          break;
        case System.Xml.XmlNodeType.Comment:
          break;
        case System.Xml.XmlNodeType.Whitespace:
          break;
        default:
          SerializerHelper.UnexpectedNodeType(reader);
          break;
        }
      }

  BreakOuterLoop:
      ;
    }
    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets <see cref="uint"/> MaxBridgeDelay
    /// </summary>
    public uint MaxBridgeDelay { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether MaxBridgeDelay is specified
    /// </summary>
    public bool MaxBridgeDelaySpecified { get; set; }

    [PublicAPI]
    public uint MaxBridgeDelayFFW { get; private set; }
    [PublicAPI]
    public bool MaxBridgeDelayFFWSpecified { get; private set; }
    /// <summary>
    /// This parameter specifies the maximum number of data octets that the device can convey in all IR frames.
    /// </summary>
    [PublicAPI]
    public uint MaxNumberIrFrameData { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether MaxNumberIrFrameData is specified
    /// </summary>
    [PublicAPI]
    public bool MaxNumberIrFrameDataSpecified { get; internal set; }

    /// <summary>
    /// This parameter specifies the highest possible assignable FrameID.
    /// </summary>
    public uint MaxRangeIR_FrameID { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether MaxRangeIR_FrameID is specified
    /// </summary>
    public bool MaxRangeIR_FrameIDSpecified { get; internal set; }
  
    /// <summary>
    /// This attribute indicates that a Class 3 FFW device supports immediate startup mode.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public TokenList1<StartupMode> StartupMode { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether StartupMode is specified
    /// </summary>
    [PublicAPI]
    public bool StartupModeSpecified { get; set; }

    /// <summary>
    /// This attribute indicates the supported forwarding mode or modes.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public TokenList1<ForwardingMode> ForwardingMode { get; internal set; }

    /// <summary>
    /// Gets or sets a value indicating whether ForwardingMode is specified
    /// </summary>
    [PublicAPI]
    public bool ForwardingModeSpecified { get; internal set; }

    /// <summary>
    /// This parameter indicates, whether an FFW device supports DFP transmissions and how many FDATA frames the forwarding device assembles to one DFP.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public UInt16 MaxDFP_Feed { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether MaxDFP_Feed is specified
    /// </summary>
    [PublicAPI]
    public bool MaxDFP_FeedSpecified { get; private set; }

    /// <summary>
    /// This attribute indicates whether an FFW device supports an increased yellow phase.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_31)]
    public uint MinYellowTime { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether MinYellowTime is specified
    /// </summary>
    [PublicAPI]
    public bool MinYellowTimeSpecified { get; private set; }

    /// <summary>
    /// This attribute indicates whether an FFW device supports an extended send clock synchronization state.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_31)]
    public UInt16 YellowSafetyMargin { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether YellowSafetyMargin is specified
    /// </summary>
    public bool YellowSafetyMarginSpecified { get; private set; }

    /// <summary>
    /// This attribute defines the minimum green gap width required for RTC3 frames.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_31)]
    public UInt16 MinRTC3_Gap { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether MinRTC3_Gap is specified
    /// </summary>
    [PublicAPI]
    public bool MinRTC3_GapSpecified { get; private set; }

    /// <summary>
    /// This attribute defines the minimum send clock period length integer multiple required for FFW-Background operation.
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public UInt16 MinFSO { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether MinFSO is specified
    /// </summary>
    [PublicAPI]
    public bool MinFSOSpecified { get; private set; }

    /// <summary>
    /// This attribute defines the maximum length of red periods needed for FFW-Background operation.
    /// </summary>
    [PublicAPI]
    [Optional]
    [SupportedVersion(GSDML.V2_3)]
    public UInt16 MaxRedPeriodLength { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether MaxRedPeriodLength is specified
    /// </summary>
    [PublicAPI]
    public bool MaxRedPeriodLengthSpecified { get; private set; }
  
    /// <summary>
    /// Gets or sets <see cref="Enumerations.FragmentationType"/> FragmentationType
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public FragmentationType FragmentationType { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether FragmentationType is specified
    /// </summary>
    [PublicAPI]
    public bool FragmentationTypeSpecified { get; private set; }

    /// <summary>
    /// Gets or sets <see cref="bool"/> AlignDFP_Subframes
    /// </summary>
    [PublicAPI]
    [Optional]
    [SupportedVersion(GSDML.V2_3)]
    public bool AlignDFP_Subframes { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether AlignDFP_Subframes is specified
    /// </summary>
    [PublicAPI]
    public bool AlignDFP_SubframesSpecified { get; private set; }
    /// <summary>
    /// Gets or sets <see cref="UInt16"/> MaxDFP_Frames
    /// </summary>
    [PublicAPI]
    [Conditional]
    [SupportedVersion(GSDML.V2_3)]
    public UInt16 MaxDFP_Frames { get; private set; }
    /// <summary>
    /// Gets or sets a value indicating whether MaxDFP_Frames is specified
    /// </summary>
    [PublicAPI]
    public bool MaxDFP_FramesSpecified { get; private set; }
    #endregion

  }
}
