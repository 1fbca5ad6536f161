namespace BelneVel.SafetyConfig.Common.RawFileSerializer
{
    using System;

    /// <summary>
    /// Content of the info file.
    /// </summary>
    [Obsolete("For portability, BinaryReader/BinaryWriter is recommended instead of Serializer!")]
    public struct InfoFileContentStruct
    {
        /// <summary>
        /// The only field, so the record is exactly one FileVersionStruct.
        /// </summary>
        public FileVersionStruct ConfigSoftwareVersion;
    }
}
