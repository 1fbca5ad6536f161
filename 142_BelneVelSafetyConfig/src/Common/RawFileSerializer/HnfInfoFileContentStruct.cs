/*
 * Holds three uint values, ProjCrcImg, BusNvCrcImg and SctlCrcImg, as auto-properties with no
 * logic.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
  using System;

  [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
  public struct HnfInfoFileContentStruct
  {
    public uint ProjCrcImg { get; set; }

    public uint BusNvCrcImg { get; set; }

    public uint SctlCrcImg { get; set; }
  }
}
