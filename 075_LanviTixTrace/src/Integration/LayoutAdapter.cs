/*
 * Connects a 3D simulation world to a trace messaging layer and keeps one RobotAdapter per robot
 * component in the world. World events (components added or removed, selection, solution saving,
 * theme) and messenger messages are handled here; RobotAdapter instances are matched by robot id.
 * While trace is enabled, simulation state transitions drive recording: a start rebuilds the
 * layout schema, resets the adapters, announces recording and begins a self-rescheduling Tick that
 * sends sampled values. Reset3DVisualization and Update3DVisualization messages carry those
 * records back, and they are written as line points into one shared, named layout schema before a
 * render is requested.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using LanviTix.Trace.Integration;
using LanviTix.ProgrammingCore;
using Landalia.Trace.Core;
using Landalia.Trace.Core.Message;
using Landalia.Trace.Core.Model;
using static Landalia.Trace.Core.Model.ChannelVisualization;
using static Landalia.Trace.Core.Model.RecordStore;
using static Landalia.Trace.Core.Model.RecordStore.RecordCollection;
using Landalia.Trace.Core.Model.Serialization;
using Channel = Landalia.Trace.Core.Model.Channel;
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using TelveVo.Create3D;
using static BelneVel.AtomsServices.AtomModelExtensions;
using Color = Landalia.Trace.Core.Model.ChannelVisualization.Color;

namespace LanviTix.Trace.Integration
{
    /// <summary>
    /// Each IRecipient interface matches one Receive overload below; the constructor's RegisterAll
    /// call subscribes them all at once.
    /// </summary>
    public class LayoutAdapter : IRecipient<RotateRobot>, IRecipient<Reset3DVisualization>, IRecipient<Update3DVisualization>, 
        IRecipient<TraceEnabled>, IRecipient<TraceDisabled>, IRecipient<Trace3DVisualizationChanged>, IRecipient<RobotConfigurationChanged>
    {
        private readonly IMessenger messenger;
        private readonly IApplication application;
        private readonly IRenderService renderService;
        private readonly ISelectionManager selectionManager;
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly ISimulationControl simulationControl;
        /// <summary>
        /// Filled by RobotAdded and emptied by ComponentRemoving; lookups take the first match, so
        /// an id shared by two adapters resolves to the one added earlier.
        /// </summary>
        private readonly List<RobotAdapter> robots = new List<RobotAdapter>();
        private readonly double samplingInterval = 0.012; // 12ms --> 83 Hz
        /// <summary>
        /// Written as the thickness property of every point that RenderTcpPositions creates or
        /// overwrites.
        /// </summary>
        private readonly double lineThickness = 3;
        /// <summary>
        /// Layout item looked up by this name in GetLayoutSchema and created there if none exists.
        /// </summary>
        private readonly string schemaName = "trace_schema";
        /// <summary>
        /// Component found or created under this name; CreateLayoutSchema attaches the schema to
        /// its root node.
        /// </summary>
        private readonly string schemaComponentName = "trace_schema_component";
        private readonly int[] schemaPropertyIndices = new int[] { 0, 1, 2, 3 };  // 0==position, 1==thickness, 2=visibility, 3=color

        /// <summary>
        /// Every dependency is required. After storing them, the constructor hooks world,
        /// selection, solution and theme events and registers for messages, so handlers can run as
        /// soon as it returns.
        /// </summary>
        public LayoutAdapter(IMessenger messenger, IApplication application, IRenderService renderService, ISelectionManager selectionManager, 
            ISyritiaComponentFramework componentFramework, ISimulationControl simulationControl)
        {
            this.messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.renderService = renderService ?? throw new ArgumentNullException(nameof(renderService));
            this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
            this.componentFramework = componentFramework ?? throw new ArgumentNullException(nameof(componentFramework));
            this.simulationControl = simulationControl ?? throw new ArgumentNullException(nameof(simulationControl));

            // Saving the solution writes each robot's serialized configuration; see
            // SolutionSaving.
            componentFramework.GetService<IObjectStore>().Solution.SolutionSaving += SolutionSaving;
            application.World.ComponentAdded += ComponentAdded;
            application.World.ComponentRemoving += ComponentRemoving;
            selectionManager.SelectionChanged += SelectionChanged;
            ApplicationTheme.ThemeChanged += ApplicationThemeChanged;

            messenger.RegisterAll(this);
        }

        /// <summary>
        /// Skipped while the simulation is running; otherwise the adapter poses the robot from the
        /// recorded values, and a render is requested so the new pose shows.
        /// </summary>
        public void Receive(RotateRobot message)
        {
            if (application.Simulation.IsRunning)
            {
                return;
            }

            var robot = FindRobotAdapter(message.RobotId);
            if (robot != null)
            {
                robot.RotateRobot(message.RecordedValues);
                renderService.RequestRender();
            }
        }

        #region IRecipient<Reset3DVisualization>
        /// <summary>
        /// A reset rewrites points from index 0, so the incoming record list fully defines the
        /// drawn line.
        /// </summary>
        public void Receive(Reset3DVisualization message) => RenderTcpPositions(message.RobotId, message.Records, message.Channels, true);
        /// <summary>
        /// An update only touches points at or beyond the current schema count, and is dropped
        /// entirely when it carries no channels.
        /// </summary>
        public void Receive(Update3DVisualization message)
        {
            if (!message.Channels.Any())
            {
                return;
            }
            RenderTcpPositions(message.RobotId, message.Records, message.Channels, false);
        }

        /// <summary>
        /// Rebuilding the schema clears all drawn points; detaching the state handler stops later
        /// simulation runs from starting a recording.
        /// </summary>
        public void Receive(TraceDisabled message)
        {
            CreateLayoutSchema();
            simulationControl.SimulationStateChanged -= SimulationStateChanged;
        }

        /// <summary>
        /// Attaches the handler that turns simulation state transitions into recording messages.
        /// </summary>
        public void Receive(TraceEnabled message) => simulationControl.SimulationStateChanged += SimulationStateChanged;

        /// <summary>
        /// Only settings that differ from the adapter's current values are applied, and each one
        /// rewrites every point in the shared schema, whichever robot produced it.
        /// </summary>
        public void Receive(Trace3DVisualizationChanged message)
        {
            var robot = FindRobotAdapter(message.RobotId);
            if (robot != null)
            {
                if (robot.Is3DVisualizationVisible != message.Is3DVisualizationActive)
                {
                    robot.Is3DVisualizationVisible = message.Is3DVisualizationActive;
                    ChangeSchemaVisibility(message.Is3DVisualizationActive);
                }

                if (robot.ColorOf3DVisualization != message.Color3DVisualization)
                {
                    robot.ColorOf3DVisualization = message.Color3DVisualization;
                    RecolorSchema(message.Color3DVisualization.AsVector());
                }
            }
        }

        /// <summary>
        /// Missing limits on the incoming primary channel group are filled from the same-named
        /// group of the configuration stored so far, and then the incoming configuration replaces
        /// it. Example: incoming UpperLimitValue null, stored 5, so the incoming one becomes 5;
        /// with no stored configuration it stays null.
        /// </summary>
        public void Receive(RobotConfigurationChanged message)
        {
            var robot = FindRobotAdapter(message.RobotId);
            if (robot != null)
            {
                ChannelGroup serializedConfigChannelGroup = message.RobotConfiguration.ChannelGroups.FirstOrDefault(c => c.Name == message.RobotConfiguration.PrimaryGroupName);
                if (serializedConfigChannelGroup != null && serializedConfigChannelGroup.UpperLimitValue == null)
                {
                    serializedConfigChannelGroup.UpperLimitValue = robot.SerializedConfiguration?.ChannelGroups.FirstOrDefault(c => c.Name == message.RobotConfiguration.PrimaryGroupName)?.UpperLimitValue;
                }
                if (serializedConfigChannelGroup != null && serializedConfigChannelGroup.LowerLimitValue == null)
                {
                    serializedConfigChannelGroup.LowerLimitValue = robot.SerializedConfiguration?.ChannelGroups.FirstOrDefault(c => c.Name == message.RobotConfiguration.PrimaryGroupName)?.LowerLimitValue;
                }
                robot.SerializedConfiguration = message.RobotConfiguration;
            }
        }
        #endregion

        /// <summary>
        /// Returns null for an unknown id; the callers then ignore the message.
        /// </summary>
        private RobotAdapter FindRobotAdapter(Guid robotId) => robots.FirstOrDefault(r => r.RobotId == robotId);

        /// <summary>
        /// Sets property 3, the line color index chosen in CreateLayoutSchema, on every point, then
        /// commits with Update and requests a render. It does nothing when the named layout item is
        /// not a property list or holds no points.
        /// </summary>
        private void RecolorSchema(Vector3 color)
        {
            if (!(GetLayoutSchema() is ILayoutSchemaPropertyList schemaPropertyList))
            {
                return;
            }

            // avoid coloring empty schema
            if (schemaPropertyList.DataCount == 0)
            {
                return;
            }

            for (int i = 0; i < schemaPropertyList.DataCount; i++)
            {
                schemaPropertyList.SetSchemaValue(i, 3, color);
            }

            schemaPropertyList.Update();
            renderService.RequestRender();
        }

        /// <summary>
        /// Same pattern as RecolorSchema, but writes property 2, the line visibility index, on
        /// every point.
        /// </summary>
        private void ChangeSchemaVisibility(bool isVisible)
        {
            if (!(GetLayoutSchema() is ILayoutSchemaPropertyList schemaPropertyList))
            {
                return;
            }

            // avoid updating empty schema
            if (schemaPropertyList.DataCount == 0)
            {
                return;
            }

            for (int i = 0; i < schemaPropertyList.DataCount; i++)
            {
                schemaPropertyList.SetSchemaValue(i, 2, isVisible);
            }

            schemaPropertyList.Update();
            renderService.RequestRender();
        }

        /// <summary>
        /// Mirrors one robot's records into the schema, one point per record. A full update
        /// overwrites from index 0; otherwise the loop starts at the current count and only
        /// appends. Example: 10 points and 12 records with a partial update add indices 10 and 11,
        /// while a full update overwrites 0 to 9 and then adds 10 and 11.
        /// </summary>
        private void RenderTcpPositions(Guid robotId, IReadOnlyList<RecordCollection.Record> records, IEnumerable<Channel> channels, bool isFullUpdateRequested)
        {
            if (!(GetLayoutSchema() is ILayoutSchemaPropertyList schemaPropertyList))
            {
                return;
            }

            RobotAdapter robot = robots.FirstOrDefault(r => r.RobotId == robotId);
            if (robot != null)
            {
                // Trims from the end so the point count never exceeds the records: with 15 points
                // and 12 records, 3 entries starting at index 12 are removed.
                if (schemaPropertyList.DataCount > records.Count)
                {
                    schemaPropertyList.RemoveSchemaEntries(records.Count, schemaPropertyList.DataCount - records.Count);
                }

                // The TCP x, y and z are three consecutive values in each record, starting at the
                // adapter's offset.
                int tcpPositionOffset = robot.TcpPositionOffset;
                int offsetY = robot.TcpPositionOffset + 1;
                int offsetZ = robot.TcpPositionOffset + 2;
                for (int i = isFullUpdateRequested ? 0 : schemaPropertyList.DataCount; i < records.Count; i++)
                {
                    double[] values = records[i].Values;
                    // Element order must match schemaPropertyIndices and the order in which
                    // CreateLayoutSchema creates the properties.
                    object[] schemaPointData = new object[]
                    {
                        new Vector3(values[tcpPositionOffset], values[offsetY], values[offsetZ]),
                        lineThickness,
                        robot.Is3DVisualizationVisible,
                        GetColor(channels, values, robot.ColorOf3DVisualization).AsVector()
                    };

                    // Indices below the current count are overwritten in place; any others are
                    // inserted.
                    if (i < schemaPropertyList.DataCount)
                    {
                        schemaPropertyList.SetSchemaValues(i, schemaPropertyIndices, schemaPointData);
                    }
                    else
                    {
                        schemaPropertyList.InsertSchemaValues(i, schemaPointData);
                    }
                }

                schemaPropertyList.Update();
                renderService.RequestRender();
            }
        }

        /// <summary>
        /// Only the first channel's visualization picks the mode. With no channels, or a first
        /// visualization that is not Ranges, the robot's own color is used; otherwise every channel
        /// is checked against that one Ranges setting.
        /// </summary>
        private Color GetColor(IEnumerable<Channel> channels, double[] values, Color defaultColor)
        {
            if (!(channels.FirstOrDefault()?.Visualization is Ranges rangesVisualization))
            {
                return defaultColor;
            }

            return GetColor(channels.Select(c => c.Configuration), rangesVisualization, values);
        }

        /// <summary>
        /// Reads the record value at each configuration's index. The lower check runs first: if the
        /// minimum is below Lower.Limit and the lower color differs from the line color, that color
        /// wins. Otherwise the maximum is compared with Upper.Limit in the same way, and if neither
        /// applies the line color is returned. Example: values 2 and 9 with limits 3 and 8 give the
        /// lower color; if the lower color equals the line color, they give the upper color.
        /// </summary>
        private Color GetColor(IEnumerable<ChannelConfiguration> configurations, Ranges rangesVisualization, double[] values)
        {
            var configurationByValues = configurations.Select(c => values[c.Index]).ToList();
            if (configurationByValues.Any() && configurationByValues.Min() < rangesVisualization.Lower.Limit && rangesVisualization.Lower.Color != rangesVisualization.LineColor)
            {
                return rangesVisualization.Lower.Color;
            }

            if (configurationByValues.Any() && configurationByValues.Max() > rangesVisualization.Upper.Limit && rangesVisualization.Upper.Color != rangesVisualization.LineColor)
            {
                return rangesVisualization.Upper.Color;
            }

            return rangesVisualization.LineColor;
        }

        /// <summary>
        /// An existing item with this name may be of another type, which is why each caller checks
        /// for ILayoutSchemaPropertyList.
        /// </summary>
        private ILayoutItem GetLayoutSchema() => application.World.LayoutItems.FirstOrDefault(l => l.Name == schemaName) ?? application.World.CreateLayoutItem<ILayoutSchemaPropertyList>(schemaName);
        private ISimComponent GetSchemaComponent() => application.World.Components.FirstOrDefault(c => c.Name == schemaComponentName) ?? application.World.CreateComponent(schemaComponentName);

        /// <summary>
        /// Clears the schema and redefines its four properties in the order position, thickness,
        /// visibility, color. The index assignments that follow must match this order and the
        /// indices that RenderTcpPositions, ChangeSchemaVisibility and RecolorSchema use. The
        /// schema is also marked non-persistent.
        /// </summary>
        private void CreateLayoutSchema()
        {
            if (!(GetLayoutSchema() is ILayoutSchemaPropertyList schemaPropertyList))
            {
                return;
            }

            schemaPropertyList.Clear();
            schemaPropertyList.Node = GetSchemaComponent().RootNode;
            schemaPropertyList.CreateSchemaProperty(typeof(Vector3), "Position");
            schemaPropertyList.CreateSchemaProperty(typeof(double), "Line Thickness");
            schemaPropertyList.CreateSchemaProperty(typeof(bool), "Line Visibility");
            schemaPropertyList.CreateSchemaProperty(typeof(Vector3), "Line Color");
            schemaPropertyList.LineDisplaySchemaIndex = 0;
            schemaPropertyList.LineWidthSchemaIndex = 1;
            schemaPropertyList.LineVisibleSchemaIndex = 2;
            schemaPropertyList.LineColorSchemaIndex = 3;
            schemaPropertyList.IsPersistent = false;
            schemaPropertyList.Update();
        }

        /// <summary>
        /// Ready to Running starts, Running to Paused stops, Paused to Running continues, and any
        /// transition into Ready resets; all other transitions are ignored.
        /// </summary>
        private void SimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            var oldState = e.OldSimulationState;
            var newState = e.NewSimulationState;
            if (oldState == SimulationState.Ready && newState == SimulationState.Running)
            {
                SimulationStarted();
            }
            else if (oldState == SimulationState.Running && newState == SimulationState.Paused)
            {
                SimulationStopped();
            }
            else if (oldState == SimulationState.Paused && newState == SimulationState.Running)
            {
                SimulationContinued();
            }
            else if (newState == SimulationState.Ready)
            {
                SimulationReset();
            }
        }

        /// <summary>
        /// Clears the schema, resets each adapter and announces a recording per robot with its
        /// controller, TCP offset and channels, then schedules the first Tick one sampling interval
        /// ahead, before movement.
        /// </summary>
        private void SimulationStarted()
        {
            CreateLayoutSchema();
            foreach (var robot in robots)
            {
                robot.Reset(true);
                StartRecording.Send(messenger, robot.RobotId, robot.RobotName, GetControllerName(robot.Robot), robot.TcpPositionOffset, robot.Channels);
            }
            application.Simulation.ScheduleCallback(samplingInterval, SimEventSchedulingOrder.BeforeMovement, Tick);
        }

        /// <summary>
        /// Pausing and resuming only notify listeners; the Tick chain is left as it is.
        /// </summary>
        private void SimulationContinued() => ContinueRecording.Send(messenger);
        private void SimulationStopped() => StopRecording.Send(messenger);

        /// <summary>
        /// Clears drawn points, resets each adapter with false instead of the true used at start,
        /// and sends ResetRecording.
        /// </summary>
        private void SimulationReset()
        {
            CreateLayoutSchema();
            foreach (var robot in robots)
            {
                robot.Reset(false);
            }
            ResetRecording.Send(messenger);
        }

        /// <summary>
        /// Updates the simulation first so that sampled values are current, then sends each robot's
        /// values with the callback's timestamp. It registers itself again one interval later, so
        /// sampling continues for as long as the callbacks keep firing.
        /// </summary>
        private void Tick(double timeStamp)
        {
            application.Simulation.Update();
            foreach (RobotAdapter robot in robots)
            {
                ValuesRecorded.Send(messenger, robot.RobotId, timeStamp, robot.RecordValues(samplingInterval));
            }
            application.Simulation.ScheduleCallback(samplingInterval, SimEventSchedulingOrder.BeforeMovement, Tick);
        }

        /// <summary>
        /// Sends a selection only when exactly one selected component resolves to a robot and that
        /// robot has an adapter; zero or several robots send nothing.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            var selectedRobot = selectionManager.GetAllSelected().OfType<ISimComponent>().Select(c => c.AsRobot()).OfType<IRobot>().ToList();
            if (selectedRobot.Count == 1)
            {
                var robot = selectedRobot.FirstOrDefault();
                if (robot != null)
                {
                    var adapter = robots.FirstOrDefault(r => r.IsWrapperOf(robot));
                    if (adapter != null)
                    {
                        Guid robotId = adapter.RobotId;
                        SimulatedRobotSelected.Send(messenger, robotId);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards theme changes as a string message carrying a shared constant, so listeners need
        /// no theme event of their own.
        /// </summary>
        private void ApplicationThemeChanged(object sender, ThemeChangedEventArgs e) => messenger.Send(new ValueChangedMessage<string>(Landalia.Trace.Core.Constants.ApplicationThemeChanged));

        /// <summary>
        /// Each robot's configuration is stored under its controller name; robots whose
        /// SerializedConfiguration is null are skipped.
        /// </summary>
        private void SolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            foreach (var robot in robots)
            {
                var serializedRobot = robot.SerializedConfiguration;
                if (serializedRobot != null)
                {
                    var serializer = new Serializer(componentFramework);
                    serializer.Save(GetControllerName(robot.Robot), serializedRobot);
                }
            }
        }

        /// <summary>
        /// Robot components get a new adapter. An added controller is instead matched to the robot
        /// that belongs to it, and its name is passed on.
        /// </summary>
        private void ComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            var robot = e.Component.AsRobot();
            if (robot != null)
            {
                RobotAdded(robot);
            }
            else if (e.Component.IsController())
            {
                ControllerAdded(e.Component);
            }
        }

        /// <summary>
        /// Loads any configuration saved under the controller name, wraps the robot, adds the
        /// adapter and announces it with its channels and the loaded configuration.
        /// </summary>
        private void RobotAdded(IRobot robot)
        {
            var controllerName = GetControllerName(robot);
            var serializer = new Serializer(componentFramework);
            var serializedRobot = serializer.Load(controllerName);
            var robotAdapter = new RobotAdapter(robot, serializedRobot);
            robots.Add(robotAdapter);
            SimulatedRobotAdded.Send(messenger, robotAdapter.RobotId, robot.Name, controllerName, robotAdapter.Channels, serializedRobot);
        }

        /// <summary>
        /// The robot whose controller is the added component receives that component's name as a
        /// ControllerRenamed message.
        /// </summary>
        private void ControllerAdded(ISimComponent component)
        {
            var robot = robots.FirstOrDefault(r => GetController(r.Robot) == component);
            if (robot != null)
            {
                Guid robotId = robot.RobotId;
                ControllerRenamed.Send(messenger, robotId, component.Name);
            }
        }

        /// <summary>
        /// The component may be null; only robots that have an adapter are removed and announced as
        /// removed.
        /// </summary>
        private void ComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            IRobot robot = e.Component?.AsRobot();
            if (robot != null)
            {
                RobotAdapter adapter = robots.FirstOrDefault(r => r.IsWrapperOf(robot));
                if (adapter != null)
                {
                    Guid robotId = adapter.RobotId;
                    robots.Remove(adapter);
                    SimulatedRobotRemoved.Send(messenger, robotId);
                }
            }
        }


        /// <summary>
        /// Both helpers resolve the controller against the world's current components, so the
        /// result follows later additions and renames.
        /// </summary>
        private ISimComponent GetController(IRobot robot) => robot.GetController(application.World.Components);
        private string GetControllerName(IRobot robot) => robot.GetControllerName(application.World.Components);
    }
}
