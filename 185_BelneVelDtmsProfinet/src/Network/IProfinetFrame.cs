/*
 * A frame that reports its length and copies itself into a byte array at a given index.
 */
namespace BelneVel.Dtms.Profinet.Network
{
    public interface IProfinetFrame
    {
        int Length { get; }

        void CopyTo(byte[] data, int addr);
    }
}
