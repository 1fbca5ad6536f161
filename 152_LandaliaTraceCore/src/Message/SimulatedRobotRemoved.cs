/*
 * A message carrying only the id of a removed simulated robot; Send creates it and dispatches it
 * on the given messenger.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class SimulatedRobotRemoved
    {
        public Guid Id { get; private set; }

        private SimulatedRobotRemoved(Guid id)
        {
            Id = id;
        }

        public static void Send(IMessenger messenger, Guid id)
        {
            messenger.Send(new SimulatedRobotRemoved(id));
        }
    }
}
