/*
 * Holds, for one byte of a segment, a bit mask of the bits a connection uses, and writes it as an
 * AccessMask XML element. Create builds one mask per segment byte from a connection's bit range.
 * Append and MergeIntoNewList combine lists when segments merge, rebasing ByteNr. Merge ORs masks
 * of the same byte together and drops full bytes. ByteNr is changed in place, so any list holding
 * the same objects sees the new value.
 */
using BelneVel.SignalConnection.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications
{
  public class AccessMask : IXmlSerializable
  {
    public int OriginalByteNr { get; set; }
    public int ByteNr { get; set; }
    public Byte Mask { get; set; }
    public int SegmentByteOffset { get; set; }
    /// <summary>
    /// ByteNr is stored relative to the segment start. OriginalByteNr keeps that first value so
    /// later rebasing always starts from it.
    /// </summary>
    public AccessMask(int byteNumber, int segmentByteOffset, byte data)
    {
      this.SegmentByteOffset = segmentByteOffset;
      this.ByteNr = byteNumber - segmentByteOffset;
      this.OriginalByteNr = this.ByteNr;
      this.Mask = data;
    }

    #region Overrides of Object

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
      return string.Format("ByteNr: {0}, Mask: {1} (\"{2}\"), SegmentByteOffset: {3}", ByteNr, Mask, Convert.ToString(Mask, 2).PadLeft(8, '0'), SegmentByteOffset);
    }

    #endregion

    //appending list that doesn't use the read segment
    internal static List<AccessMask> Append(List<AccessMask> A, List<AccessMask> B)
    {
      // A new list is built, but it holds the same mask objects, so the ByteNr rewrite below
      // changes A's and B's entries too. For example, offsets 2 and 4 give min 2, and a byte with
      // original number 1 in segment 4 becomes ByteNr 3.
      var result = new List<AccessMask>(A);
      result.AddRange(B);
      if (result.Count <= 0) return result;
      var min = result[0].SegmentByteOffset;
      foreach (var byteInSegment in result)
      {
        if (byteInSegment.SegmentByteOffset >= min) continue;
        min = byteInSegment.SegmentByteOffset;
      }
      foreach (var byteInSegment in result)
      {
        byteInSegment.ByteNr = byteInSegment.SegmentByteOffset + byteInSegment.OriginalByteNr - min;
      }
      return result;
    }

    //merging 2 list together
    internal static List<AccessMask> MergeIntoNewList(ICollection<AccessMask> list1, ICollection<AccessMask> lists2)
    {
      // Same rebasing as Append, with the minimum offset found by LINQ Min.
      var result = new List<AccessMask>(list1);
      result.AddRange(lists2);
      if (result.Count <= 0) return result;
      var min = result.Min(a => a.SegmentByteOffset);
      foreach (var byteInSegment in result)
      {
        byteInSegment.ByteNr = byteInSegment.SegmentByteOffset + byteInSegment.OriginalByteNr - min;
      }
      return result;
    }

    //unify two data from the same bytenumber together without resizing it
    internal static List<AccessMask> Merge(List<AccessMask> A)
    {
      // Repeatedly finds two entries with the same ByteNr, ORs the second into the first and
      // removes it, then restarts. For example, masks 0x0F and 0xF0 on byte 3 become 0xFF.
      var result = new List<AccessMask>(A);
      var found = false;
      do
      {
        for (var i = result.Count - 1; i >= 0; i--)
        {
          found = false;
          for (var j = result.Count - 1; j >= 0; j--)
          {
            if (i == j)
              continue;
            if (result[i].ByteNr != result[j].ByteNr)
              continue;
            result[i].Mask = (byte)(result[i].Mask | result[j].Mask);
            result.RemoveAt(j);
            found = true;
            break;
          }

          if (found)
            break;
        }
      } while (found == true && result.Count > 1);

      result.Sort((mask1, mask2) => mask1.ByteNr.CompareTo(mask2.ByteNr));

      // Bytes whose mask is 255 have every bit in use and are removed. Only partly used bytes
      // remain, sorted by ByteNr.
      for (var i = result.Count - 1; i >= 0; i--)
      {
        if (result[i].Mask == 255)
          result.RemoveAt(i);
      }

      return result;
    }
    //create a data list for access mask in segment
    internal static List<AccessMask> Create(IConnection connection, Segment segment)
    {
      // The bit offset is made relative to the segment start, and one bit is set per connection
      // bit. For example, Offset 19, segment ByteOffset 2 and BitLength 10 give 0xF8 in byte 0 and
      // 0x1F in byte 1. Bits past the array end are ignored.
      var data = new byte[segment.ByteSize];
      var offset = connection.Fieldbus.Offset - (segment.ByteOffset << 3);
      var remainingBits = connection.BitLength;
      while (remainingBits > 0)
      {
        var index = offset >> 3;
        if (index >= data.Length)
          break;
        data[index] |= (byte)(0x01 << (offset & 0x7));
        remainingBits--;
        offset++;
      }
      offset = segment.ByteOffset;
      var i = 0;
      return data.Select(current => new AccessMask(offset++, segment.ByteOffset, data[i++])).ToList();
    }
    //create a data list for access mask in segment for syncromove segment
    internal static List<AccessMask> CreateSyncromove(IConnection connection, Segment segment)
    {
      // This has no index check, so the connection's bits must lie within segment.ByteSize bytes,
      // or the array access throws.
      var data = new byte[segment.ByteSize];
      var offset = connection.Fieldbus.Offset - (segment.ByteOffset << 3);
      var remainingBits = connection.BitLength;
      while (remainingBits > 0)
      {
        data[offset >> 3] |= (byte)(0x01 << (offset & 0x7));
        remainingBits--;
        offset++;
      }
      offset = segment.ByteOffset;
      var i = 0;
      return data.Select(current => new AccessMask(offset++, segment.ByteOffset, data[i++])).ToList();
    }

    #region Implementation of IXmlSerializable

    /// <summary>
    /// This method is reserved and should not be used.
    /// </summary>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// This method is not supported
    /// </summary>
    /// <param name="reader">not supported</param>
    /// <exception cref="NotSupportedException">thrown everytime.</exception>
    public void ReadXml(XmlReader reader)
    {
      throw new NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement("AccessMask");
      writer.WriteStartAttribute("byteNr");
      writer.WriteValue(ByteNr);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("mask");
      // The mask is written as eight binary digits, for example 15 as "00001111".
      writer.WriteValue(Convert.ToString(Mask, 2).PadLeft(8, '0'));
      writer.WriteEndAttribute();
      writer.WriteEndElement();
    }
    #endregion
  }
}
