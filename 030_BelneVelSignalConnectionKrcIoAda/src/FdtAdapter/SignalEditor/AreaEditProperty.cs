/*
 * Names the editable properties of a signal editor area, numbered 0 to 9, including the connected
 * signal's kind and name.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    public enum AreaEditProperty
    {
        None =              0,
        Signal =            1,
        SignalKind =        2,
        Name =              3,
        DragBitLength =     4,
        BitLength =         5,
        Swap =              6,
        ConnectedSignal =   7,
        ConnectedSignalKind = 8,
        ConnectedName =     9
    }
}
