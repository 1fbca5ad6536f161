/*
 * Adapts the asynchronous Caliburn.Micro 5 handler to this class's synchronous Handle for a tuple
 * of a tech packet signal, two connectable signal wrappers and a signal.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    public sealed partial class UpdateTechPacketSignalCommand
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(Tuple<ISimTechPacketSignal, IConnectableSignalWrapper, IConnectableSignalWrapper, ISignal> message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
