using System.IO;

namespace BelneVel.Dtms.Common.Interfaces
{
    /// <summary>
    /// An object that writes itself to a binary stream.
    /// </summary>
    public interface IBinaryWritable
    {
        void WriteBinary(BinaryWriter writer);
    }
}
