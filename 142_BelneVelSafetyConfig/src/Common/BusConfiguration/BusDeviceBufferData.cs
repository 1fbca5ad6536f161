/*
 * Describes one device buffer: a name that may be empty, a non-negative offset, and a user data
 * size. BusConfigReader passes bit offsets for EtherCAT buffers and 0 for its single-buffer
 * devices.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  using System;

  using BelneVel.CoreUtil.Attributes;


  public class BusDeviceBufferData
  {
    [UseAsMockUp]
    public BusDeviceBufferData([CanBeEmpty] string name, [Range(0, int.MaxValue)] int dataOffset)
    {
      // The name is checked before the offset, so a null name with a negative offset reports
      // ArgumentNullException.
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }

      Name = name;

      if (dataOffset < 0)
      {
        throw new ArgumentException("Argument 'dataOffset' must not be negative!");
      }

      DataOffset = dataOffset;
      // Without an explicit size, UserDataSize defaults to ushort.MaxValue. The three-argument
      // constructor overwrites it after the same checks, and 0 is allowed.
      UserDataSize = ushort.MaxValue;
    }

    public BusDeviceBufferData(
      [CanBeEmpty] string name,
      [Range(0, int.MaxValue)] int dataOffset,
      [CanBeZero] ushort userDataSize)
      : this(name, dataOffset)
    {
      UserDataSize = userDataSize;
    }

    [CanBeEmpty]
    public string Name { get; private set; }

    [Range(0, int.MaxValue)]
    public int DataOffset { get; private set; }

    [CanBeZero]
    public ushort UserDataSize { get; set; }

    public override string ToString()
    {
      return String.Format("Name: {0}, DataOffset: {1}, UserDataSize: {2}", Name, DataOffset, UserDataSize);
    }
  }
}
