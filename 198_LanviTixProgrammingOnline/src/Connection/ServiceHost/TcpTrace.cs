/*
 * Draws a trace of the robot's TCP path as line segments in a helper component named
 * OnlineTcpTracePositions. The helper is attached under the robot's root node and reused if it
 * already exists. Each segment is drawn three times, offset by 2 along Z, into a line set chosen
 * by the segment's length, so longer jumps get a different colour. Clear empties the line sets but
 * keeps the helper component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    internal class TcpTrace
    {
        private readonly IApplication application;
        private readonly ISimComponent robotComponent;
        private ISimComponent tempComponent;
        private IDictionary<int, ILineSet> coloredLineSets;

        public TcpTrace(ISimComponent robotComponent, IApplication application)
        {
            this.robotComponent = robotComponent;
            this.application = application;
            coloredLineSets = new Dictionary<int, ILineSet>();
        }

        public void Clear()
        {
            if (coloredLineSets == null)
                return;
            foreach (var lineSet in coloredLineSets.Values)
                lineSet.Clear();
            coloredLineSets.Clear();
        }

        public void AddLine(Vector3 previousPosition, Vector3 currentPosition)
        {
            EnsureReadyScene();

            var dx = new Vector3 {X = 0, Y = 0, Z = 2};

            var d = currentPosition - previousPosition;

            var lineSet = GetLineSet(d.Length);

            lineSet.AddLine(previousPosition, currentPosition);
            lineSet.AddLine(Vector3.Subtract(previousPosition, dx), Vector3.Subtract(currentPosition, dx));
            lineSet.AddLine(Vector3.Add(previousPosition, dx), Vector3.Add(currentPosition, dx));

            lineSet.Update();
        }

        private void EnsureReadyScene()
        {
            // Setup runs only once; after Clear the component stays, so the existing dictionary is
            // reused and fills with new line sets.
            if (tempComponent != null)
                return;
            coloredLineSets = new Dictionary<int, ILineSet>();
            tempComponent = robotComponent.RootNode.Children.Select(n => n.Component)
                .FirstOrDefault(c => "OnlineTcpTracePositions".Equals(c?.Name));
            if (tempComponent != null)
                return;
            tempComponent = application.World.CreateComponent("OnlineTcpTracePositions");
            tempComponent.RootNode.AttachTo(robotComponent.RootNode);
            tempComponent.TransformationInWorld = Matrix.Identity;
        }

        private ILineSet GetLineSet(double distance)
        {
            // Segment length maps to a shade: (length - 10) * 8, clamped to 0..255, with values
            // below 50 set to 0. Example: 12 gives 16 and then 0, 20 gives 80, and 50 gives 320,
            // clamped to 255. Each distinct shade gets its own line set and material.
            var lineColorWhiteValue = (byte) Math.Min(Math.Max(0, distance - 10) * 8, 255);
            if (lineColorWhiteValue < 50)
                lineColorWhiteValue = 0;

            if (!coloredLineSets.ContainsKey(lineColorWhiteValue))
            {
                var newLineSet = (ILineSet) tempComponent.RootNode.Geometry.CreateGeometrySet(GeometrySetType.LineSet);
                newLineSet.Material = application.CreateMaterial($"g{lineColorWhiteValue}");
                newLineSet.Material.Color =
                    new Color(lineColorWhiteValue, 0, lineColorWhiteValue, 0);
                coloredLineSets[lineColorWhiteValue] = newLineSet;
            }

            return coloredLineSets[lineColorWhiteValue];
        }
    }
}
