using System.IO;

namespace BelneVel.Dtms.Common.Interfaces
{
    /// <summary>
    /// An object that reads itself from a binary stream.
    /// </summary>
    public interface IBinaryReadable
    {
        void ReadBinary(BinaryReader reader);
    }
}
