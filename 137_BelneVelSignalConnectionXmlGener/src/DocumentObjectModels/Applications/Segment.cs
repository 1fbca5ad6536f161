using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using System.Xml;
using BelneVel.SignalConnection.XmlGeneration;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications
{
  using IConnection = BelneVel.SignalConnection.Common.IConnection;

  /// <summary>
  /// A byte range of one driver's bus instance in one direction. Equality and the hash use only
  /// driver, bus instance, ByteOffset and ByteSize. Direction, MixedAccess, SegmentId and masks are
  /// ignored.
  /// </summary>
  public class Segment : IXmlSerializable, IEquatable<Segment>
  {
    public Segment()
    {
    }
    /// <summary>
    /// Fieldbus.Offset and BitLength count bits, and the range is rounded out to whole bytes.
    /// Offset 13 with 6 bits covers bits 13 to 18, which gives ByteOffset 1 and ByteSize 2.
    /// </summary>
    public Segment(IConnection connection, bool maskSegment, int id)
    {
      this.SegmentId = id;
      this.DriverName = connection.Fieldbus.MemoryBank.Owner.Name;
      this.ByteOffset = connection.Fieldbus.Offset >> 3;
      var lastbyte = (connection.Fieldbus.Offset + connection.BitLength - 1) >> 3;
      this.ByteSize = lastbyte - this.ByteOffset + 1;
      this.BusInstanceName = connection.Fieldbus.MemoryBank.Name;
      // AccessMask.Create reads ByteOffset and ByteSize, so both must be set before this line.
      this.AccessMasks = maskSegment ? AccessMask.Create(connection, this) : null;
      this.Direction = connection.Fieldbus.Direction;
      this.MixedAccess = false;
    }

    public List<AccessMask> AccessMasks { get; set; }
    public string BusInstanceName { get; set; }
    public int ByteOffset { get; set; }
    public int ByteSize { get; set; }
    public IOType Direction { get; set; }
    public string DriverName { get; set; }
    public bool MixedAccess { get; set; }
    public int SegmentId { get; set; }
    #region IEquatable Members

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.
    ///                 </param>
    public bool Equals(Segment other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      return string.Equals(this.DriverName, other.DriverName) &&
        string.Equals(this.BusInstanceName, other.BusInstanceName) && 
        this.ByteOffset == other.ByteOffset &&
        this.ByteSize == other.ByteSize;
    }

    /// <summary>
    /// Determines whether two specified <see cref="Segment"/> instances 
    /// are equal.
    /// </summary>
    /// <param name="left">The left operand.</param>
    /// <param name="right">The right operand.</param>
    /// <returns>true if <paramref name="left"/> is equal to <paramref name="right"/>;
    /// otherwise false.</returns>
    public static bool operator ==(Segment left, Segment right)
    {
      // The static object.Equals handles null on either side and then calls the override. Writing
      // left == right here would call this operator again.
      return Equals(left, right);
    }

    /// <summary>
    /// Determines whether two specified <see cref="Segment"/> instances 
    /// are not equal.
    /// </summary>
    /// <param name="left">The left operand.</param>
    /// <param name="right">The right operand.</param>
    /// <returns>true if <paramref name="left"/> is unequal to 
    /// <paramref name="right"/>; otherwise false.</returns>
    public static bool operator !=(Segment left, Segment right)
    {
      return !Equals(left, right);
    }
    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
    /// </returns>
    /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. 
    ///                 </param>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((Segment) obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // Overflow from the multiplications wraps instead of throwing, even in checked builds.
      unchecked
      {
        var hashCode = (this.DriverName != null ? this.DriverName.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (this.BusInstanceName != null ? this.BusInstanceName.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ this.ByteOffset;
        hashCode = (hashCode * 397) ^ this.ByteSize;
        return hashCode;
      }
    }
    #endregion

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
      writer.WriteStartElement("Segment");
      writer.WriteStartAttribute("drvName");
      writer.WriteValue(this.DriverName);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("busInstanceName");
      writer.WriteValue(this.BusInstanceName);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("byteOffset");
      writer.WriteValue(this.ByteOffset);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("byteSize");
      writer.WriteValue(this.ByteSize);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("segmentID");
      writer.WriteValue(this.SegmentId);
      writer.WriteEndAttribute();
      // Null masks write no AccessMask children.
      if (AccessMasks != null)
      {
        foreach (var accessMask in AccessMasks)
        {
          accessMask.WriteXml(writer);
        }
      }
      writer.WriteEndElement();
    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
      return this.AccessMasks == null
               ? string.Format("SegmentId: {0}, ByteOffset: {1}, ByteSize: {2}, BusInstanceName: {3}, DriverName: {4}, Direction: {5}, MixedAccess: {6}, AccessMasks: {7}",
                               SegmentId, ByteOffset, ByteSize, BusInstanceName, DriverName, Direction, MixedAccess, "null")
               : string.Format("SegmentId: {0}, ByteOffset: {1}, ByteSize: {2}, BusInstanceName: {3}, DriverName: {4}, Direction: {5}, MixedAccess: {6}, AccessMasks: {7}",
                               SegmentId, ByteOffset, ByteSize, BusInstanceName, DriverName, Direction, MixedAccess, AccessMasks.Count);
    }
    #endregion

    /// <summary>
    /// A connection matches when driver, bus instance and direction agree and its first byte lies
    /// in [ByteOffset, ByteOffset + ByteSize). Only the first byte is checked, so a connection may
    /// run past the segment end.
    /// </summary>
    internal static List<IConnection> FindConnections(Segment segment, IEnumerable<IConnection> connections)
    {
      var resultConnections = new List<IConnection>();
      foreach (var connection in connections)
      {
        if (connection.Fieldbus.MemoryBank.Owner.Name != segment.DriverName)
          continue;

        if (connection.Fieldbus.MemoryBank.Name != segment.BusInstanceName)
          continue;

        if (connection.Fieldbus.Direction != segment.Direction)
          continue;

        var byteOffset = connection.Fieldbus.Offset >> 3;
        if (byteOffset < segment.ByteOffset)
          continue;

        if (byteOffset >= (segment.ByteOffset + segment.ByteSize))
          continue;

        resultConnections.Add(connection);
      }
      return resultConnections;
    }

    /// <summary>
    /// Returns the first matching segment in list order, or null when none matches. Unlike
    /// FindConnections, it does not compare Direction.
    /// </summary>
    internal static Segment FindSegment(List<Segment> segments, IConnection connection)
    {
      var byteOffset = connection.Fieldbus.Offset >> 3;
      var busInstanceName = connection.Fieldbus.MemoryBank.Name;
      var driverName = connection.Fieldbus.MemoryBank.Owner.Name;
      foreach (var segment in segments)
      {
        if (segment.DriverName != driverName)
          continue;

        if (segment.BusInstanceName != busInstanceName)
          continue;

        if (byteOffset < segment.ByteOffset)
          continue;

        if (byteOffset >= (segment.ByteOffset + segment.ByteSize))
          continue;

        return segment;
      }
      return null;
    }
  }
}
