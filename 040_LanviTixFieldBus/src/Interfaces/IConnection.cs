/*
 * A connection between two signals, each paired with a sim component, and whether it can be
 * disconnected.
 */
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IConnection
    {
        ISignal SignalA { get; }
        ISignal SignalB { get; }
        ISimComponent SimComponentA { get; }
        ISimComponent SimComponentB { get;  }
        bool Disconnectable { get; }
    }
}
