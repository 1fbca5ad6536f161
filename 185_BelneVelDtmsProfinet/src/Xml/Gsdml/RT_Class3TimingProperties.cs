/*
 * Reads an RT_Class3TimingProperties element into send clock and reduction ratio settings. ReadXml
 * first checks that the reader is on that element in the GSDML namespace. It then parses the four
 * list attributes into Range<UInt16> values and the two scalar ones together with their Specified
 * flags. Only comments and whitespace may appear inside the element. Properties are not reset
 * first, so an attribute missing from the element leaves whatever value the instance already held.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

#pragma warning disable 1591

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml RT_Class3TimingProperties element
  /// </summary>
  
  [PublicAPI]
  public class RT_Class3TimingProperties : IXmlReadable
  {
    #region Generated

    #region IXmlReadable Members

    public void ReadXml(System.Xml.XmlReader reader)
    {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "RT_Class3TimingProperties", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      // Captured before moving to the attributes, because once the reader is on an attribute
      // IsEmptyElement reports false.
      bool isEmptyElement = reader.IsEmptyElement;

      // Read attributes
      int attrCount = reader.AttributeCount;
      for (int i = attrCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        switch (reader.Name)
        {
        case "xmlns":
          continue;
        case "SendClock":
          // The four range lists have no Specified flag, so callers can only spot an absent one by
          // the property's unset value.
          SendClock = Range<UInt16>.ParseList(string.Intern(reader.ReadContentAsString()));
          continue;
        case "ReductionRatio":
          ReductionRatio = Range<UInt16>.ParseList(string.Intern(reader.ReadContentAsString()));
          continue;
        case "ReductionRatioPow2":
          ReductionRatioPow2 = Range<UInt16>.ParseList(string.Intern(reader.ReadContentAsString()));
          continue;
        case "ReductionRatioNonPow2":
          ReductionRatioNonPow2 = Range<UInt16>.ParseList(string.Intern(reader.ReadContentAsString()));
          continue;
        case "PreferredSendClock":
          PreferredSendClock = SerializerHelper.ReadContentAsUShort(reader);
          // The flag is needed because on a new instance an absent PreferredSendClock and an
          // explicit 0 both leave the ushort at 0.
          PreferredSendClockSpecified = true;
          continue;
        case "MaxReductionRatioIsochroneMode":
          MaxReductionRatioIsochroneMode = SerializerHelper.ReadContentAsUInt(reader);
          MaxReductionRatioIsochroneModeSpecified = true;
          continue;
          default:
          // The switch matches only the bare xmlns name, so prefixed declarations such as xmlns:x
          // are skipped here.
          if (reader.Prefix == "xmlns") continue;
          SerializerHelper.UnexpectedAttribute(reader);
          break;
        }
      }

      // Read elements
      if (!isEmptyElement) while (reader.Read())
      {
        switch (reader.NodeType)
        {
        // No child element is ever read, so the first EndElement is this element's own closing
        // tag; goto leaves both the switch and the while.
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

    [PublicAPI]
    public uint MaxReductionRatioIsochroneMode { get; private set; }
    [PublicAPI]
    public bool MaxReductionRatioIsochroneModeSpecified { get; private set; }
    public UInt16 PreferredSendClock { get; set; }
    public bool PreferredSendClockSpecified { get; set; }
    public Range<UInt16> ReductionRatio { get; set; }
    public Range<UInt16> ReductionRatioNonPow2 { get; set; }
    public Range<UInt16> ReductionRatioPow2 { get; set; }
    public Range<UInt16> SendClock { get; set; }
    #endregion
  }
}
