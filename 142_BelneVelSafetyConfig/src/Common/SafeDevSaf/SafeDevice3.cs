namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;
  using BelneVel.SafetyConfig.Common.BusConfiguration;

  /// <summary>
  /// Record of file version 3 (firmware 8.3 to 8.5), SafeDevSafFileManager.SafeDevRecord3Size
  /// bytes: safety ID, type and flags as 32-bit values.
  /// </summary>
  public class SafeDevice3 : SafeDevice
  {
    public SafeDevice3()
    {
    }

    public SafeDevice3(SafetyDevice device)
    {
      Fill(device);
    }

    public static SafeDevice3 Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      var record = new SafeDevice3();
      record.ReadFields(reader);
      return record;
    }

    public override void WriteBinary(BinaryWriter writer)
    {
      writer.Write(SafetyId);
      writer.Write((uint)Type);
      writer.Write((uint)Flags);
    }

    protected void ReadFields(BinaryReader reader)
    {
      SafetyId = reader.ReadUInt32();
      Type = (DeviceType)reader.ReadUInt32();
      Flags = (DeviceFlags)reader.ReadUInt32();
    }
  }
}
