/*
 * A message carrying only the id of a selected simulated robot; Send creates it and dispatches it
 * on the given messenger.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class SimulatedRobotSelected
    {
        public Guid Id { get; private set; }

        private SimulatedRobotSelected(Guid id)
        {
            Id = id;
        }

        public static void Send(IMessenger messenger, Guid id)
        {
            messenger.Send(new SimulatedRobotSelected(id));
        }
    }
}
