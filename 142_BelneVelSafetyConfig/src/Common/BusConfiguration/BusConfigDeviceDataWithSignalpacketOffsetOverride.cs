/*
 * Adds settable DevInputOffset and DevOutputOffset to the device data and implements
 * IOverrideSignalPacketOffsets.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  public class BusConfigDeviceDataWithSignalpacketOffsetOverride : BusConfigDeviceData, IOverrideSignalPacketOffsets
  {
    public uint DevInputOffset { get; set; }

    public uint DevOutputOffset { get; set; }
  }
}
