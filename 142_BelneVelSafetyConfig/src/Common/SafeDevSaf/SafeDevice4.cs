namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// Record of file version 4 (firmware 8.6 and later): the version 3 record followed by the
  /// device GUID.
  /// </summary>
  public class SafeDevice4 : SafeDevice3
  {
    public SafeDevice4()
    {
    }

    public SafeDevice4(SafetyDevice device)
      : base(device)
    {
      DeviceGuid = device.DeviceGuid;
    }

    public Guid DeviceGuid { get; set; }

    public static new SafeDevice4 Read(BinaryReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      var record = new SafeDevice4();
      record.ReadFields(reader);
      record.DeviceGuid = new Guid(reader.ReadBytes(16));
      return record;
    }

    public override void WriteBinary(BinaryWriter writer)
    {
      base.WriteBinary(writer);
      writer.Write(DeviceGuid.ToByteArray());
    }
  }
}
