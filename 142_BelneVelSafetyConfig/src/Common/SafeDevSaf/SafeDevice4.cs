namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// Record of file version 4: the version 2 fields, the first F-parameter flag byte, the safe
  /// input and output lengths (UInt16 each) and a reserved UInt16 (27 bytes).
  /// </summary>
  public class SafeDevice4 : SafeDevice
  {
    public SafeDevice4()
    {
    }

    public SafeDevice4(SafetyDevice device)
    {
      Fill(device);
    }

    public byte FPrmFlag1 { get; set; }

    public ushort InputLength { get; set; }

    public ushort OutputLength { get; set; }

    public ushort Reserved { get; set; }

    public static SafeDevice4 Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      var record = new SafeDevice4();
      record.ReadFields(reader);
      return record;
    }

    public override void WriteBinary(BinaryWriter writer)
    {
      base.WriteBinary(writer);
      writer.Write(this.FPrmFlag1);
      writer.Write(this.InputLength);
      writer.Write(this.OutputLength);
      writer.Write(this.Reserved);
    }

    protected override void ReadFields(BinaryReader reader)
    {
      base.ReadFields(reader);
      this.FPrmFlag1 = reader.ReadByte();
      this.InputLength = reader.ReadUInt16();
      this.OutputLength = reader.ReadUInt16();
      this.Reserved = reader.ReadUInt16();
    }
  }
}
