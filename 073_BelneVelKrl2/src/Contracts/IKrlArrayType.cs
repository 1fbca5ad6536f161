/*
 * Array data type contract giving its element type, rank, an optional total size and the size of
 * each dimension.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlArrayType : IKrlDataType
    {
        IKrlDataType ElementType { get; }

        int Rank { get; }

        int? Size { get; }

        int GetSize(int dimension);
    }
}
