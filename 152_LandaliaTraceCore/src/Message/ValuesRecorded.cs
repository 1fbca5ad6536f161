/*
 * A message carrying one recorded sample for a robot: a timestamp and the values taken at that
 * moment. Send is the only way to build it, and it dispatches the message on the given messenger.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class ValuesRecorded
    {
        private ValuesRecorded(Guid robotId, double timeStamp, double[] values)
        {
            RobotId = robotId;
            TimeStamp = timeStamp;
            Values = values;
        }

        public Guid RobotId { get; }

        public double TimeStamp { get; }

        public double[] Values { get; }

        public static void Send(IMessenger messenger, Guid robotId, double timeStamp, double[] values)
        {
            messenger.Send(new ValuesRecorded(robotId, timeStamp, values));
        }
    }
}
