/*
 * A message handing a robot's records and channels to listeners for a 3D view update. Only Send
 * creates it, and Send dispatches it on the given messenger to recipients registered for this
 * type.
 */
using System;
using System.Collections.Generic;
using Landalia.Trace.Core.Model;
using static Landalia.Trace.Core.Model.RecordStore.RecordCollection;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class Update3DVisualization
    {
        private Update3DVisualization(Guid robotId, IReadOnlyList<Record> records, IEnumerable<Channel> channels)
        {
            RobotId = robotId;
            Records = records;
            Channels = channels;
        }

        public Guid RobotId { get; }
        public IReadOnlyList<Record> Records { get; }
        public IEnumerable<Channel> Channels { get; }

        public static void Send(IMessenger messenger, Guid robotId, IReadOnlyList<Record> records, IEnumerable<Channel> channels)
        {
            messenger.Send(new Update3DVisualization(robotId, records, channels));
        }
    }
}
