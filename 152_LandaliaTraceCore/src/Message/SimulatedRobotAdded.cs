/*
 * A message announcing that a simulated robot was added, with its id, robot and controller names,
 * channel configurations and serialized configuration. Recipients registered for this type receive
 * it when Send runs, and the private constructor keeps Send as the only way to create one.
 */
using System;
using Landalia.Trace.Core.Model;
using Landalia.Trace.Core.Model.Serialization;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class SimulatedRobotAdded
    {
        private SimulatedRobotAdded(Guid robotId, string robotName, string controllerName, ChannelConfiguration[] channels, Robot serializedConfiguration)
        {
            RobotId = robotId;
            RobotName = robotName;
            ControllerName = controllerName;
            Channels = channels;
            SerializedConfiguration = serializedConfiguration;
        }

        public Guid RobotId { get; }

        public string RobotName { get; }

        public string ControllerName { get; }

        public ChannelConfiguration[] Channels { get; }

        public Robot SerializedConfiguration { get; }

        /// <summary>
        /// Arguments are stored as passed, without any checks.
        /// </summary>
        public static void Send(IMessenger messenger, Guid robotId, string robotName, string controllerName, ChannelConfiguration[] channels, Robot serializedConfiguration)
        {
            messenger.Send(new SimulatedRobotAdded(robotId, robotName, controllerName, channels, serializedConfiguration));
        }
    }
}
