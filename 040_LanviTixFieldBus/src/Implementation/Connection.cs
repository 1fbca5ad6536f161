/*
 * Holds a fixed pairing of two signals, each with a component, set once in the constructor. The
 * connection always reports itself as disconnectable.
 */
using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Implementation
{
    public class Connection : IConnection
    {
        public Connection(ISignal signalA, ISimComponent simComponentA, ISignal signalB, ISimComponent simComponentB)
        {
            SignalA = signalA;
            SignalB = signalB;
            SimComponentA = simComponentA;
            SimComponentB = simComponentB;
        }

        public bool Disconnectable => true;

        public ISignal SignalA { get; }

        public ISignal SignalB { get; }

        public ISimComponent SimComponentA { get; }

        public ISimComponent SimComponentB { get; }
    }
}
