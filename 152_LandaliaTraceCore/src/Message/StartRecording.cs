/*
 * A message that starts recording for one robot, carrying its id, robot and controller names, a
 * TCP position offset and the channel configurations to record. Only Send can create it; Send
 * builds the message and passes it to the messenger, which delivers it to recipients registered
 * for this type.
 */
using System;
using Landalia.Trace.Core.Model;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class StartRecording
    {
        private StartRecording(Guid robotId, 
                               string robotName,
                               string controllerName,
                               int tcpPositionOffset,
                               ChannelConfiguration[] channelConfigurations)
        {
            RobotId = robotId;
            RobotName = robotName;
            ControllerName = controllerName;
            TcpPositionOffset = tcpPositionOffset;
            ChannelConfigurations = channelConfigurations;
        }

        public Guid RobotId { get; }

        public string RobotName { get; }

        public string ControllerName { get; }

        /// <summary>
        /// Stored as passed; no range is checked.
        /// </summary>
        public int TcpPositionOffset { get; }

        public ChannelConfiguration[] ChannelConfigurations { get; }

        public static void Send(IMessenger messenger, 
                                Guid robotId,
                                string robotName,
                                string controllerName,
                                int tcpPositionOffset,
                                ChannelConfiguration[] channelConfigurations)
        {
            messenger.Send(new StartRecording(robotId,robotName, controllerName, tcpPositionOffset, channelConfigurations));
        }
    }
}
