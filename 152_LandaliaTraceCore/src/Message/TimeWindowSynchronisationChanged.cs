/*
 * A message carrying a robot id and whether 3D synchronisation of the time window is enabled for
 * it; only Send creates it and dispatches it on the given messenger.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class TimeWindowSynchronisationChanged
    {
        private TimeWindowSynchronisationChanged(Guid robotId, bool is3DSyncEnabled)
        {
            RobotId = robotId;
            Is3DSyncEnabled = is3DSyncEnabled;
        }

        public Guid RobotId { get; }

        public bool Is3DSyncEnabled { get; }

        public static void Send(IMessenger messenger, Guid robotId, bool is3DSyncEnabled)
        {
            messenger.Send(new TimeWindowSynchronisationChanged(robotId, is3DSyncEnabled));
        }
    }
}
