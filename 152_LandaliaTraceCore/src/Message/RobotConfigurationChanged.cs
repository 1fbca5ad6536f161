/*
 * A message carrying a robot id and its new serialized Robot configuration. The private
 * constructor makes Send the only way to create one, and Send dispatches it on the given
 * messenger.
 */
using System;
using Landalia.Trace.Core.Model.Serialization;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class RobotConfigurationChanged
    {
        private RobotConfigurationChanged(Guid robotId, Robot robotConfiguration)
        {
            RobotId = robotId;
            RobotConfiguration = robotConfiguration;
        }

        public Guid RobotId { get; }
        public Robot RobotConfiguration { get; }

        public static void Send(IMessenger messenger, Guid robotId, Robot robotConfiguration)
        {
            messenger.Send( new RobotConfigurationChanged(robotId, robotConfiguration));
        }
    }
}
