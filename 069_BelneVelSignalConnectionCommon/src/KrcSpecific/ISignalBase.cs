using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Common base of the signals an adapter offers.
    /// </summary>
    public interface ISignalBase
    {
        IOType IOType { get; }
    }
}
