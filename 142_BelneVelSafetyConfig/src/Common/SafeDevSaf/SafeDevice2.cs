namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// Record of file version 2: GUID, safety ID, type and flags (20 bytes).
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

      var record = new SafeDevice2();
      record.ReadFields(reader);
      return record;
    }
  }
}
