namespace BelneVel.SafetyConfig.Common
{
    using System.IO;

    /// <summary>
    /// An object that can be written to a binary stream.
    /// </summary>
    public interface IBinaryWritable
    {
        /// <summary>
        /// Writes this object's state at the writer's current position.
        /// </summary>
        void WriteBinary(BinaryWriter writer);
    }
}
