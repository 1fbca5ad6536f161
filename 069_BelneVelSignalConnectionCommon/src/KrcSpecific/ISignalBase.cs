using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Common base of the signals an adapter offers: each is an I/O signal of the signal connection
    /// (its direction, data type and bit width are read through IIOSignal).
    /// </summary>
    public interface ISignalBase : IIOSignal
    {
    }
}
