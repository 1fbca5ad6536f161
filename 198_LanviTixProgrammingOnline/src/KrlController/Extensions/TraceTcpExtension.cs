/*
 * Draws the robot flange's path in the 3D scene while a TCP-trace property on the KRL executor is
 * enabled. Changes to that property toggle Enabled. Controller position changes are queued to the
 * UI dispatcher, where SetPosition draws a segment from the robot's stored previous flange
 * position to the current one and then stores the current one. Segments go into line sets on a
 * child component named "OnlineTcpTracePositions", grouped by a color value derived from segment
 * length. The line sets are emptied on controller initialization, on controller disposal and on
 * Dispose.
 */
using Landalia.Logging;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.Programming.Online.Commands;
using TelveVo.Create3D;
using Point = TelveVo.Create3D.Vector3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace LanviTix.Programming.Online.KrlController.Extensions
{
    internal sealed class TraceTcpExtension : IKrlControllerExtension
    {
        private readonly IApplication application;
        private readonly ISimComponent component;
        private readonly Dispatcher dispatcher;
        private readonly PropertyMonitor propertyMonitor;
        private readonly IRenderService renderService;
        private readonly IRobotWrapper robot;
        /// <summary>
        /// Keys are the byte color value computed in GetLineSet, and each maps to one line set with
        /// a matching material.
        /// </summary>
        private Dictionary<int, ILineSet> coloredLineSets;
        private bool disposed;
        private IPositionData positionData;
        /// <summary>
        /// Stays null until EnsureReadyScene finds or creates the trace component. Nothing here
        /// sets it back to null.
        /// </summary>
        private ISimComponent tempComponent;

        public TraceTcpExtension(ISimComponent component, IRenderService renderService, IApplication application,
            Dispatcher dispatcher)
        {
            this.component = component ?? throw new ArgumentNullException("component");
            this.application = application ?? throw new ArgumentNullException("application");
            this.renderService = renderService ?? throw new ArgumentNullException("renderService");
            this.dispatcher = dispatcher ?? throw new ArgumentNullException("dispatcher");

            propertyMonitor = new PropertyMonitor(component.GetKrlExecutor());
            propertyMonitor.PropertyChanged += OnExecutorPropertyChanged;
            // The starting state comes from the executor's trace property, defaulting to false
            // when it isn't set.
            Enabled = component.GetKrlExecutor()
                .GetPropertyValue(TraceOnlineTcpCommand.PropertyName, false);
            robot = new SimRobot(component);
            coloredLineSets = new Dictionary<int, ILineSet>();

            Clear();
        }

        ~TraceTcpExtension()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
        }

        /// <summary>
        /// Unlike OnPositionChanged, this calls SetPosition directly on the calling thread after
        /// clearing the old trace.
        /// </summary>
        public void OnControllerInitialized(IKrlController controller)
        {
            positionData = controller.PositionData;
            positionData.PositionChanged += OnPositionChanged;

            var currentPosition = positionData.GetCurrentJointValues();
            if (currentPosition != null)
            {
                Clear();
                SetPosition(currentPosition);
            }
        }

        public void OnControllerDisposing(IKrlController controller)
        {
            positionData.PositionChanged -= OnPositionChanged;
            Clear();
        }

        public void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        public void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        public bool Enabled { get; set; }

        /// <summary>
        /// Each segment is drawn three times, at the path itself and offset by 2 down and up in Z.
        /// The color bucket depends on the segment's length.
        /// </summary>
        private void AddLine(Point currentPosition, Point previousPosition)
        {
            EnsureReadyScene();

            var offset = new Point
                {
                    X = 0,
                    Y = 0,
                    Z = 2
                };

            var distance = (currentPosition - previousPosition);
            var lines = GetLineSet(distance.Length);
            lines.AddLine(previousPosition, currentPosition);
            lines.AddLine(Point.Subtract(previousPosition, offset), Point.Subtract(currentPosition, offset));
            lines.AddLine(Point.Add(previousPosition, offset), Point.Add(currentPosition, offset));
            lines.Update();
        }

        /// <summary>
        /// Each line set's geometry is cleared before the map is emptied. The trace component is
        /// kept, so GetLineSet later creates new sets on the same component.
        /// </summary>
        private void Clear()
        {
            if (coloredLineSets == null)
            {
                return;
            }

            foreach (var geoSet in coloredLineSets.Values)
            {
                geoSet.Clear();
            }

            coloredLineSets.Clear();
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (positionData != null)
                    {
                        positionData.PositionChanged -= OnPositionChanged;
                    }

                    propertyMonitor.Dispose();
                    Clear();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// The trace component is created only once. An existing child of the robot's root node
        /// with the expected name is reused. Otherwise a new component is created, attached under
        /// the robot, and given an identity world transform.
        /// </summary>
        private void EnsureReadyScene()
        {
            if (tempComponent != null)
            {
                return;
            }

            coloredLineSets = new Dictionary<int, ILineSet>();
            tempComponent =
                component.RootNode.Children.Select(n => n.Component)
                    .FirstOrDefault(c => "OnlineTcpTracePositions".Equals(c?.Name));

            if (tempComponent == null)
            {
                tempComponent = application.World.CreateComponent("OnlineTcpTracePositions");
                tempComponent.RootNode.AttachTo(component.RootNode);
                tempComponent.TransformationInWorld = Matrix.Identity;
            }
        }

        /// <summary>
        /// The color value is (distance − 10) × 8, clamped to 0–255 and cast to byte, with anything
        /// under 50 forced to 0. For example, 15 gives 40, which becomes 0; 20 gives 80; and 50
        /// gives 320, which becomes 255.
        /// </summary>
        private ILineSet GetLineSet(double distance)
        {
            var colorgradiant = (byte) Math.Min(Math.Max(0, distance - 10) * 8, 255d);

            if (colorgradiant < 50)
            {
                colorgradiant = 0;
            }

            if (!coloredLineSets.ContainsKey(colorgradiant))
            {
                var lines = (ILineSet) tempComponent.RootNode.Geometry.CreateGeometrySet(GeometrySetType.Line);
                lines.Material = application.CreateMaterial($"g{colorgradiant}");
                lines.Material.Color = new Color(colorgradiant, 0, colorgradiant, 0);
                coloredLineSets[colorgradiant] = lines;
            }

            return coloredLineSets[colorgradiant];
        }

        /// <summary>
        /// The flag is re-read from the executor whenever the trace property changes.
        /// </summary>
        private void OnExecutorPropertyChanged(object sender, PropertyEventArgs args)
        {
            if (args.Property.Name == TraceOnlineTcpCommand.PropertyName)
            {
                Enabled = robot.Component.GetKrlExecutor()
                    .GetPropertyValue(TraceOnlineTcpCommand.PropertyName, false);
            }
        }

        /// <summary>
        /// Positions are queued only while tracing is enabled.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs args)
        {
            if (Enabled)
            {
                dispatcher.BeginInvoke(new Action<JointValues>(SetPosition), positionData.GetCurrentJointValues());
            }
        }

        // this method has to be run by the main UI thread
        private void SetPosition(JointValues position)
        {
            // Enabled is checked again because it can change between queuing and execution.
            if (!Enabled)
            {
                return;
            }

            // There is no catch, so exceptions propagate, but a render is requested in every case.
            try
            {
                var currentPosition = robot.GetCurrentFlangePosition();
                var previousPosition = robot.PreviousPosition;

                // The flange positions come from robot, not from the position argument. On the
                // first call there is no previous position, so nothing is drawn and only the
                // current position is stored.
                if (currentPosition.HasValue && previousPosition.HasValue)
                {
                    AddLine(currentPosition.Value, previousPosition.Value);
                }

                if (currentPosition.HasValue)
                {
                    robot.SetPreviousPosition(currentPosition.Value);
                }
            }
            finally
            {
                renderService.RequestRender();
            }
        }
    }
}
