/*
 * Packed device record of the bus PDI file with no padding between fields. It holds a 16-byte
 * GUID, four uint ids, three ushort address and offset fields, a 128-character name and a
 * communication count.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Device record of the bus PDI file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct BusPdiRecordStruct
    {
        /// <summary>
        /// Kept as 16 raw bytes, the size of a Guid, rather than as a Guid value.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] GuidNum;
        public uint VendorId;
        public uint ProductId;
        public uint Revision;
        public uint LandaliaNumber;
        public ushort AutoIncAddr;
        public ushort BusPdiInpOff;
        public ushort BusPdiOutOff;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceName;
        public ushort NumOfComm;
    }
}
