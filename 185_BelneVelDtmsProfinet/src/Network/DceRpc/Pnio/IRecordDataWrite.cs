/*
 * Implementers return the byte payload for a record data write.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public interface IRecordDataWrite
    {
        byte[] Write();
    }
}
