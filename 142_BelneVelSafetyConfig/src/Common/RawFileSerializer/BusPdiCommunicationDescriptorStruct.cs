/*
 * Fixed-layout record that pairs a communication id with device input and output offsets. Pack = 1
 * means the three ushort fields fill exactly 6 bytes with no padding.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Communication descriptor of the bus PDI file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct BusPdiCommunicationDescriptorStruct
    {
        public ushort CommId;
        public ushort DevInpOff;
        public ushort DevOutOff;
    }
}
