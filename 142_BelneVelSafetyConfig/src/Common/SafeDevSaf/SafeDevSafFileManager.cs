namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using BelneVel.CoreUtil.Misc;

  /// <summary>
  /// Writes SAFEDEV.SAF, the list of safety devices of the controller's safety network: common
  /// header (with the CRC of the rest), sub header with the safety configuration version and the
  /// device count, then one record per device in the layout of the file version.
  /// </summary>
  public static class SafeDevSafFileManager
  {
    public const string SafeDevFileName = "SAFEDEV.SAF";

    /// <summary>
    /// Size of a version 3 device record; the sub header has the same size.
    /// </summary>
    public const int SafeDevRecord3Size = 12;

    public static void GenerateSafeDeviceIdFile2(string path, List<SafetyDevice> devices, SafetyConfigVersion safetyConfigVersion)
    {
      Generate(path, 2u, devices?.Select(d => (SafeDevice)new SafeDevice2(d)), safetyConfigVersion);
    }

    public static void GenerateSafeDeviceIdFile3(string path, List<SafetyDevice> devices, SafetyConfigVersion safetyConfigVersion)
    {
      Generate(path, 3u, devices?.Select(d => (SafeDevice)new SafeDevice3(d)), safetyConfigVersion);
    }

    public static void GenerateSafeDeviceIdFile4(string path, List<SafetyDevice> devices, SafetyConfigVersion safetyConfigVersion)
    {
      Generate(path, 4u, devices?.Select(d => (SafeDevice)new SafeDevice4(d)), safetyConfigVersion);
    }

    private static void Generate(string path, uint version, IEnumerable<SafeDevice> records, SafetyConfigVersion safetyConfigVersion)
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new ArgumentNullException("path");
      }

      if (records == null)
      {
        throw new ArgumentNullException("devices");
      }

      if (safetyConfigVersion == null)
      {
        throw new ArgumentNullException("safetyConfigVersion");
      }

      List<SafeDevice> recordList = records.ToList();
      byte[] data;
      using (var stream = new MemoryStream())
      using (var writer = new BinaryWriter(stream))
      {
        new SafeFileSubHeader { SafetyConfigVersion = safetyConfigVersion, DeviceCount = (uint)recordList.Count }.WriteBinary(writer);
        foreach (SafeDevice record in recordList)
        {
          record.WriteBinary(writer);
        }

        writer.Flush();
        data = stream.ToArray();
      }

      var header = new SafeFileHeader
      {
        Version = version,
        DataLength = (uint)data.Length,
        Crc = Crc32Builder.CalculateCrc32(data),
        TimeStamp = DateTime.Now.Ticks
      };

      using (var writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
      {
        header.WriteBinary(writer);
        writer.Write(data);
      }
    }
  }
}
