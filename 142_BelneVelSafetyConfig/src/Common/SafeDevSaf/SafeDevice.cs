namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;
  using BelneVel.SafetyConfig.Common.BusConfiguration;

  /// <summary>
  /// One device record of SAFEDEV.SAF: safety ID, device type and the network flags. The record
  /// layout depends on the file version (see SafeDevice2, SafeDevice3, SafeDevice4).
  /// </summary>
  public abstract class SafeDevice : IBinaryWritable
  {
    [Flags]
    public enum DeviceFlags : byte
    {
      None = 0,
      Connected = 0x01,
      EmergencyStop = 0x02,
      OperatorSafety = 0x04,
      RoboTeam = 0x08,
      RoboTeamMaster = 0x10
    }

    public uint SafetyId { get; set; }

    public DeviceType Type { get; set; }

    public DeviceFlags Flags { get; set; }

    public abstract void WriteBinary(BinaryWriter writer);

    protected void Fill(SafetyDevice device)
    {
      SafetyId = device.SafetyId;
      Type = device.Type;
      Flags = (device.Connected ? DeviceFlags.Connected : DeviceFlags.None)
        | (device.EmergencyStop ? DeviceFlags.EmergencyStop : DeviceFlags.None)
        | (device.OperatorSafety ? DeviceFlags.OperatorSafety : DeviceFlags.None)
        | (device.RoboTeam ? DeviceFlags.RoboTeam : DeviceFlags.None)
        | (device.RoboTeamMaster ? DeviceFlags.RoboTeamMaster : DeviceFlags.None);
    }
  }
}
