/*
 * A message carrying a robot id and an array of recorded values for that robot; Send is the only
 * way to build it, and it dispatches the message at once.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class RotateRobot
    {
        private RotateRobot(Guid robotId, double[] recordedValues)
        {
            RobotId = robotId;
            RecordedValues = recordedValues;

        }

        public Guid RobotId { get; }

        public double[] RecordedValues { get; }

        public static void Send(IMessenger messenger, Guid robotId, double[] recordedValues)
        {
            messenger.Send(new RotateRobot(robotId, recordedValues));
        }
    }
}
