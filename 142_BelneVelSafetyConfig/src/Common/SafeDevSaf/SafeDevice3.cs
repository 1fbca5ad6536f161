/*
 * Read builds an empty record and lets the ReadFields override fill the shared fields and then its
 * own, while WriteBinary writes the same fields in the same order, so the two must change
 * together.
 */
namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// Record of file version 3: the version 2 fields, the safe input and output lengths (UInt16
  /// each), a reserved byte and a reserved UInt16 (27 bytes).
  /// </summary>
  public class SafeDevice3 : SafeDevice
  {
    public SafeDevice3()
    {
    }

    public SafeDevice3(SafetyDevice device)
    {
      // Fill copies only the shared fields; the input and output lengths and both reserved values
      // stay zero until they are set.
      Fill(device);
    }

    public ushort InputLength { get; set; }

    public ushort OutputLength { get; set; }

    public byte Reserved1 { get; set; }

    public ushort Reserved2 { get; set; }

    public static SafeDevice3 Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      var record = new SafeDevice3();
      // ReadFields is virtual, so this call also reads the seven bytes that follow the shared
      // fields.
      record.ReadFields(reader);
      return record;
    }

    public override void WriteBinary(BinaryWriter writer)
    {
      base.WriteBinary(writer);
      // Order and widths must match ReadFields: two UInt16 lengths, one byte, then one UInt16.
      writer.Write(this.InputLength);
      writer.Write(this.OutputLength);
      writer.Write(this.Reserved1);
      writer.Write(this.Reserved2);
    }

    protected override void ReadFields(BinaryReader reader)
    {
      base.ReadFields(reader);
      this.InputLength = reader.ReadUInt16();
      this.OutputLength = reader.ReadUInt16();
      this.Reserved1 = reader.ReadByte();
      this.Reserved2 = reader.ReadUInt16();
    }
  }
}
