/*
 * Broad numeric families of IEC types, used to choose a type by bit width.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.AAdapter
{
    internal enum SignalClass
    {
        Unknown = 0,
        Signed = 1,
        Unsigned = 2,
        Digital = 3,
        Float = 4
    }
}
