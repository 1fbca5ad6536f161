namespace BelneVel.SafetyConfig.Common.SafeDevSaf
{
  using System;
  using System.IO;

  /// <summary>
  /// One device record of SAFEDEV.SAF: the device's GUID, safety ID, device type and the network
  /// flags, in the layout of the file version (see SafeDevice2, SafeDevice3, SafeDevice4). Every
  /// version starts with GUID (16 bytes), safety ID (UInt16), type (byte) and the flags (byte).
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

    public Guid DeviceGuid { get; set; }

    public ushort SafetyId { get; set; }

    /// <summary>The device type (<see cref="BusConfiguration.DeviceType"/> value).</summary>
    public byte Type { get; set; }

    public DeviceFlags Flags { get; set; }

    public bool Connected
    {
      get { return this.HasFlag(DeviceFlags.Connected); }
      set { this.SetFlag(DeviceFlags.Connected, value); }
    }

    public bool EmergencyStop
    {
      get { return this.HasFlag(DeviceFlags.EmergencyStop); }
      set { this.SetFlag(DeviceFlags.EmergencyStop, value); }
    }

    /// <summary>Operator protection (operator safety) is taken from this device.</summary>
    public bool OperatorProtection
    {
      get { return this.HasFlag(DeviceFlags.OperatorSafety); }
      set { this.SetFlag(DeviceFlags.OperatorSafety, value); }
    }

    public bool RoboTeam
    {
      get { return this.HasFlag(DeviceFlags.RoboTeam); }
      set { this.SetFlag(DeviceFlags.RoboTeam, value); }
    }

    public bool RoboTeamMaster
    {
      get { return this.HasFlag(DeviceFlags.RoboTeamMaster); }
      set { this.SetFlag(DeviceFlags.RoboTeamMaster, value); }
    }

    public virtual void WriteBinary(BinaryWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      writer.Write(this.DeviceGuid.ToByteArray());
      writer.Write(this.SafetyId);
      writer.Write(this.Type);
      writer.Write((byte)this.Flags);
    }

    protected virtual void ReadFields(BinaryReader reader)
    {
      this.DeviceGuid = new Guid(reader.ReadBytes(16));
      this.SafetyId = reader.ReadUInt16();
      this.Type = reader.ReadByte();
      this.Flags = (DeviceFlags)reader.ReadByte();
    }

    protected void Fill(SafetyDevice device)
    {
      this.DeviceGuid = device.DeviceGuid;
      this.SafetyId = checked((ushort)device.SafetyId);
      this.Type = (byte)device.Type;
      this.Flags = (device.Connected ? DeviceFlags.Connected : DeviceFlags.None)
        | (device.EmergencyStop ? DeviceFlags.EmergencyStop : DeviceFlags.None)
        | (device.OperatorSafety ? DeviceFlags.OperatorSafety : DeviceFlags.None)
        | (device.RoboTeam ? DeviceFlags.RoboTeam : DeviceFlags.None)
        | (device.RoboTeamMaster ? DeviceFlags.RoboTeamMaster : DeviceFlags.None);
    }

    private bool HasFlag(DeviceFlags flag)
    {
      return (this.Flags & flag) == flag;
    }

    private void SetFlag(DeviceFlags flag, bool value)
    {
      this.Flags = value ? this.Flags | flag : this.Flags & ~flag;
    }
  }
}
