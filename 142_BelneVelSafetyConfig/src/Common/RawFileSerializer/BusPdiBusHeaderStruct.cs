/*
 * Holds the header fields of one bus in the bus PDI file: its name, its driver id and how many
 * devices it has.
 */
namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Bus header of the bus PDI file.
    /// </summary>
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct BusPdiBusHeaderStruct
    {
        /// <summary>
        /// Marshaled as an inline buffer of at most 14 characters, so a longer bus name is cut to
        /// fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string BusName;
        public ushort BusDriverId;
        public ushort NumOfDevices;
    }
}
