/*
 * Pairs a FileVersionStruct with a uint device count, as two auto-properties with no logic.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
  using System;

  [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
  public struct SafeDevSubHeaderStruct
  {
    public FileVersionStruct SafetyConfigVersion { get; set; }
    public uint DeviceCount { get; set; }
  }
}
