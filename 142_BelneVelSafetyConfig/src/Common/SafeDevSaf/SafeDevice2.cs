namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;
  using BelneVel.SafetyConfig.Common.BusConfiguration;

  /// <summary>
  /// Record of file version 2 (firmware 8.0 to 8.2), 4 bytes: 16-bit safety ID, flags, type.
  /// </summary>
  public class SafeDevice2 : SafeDevice
  {
    public SafeDevice2()
    {
    }

    public SafeDevice2(SafetyDevice device)
    {
      Fill(device);
    }

    public static SafeDevice2 Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      return new SafeDevice2
      {
        SafetyId = reader.ReadUInt16(),
        Flags = (DeviceFlags)reader.ReadByte(),
        Type = (DeviceType)reader.ReadByte()
      };
    }

    public override void WriteBinary(BinaryWriter writer)
    {
      writer.Write((ushort)SafetyId);
      writer.Write((byte)Flags);
      writer.Write((byte)Type);
    }
  }
}
