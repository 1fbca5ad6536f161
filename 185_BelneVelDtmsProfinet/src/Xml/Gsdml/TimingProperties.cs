/*
 * Reads a TimingProperties element into four list-valued attributes and one optional scalar.
 * SendClock, ReductionRatio, ReductionRatioPow2 and ReductionRatioNonPow2 are parsed with
 * Range<ushort>.ParseList. PreferredSendClock is read as a ushort and recorded through
 * PreferredSendClockSpecified. The element may contain only comments and whitespace.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;
using System.Xml;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public class TimingProperties : IXmlReadable, ITimingProperties
  {
    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "TimingProperties", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;
      // Properties are not cleared before the loop, so any attribute that is absent keeps its
      // earlier value, which is null or 0 on a new instance.
      for (int i = reader.AttributeCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        string attributeName = reader.Name;
        if (!(attributeName == "xmlns"))
        {
          if (attributeName == "SendClock")
          {
            // For example, SendClock="8 16..18" gives areas (8,8) and (16,18), whose Values are 8,
            // 16, 17, 18. A value above 65535 or non-numeric text throws from the conversion
            // inside ParseList.
            this.SendClock = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
            continue;
          }
          if (attributeName == "ReductionRatio")
          {
            this.ReductionRatio = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
            continue;
          }
          if (attributeName == "ReductionRatioPow2")
          {
            this.ReductionRatioPow2 = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
            continue;
          }
          if (attributeName == "ReductionRatioNonPow2")
          {
            this.ReductionRatioNonPow2 = Range<ushort>.ParseList(string.Intern(reader.ReadContentAsString()));
            continue;
          }
          if (attributeName == "PreferredSendClock")
          {
            this.PreferredSendClock = SerializerHelper.ReadContentAsUShort(reader);
            // The flag separates an absent attribute from an explicit 0, since both leave
            // PreferredSendClock at 0.
            this.PreferredSendClockSpecified = true;
            continue;
          }
          // Prefixed namespace declarations such as xmlns:xsi are tolerated; every other unknown
          // attribute is reported.
          if (reader.Prefix != "xmlns")
          {
            SerializerHelper.UnexpectedAttribute(reader);
          }
        }
      }
      // An empty element has no end tag, so the read loop is skipped.
      if (!isEmptyElement)
      {
        while (reader.Read())
        {
          XmlNodeType nodeType = reader.NodeType;
          if (nodeType == XmlNodeType.EndElement)
          {
            // Returning on the end tag leaves the reader on it for the caller.
            return;
          }
          switch (nodeType)
          {
          case XmlNodeType.Element:
            {
              string localName = reader.LocalName;
              SerializerHelper.UnexpectedElement(reader);
              break;
            }
          case XmlNodeType.Comment:
          case XmlNodeType.Whitespace:
            break;
          default:
            SerializerHelper.UnexpectedNodeType(reader);
            break;
          }
        }
      }
    }

    public ushort PreferredSendClock { get; set; }

    public bool PreferredSendClockSpecified { get; set; }

    public Range<ushort> ReductionRatio { get; set; }

    public Range<ushort> ReductionRatioNonPow2 { get; set; }

    public Range<ushort> ReductionRatioPow2 { get; set; }

    public Range<ushort> SendClock { get; set; }
  }
}
