namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// The sub header of SAFEDEV.SAF: the safety configuration version the file was built for and
  /// the number of device records that follow.
  /// </summary>
  public class SafeFileSubHeader : IBinaryWritable
  {
    public SafetyConfigVersion SafetyConfigVersion { get; set; }

    public uint DeviceCount { get; set; }

    public static SafeFileSubHeader Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      return new SafeFileSubHeader
      {
        SafetyConfigVersion = SafetyConfigVersion.Read(reader),
        DeviceCount = reader.ReadUInt32()
      };
    }

    public void WriteBinary(BinaryWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      SafetyConfigVersion.WriteBinary(writer);
      writer.Write(DeviceCount);
    }
  }
}
