namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sub header of the bus PDI file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct BusPdiSubHeaderStruct
    {
        /// <summary>
        /// Field order is file order; Pack = 1 leaves no padding before NumOfBusses.
        /// </summary>
        public FileVersionStruct SafetyConfigVersion;
        public uint NumOfBusses;
    }
}
