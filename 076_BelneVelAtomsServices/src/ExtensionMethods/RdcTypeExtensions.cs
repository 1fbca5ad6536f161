using System;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for <see cref="RdcType"/>
  /// </summary>
  public static class RdcTypeExtensions
  {
    /// <summary>Gets the channel count.</summary>
    public static int PositionSensorChannelCount(this RdcType rdcType)
    {
      // Standard gives 8 channels and Micro gives 6. Any other value, including a newly added enum
      // member, throws, so each new type needs a case here.
      switch (rdcType)
      {
        case RdcType.Standard:
          return 8;
        case RdcType.Micro:
          return 6;
        default:
          throw new ArgumentOutOfRangeException(nameof(rdcType), rdcType, null);
      }
    }
  }
}
