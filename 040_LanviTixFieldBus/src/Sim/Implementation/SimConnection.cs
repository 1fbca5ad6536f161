/*
 * Pairs two signals as a connection: either a simulator signal, made from a direction flag and an
 * index, with a given bus signal, or two component signals wrapped as one-bit booleans along with
 * the components that own them. A connection can be disconnected unless its second signal is an
 * action signal.
 */
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
using LanviTix.FieldBus.Sim.Interfaces;
using TelveVo.Create3D;
using IConnection = LanviTix.FieldBus.Interfaces.IConnection;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation
{
    internal class SimConnection : ISimConnection
    {
        public SimConnection(bool input, int index, ISignal signal)
        {
            SignalA = new SimSignal(input, index);
            SignalB = signal;
        }

        public SimConnection(TelveVo.Create3D.ISignal signalA, TelveVo.Create3D.ISignal signalB)
        {
            SignalA = new SimComponentSignal(signalA.Name, new DataType(Syritia.SignalConnection.IecType.BOOL, 1), signalA);
            SignalB = new SimComponentSignal(signalB.Name, new DataType(Syritia.SignalConnection.IecType.BOOL, 1), signalB);

            // The components are recorded only by this constructor, so connections built from a
            // flag and an index leave SimComponentA and SimComponentB null.
            SimComponentA = signalA.Node.Component;
            SimComponentB = signalB.Node.Component;
        }

        public bool Disconnectable => !(SignalB is ISimActionSignal);
        public ISignal SignalA { get; }
        public ISignal SignalB { get; }
        public ISimComponent SimComponentA { get; }
        public ISimComponent SimComponentB { get; }
    }
}
