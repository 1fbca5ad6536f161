/*
 * Packed header of one record in the CRC file; its only field is the file name.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Record header of the CRC file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct CrcFileRecordHeaderStruct
    {
        /// <summary>
        /// Marshaled as a fixed buffer of 13 characters, so a name longer than that does not fit
        /// whole.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string FileName;
    }
}
