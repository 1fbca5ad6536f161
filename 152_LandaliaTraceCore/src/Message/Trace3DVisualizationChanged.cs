/*
 * A message telling listeners whether a robot's 3D trace visualization is active and which color
 * it uses, with Color taken from ChannelVisualization. The private constructor leaves Send as the
 * only way to create and dispatch it.
 */
using System;
using static Landalia.Trace.Core.Model.ChannelVisualization;
using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core.Message
{
    public class Trace3DVisualizationChanged
    {
        private Trace3DVisualizationChanged(Guid robotId, bool is3DVisualizationActive, Color color3DVisualization)
        {
            RobotId = robotId;
            Is3DVisualizationActive = is3DVisualizationActive;
            Color3DVisualization = color3DVisualization;
        }

        public Guid RobotId { get; }
        public bool Is3DVisualizationActive { get;  }
        public Color Color3DVisualization { get; }

        public static void Send(IMessenger messenger, Guid robotId, bool is3DVisualizationActive,
            Color color3DVisualization)
        {
            messenger.Send(new Trace3DVisualizationChanged(robotId, is3DVisualizationActive, color3DVisualization));
        }
    }
}
