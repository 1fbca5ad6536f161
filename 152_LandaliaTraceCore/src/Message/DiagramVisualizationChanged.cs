/*
 * A message announcing a change to a robot's diagram view, carrying the robot id, the shown
 * channels, the kind of change and the settings of both axes. Because the constructor is private,
 * instances come only from Send, which builds one and hands it to the messenger for recipients
 * registered for this type.
 */
using System;
using System.Collections.Generic;
using Landalia.Trace.Core.Model;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class DiagramVisualizationChanged
    {
        private DiagramVisualizationChanged(
            Guid robotId,
            IEnumerable<Channel> channels,
            ConfigChangeType configChangeType,
            AxisSettings primaryAxisSettings,
            AxisSettings secondaryAxisSettings)
        {
            RobotId = robotId;
            Channels = channels;
            ConfigChangeType = configChangeType;
            PrimaryAxisSettings = primaryAxisSettings;
            SecondaryAxisSettings = secondaryAxisSettings;
        }

        public Guid RobotId { get; }
        public IEnumerable<Channel> Channels { get; }
        public ConfigChangeType ConfigChangeType { get; }
        public AxisSettings PrimaryAxisSettings { get; }
        public AxisSettings SecondaryAxisSettings { get; }

        /// <summary>
        /// Passes the arguments through without checking any of them for null.
        /// </summary>
        public static void Send(IMessenger messenger,
            Guid robotId,
            IEnumerable<Channel> channels,
            ConfigChangeType configChangeType,
            AxisSettings primaryAxisSettings,
            AxisSettings secondaryAxisSettings)
        {
            messenger.Send(new DiagramVisualizationChanged(robotId, channels, configChangeType, primaryAxisSettings, secondaryAxisSettings));
        }
    }
}
