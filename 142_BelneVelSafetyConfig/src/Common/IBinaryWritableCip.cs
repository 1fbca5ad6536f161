namespace BelneVel.SafetyConfig.Common
{
    using System.IO;

    /// <summary>
    /// A binary writable object that also writes the data used for the CIP checksum.
    /// </summary>
    public interface IBinaryWritableCip : IBinaryWritable
    {
        /// <summary>
        /// Kept apart from WriteBinary, so the checksum input can differ from the stored form.
        /// </summary>
        void WriteBinaryForChecksum(BinaryWriter writer);
    }
}
