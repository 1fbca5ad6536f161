namespace BelneVel.SafetyConfig.Common
{
    using System.IO;

    /// <summary>
    /// An object that can be read from a binary stream.
    /// </summary>
    public interface IBinaryReadable
    {
        /// <summary>
        /// Reads this object's state from the reader's current position.
        /// </summary>
        void ReadBinary(BinaryReader reader);
    }
}
