/*
 * Keeps one safety tool's 3D sim component in step with the tool-monitoring services for a given
 * controller and tool number. The constructor builds the component, places it at the stored TCP,
 * adds the TCP frame and any sphere geometries, then wires service, simulation, component and
 * robot-exchange events plus aggregator messages. Changes flow both ways: service events move,
 * rename or extend the component, while dragging or deleting the component writes back to the
 * tools service. Every handler first drops events for other controllers or tool numbers, and
 * Dispose undoes all subscriptions before deleting the sim objects.
 */
namespace LanviTix.SafetyConfiguration._3D.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caliburn.Micro;
    using LanviTix.SafetyConfiguration.Contracts.Interfaces;
    using LanviTix.SafetyConfiguration.Contracts.SimComponents;
    using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
    using TelveVo.Create3D;

    /// <summary>
    /// Class that wraps sim component together with feature handling.
    /// </summary>
    public sealed partial class ToolComponentAdapter : 
        IHandle<ToolTcpViewSelectionMessage>,
        IHandle<ToolListHighlightMessage>,
        IDisposable

    {
        #region fields

        /// <summary>
        /// Gives access to the selection manager and to simulation start and reset events; the
        /// other services come from IoC at construction.
        /// </summary>
        private readonly IApplication application;

        private readonly IEventAggregator eventAggregator;

        private readonly ISafetyConfigRobotExchangeHandler robotExchangeHandler;

        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;

        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;

        /// <summary>
        /// TCP frame created on the tool component; its name follows the tool name.
        /// </summary>
        private ISafetyToolTcpFeature tcpFeature;

        /// <summary>
        /// Present only between simulation start and reset; null otherwise.
        /// </summary>
        private SignalToolAppearance signalToolAppearance;

        #endregion

        #region ctor

        /// <summary>
        /// Order matters: ToolComponent must exist before positioning, TCP, spheres and event
        /// wiring use it, and InitSpheres creates SphereAdapters before any handler or Dispose
        /// iterates it.
        /// </summary>
        public ToolComponentAdapter(uint toolNumber, string controllerId)
        {
            ToolNumber = toolNumber;
            ControllerId = controllerId;
            this.application = IoC.Get<IApplication>();
            this.toolsAppService = IoC.Get<IToolMonitoringAppServiceOptionProxy>();
            this.spheresAppService = IoC.Get<IToolMonitoringSpheresAppServiceOptionProxy>();
            this.eventAggregator = IoC.Get<IEventAggregator>();
            this.robotExchangeHandler = IoC.Get<ISafetyConfigRobotExchangeHandler>();

            this.ToolComponent = SafetyToolComponent.Create(controllerId, toolNumber, this.application);

            var tool = this.toolsAppService.GetToolDto(toolNumber, controllerId);
            this.SetPosition(tool);
            this.InitTcpFrame(tool);
            this.InitSpheres();

            this.SubscribeEvents();

            this.eventAggregator.Subscribe(this);
        }

        #endregion

        #region properties & indexers

        /// <summary>
        /// safety tool default sim component
        /// </summary>
        public ISafetyToolComponent ToolComponent { get; private set; }

        /// <summary>
        /// controller id used to evaluate safety options
        /// </summary>
        internal string ControllerId { get; }

        /// <summary>
        /// adapters to the spheres contained at this tool
        /// </summary>
        internal IList<SphereGeometryAdapter> SphereAdapters { get; private set; }

        /// <summary>
        /// tool number
        /// </summary>
        internal uint ToolNumber { get; }

        #endregion

        #region methods

        /// <summary>
        /// Unsubscribes first so no message or event reaches the adapter while it tears down its
        /// sim objects.
        /// </summary>
        public void Dispose()
        {
            this.eventAggregator.Unsubscribe(this);

            // Runs before ToolComponent is cleared because it reads ToolComponent.VisualObject to
            // unhook component events; with ObjectInvalidated unhooked, deleting the sim component
            // below does not reach Component_Deleted and DeleteTool.
            this.RemoveListeners();

            this.signalToolAppearance?.Dispose();
            this.signalToolAppearance = null;

            foreach (var sphereAdapter in this.SphereAdapters)
            {
                sphereAdapter.Dispose();
            }

            this.tcpFeature?.DeleteFeature();
            this.ToolComponent?.DeleteSimComponent();
            this.ToolComponent = null;
        }

        /// <summary>
        /// Highlights or unhighlights the component and all of its spheres together when the
        /// message targets this controller and tool.
        /// </summary>
        public void Handle(ToolListHighlightMessage message)
        {
            if (!message.ControllerId.Equals(this.ControllerId) || message.ToolNumber != this.ToolNumber)
            {
                return;
            }

            this.ToolComponent.IsHighlighted = message.IsHighlighted;

            foreach (var sphereAdapter in this.SphereAdapters)
            {
                sphereAdapter.SetHighlighting(message.IsHighlighted);
            }
        }

        public void Handle(ToolTcpViewSelectionMessage message)
        {
            if (!message.ControllerId.Equals(this.ControllerId) || message.ToolNumber != this.ToolNumber)
            {
                return;
            }

            // Selecting the component's visual object in the 3D view lets the user see the tool's
            // TCP when the message targets this tool.
            this.application.SelectionManager.SetSelection(this.ToolComponent.VisualObject);
        }

        /// <summary>
        /// adds the signal simulation appearance logic
        /// </summary>
        private void AddSignalSimulationAppearance()
        {
            this.signalToolAppearance = SignalToolAppearance.ApplyTo(this);
        }

        /// <summary>
        /// add new sphere to the simulation and synchronize the safety sphere with the simulation sphere
        /// </summary>
        /// <param name="sphereId">sphere id</param>
        private void AddSphereFeatureWithAdapter(uint sphereId)
        {
            // The new sphere takes the tool's current visibility so a sphere added while the tool
            // is hidden stays hidden.
            var geometryAdapter = new SphereGeometryAdapter(this.ToolComponent.CreateSphere(sphereId, this.application));
            this.SphereAdapters.Add(geometryAdapter);
            geometryAdapter.SetIsVisible(this.ToolComponent.IsVisible);
        }

        /// <summary>
        /// remove signal simulation appearance
        /// </summary>
        private void RemoveSignalSimulationAppearance()
        {
            this.signalToolAppearance?.Dispose();
            this.signalToolAppearance = null;
        }

        #region event callbacks

        /// <summary>
        /// The signal-driven appearance exists only while a simulation runs: created on start,
        /// disposed on reset.
        /// </summary>
        private void Application_SimulationReset(object sender, EventArgs e)
        {
            this.RemoveSignalSimulationAppearance();
        }

        private void Application_SimulationStarted(object sender, EventArgs e)
        {
            this.AddSignalSimulationAppearance();
        }

        /// <summary>
        /// Adds a geometry for a sphere created in the service for this tool.
        /// </summary>
        private void AppService_SphereAdded(object sender, SphereEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId) || !e.ToolNumber.Equals(this.ToolNumber))
            {
                return;
            }

            this.AddSphereFeatureWithAdapter(e.SphereId);
        }

        private void AppService_SphereDeleted(object sender, SphereEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId) || !e.ToolNumber.Equals(this.ToolNumber))
            {
                return;
            }

            // Yields null when no adapter has the id, and throws if more than one does.
            var sphereFeatureToRemove =
                this.SphereAdapters.SingleOrDefault(sa => sa.SphereId.Equals(e.SphereId));
            sphereFeatureToRemove?.Dispose();
            this.SphereAdapters.Remove(sphereFeatureToRemove);
            // Remaining spheres are renamed after a removal.
            this.UpdateSphereNames();
        }

        /// <summary>
        /// Deleting the component in the 3D view deletes the tool in the service as well.
        /// </summary>
        private void Component_Deleted(object sender, EventArgs e)
        {
            this.toolsAppService.DeleteTool(this.ToolNumber, this.ControllerId);
        }

        private void Component_TransformationChanged(object sender, EventArgs e)
        {
            // Positions are rounded to one decimal before comparison and storage, e.g. X 12.34
            // becomes 12.3 and X 12.37 becomes 12.4.
            var pos = this.ToolComponent.GetPosition();
            var tcpXRounded = Math.Round(pos.X, 1);
            var tcpYRounded = Math.Round(pos.Y, 1);
            var tcpZRounded = Math.Round(pos.Z, 1);

            // When the rounded position equals the stored TCP nothing is written, so a move
            // applied from stored values (see ToolsAppServiceToolTcpChanged) is not written back,
            // and sub-0.05 jitter is ignored.
            if (!this.TransformationExceedsThreshold(tcpXRounded, tcpYRounded, tcpZRounded))
            {
                return;
            }

            this.toolsAppService.SetTcp(tcpXRounded, tcpYRounded, tcpZRounded, this.ToolNumber, this.ControllerId);
        }

        /// <summary>
        /// Spheres follow the tool's visibility.
        /// </summary>
        private void Component_VisibilityChanged(object sender, bool value)
        {
            foreach (var adapter in this.SphereAdapters)
            {
                adapter.SetIsVisible(value);
            }
        }

        /// <summary>
        /// create spheres and sphere features
        /// </summary>
        private void InitSpheres()
        {
            // The list is created even when the spheres option is off, so later loops and sphere
            // events work on an empty list.
            this.SphereAdapters = new List<SphereGeometryAdapter>();

            // Sphere geometries are loaded only when the spheres option is enabled for this
            // controller.
            if (!this.spheresAppService.EvaluateOption(this.ControllerId))
            {
                return;
            }

            var sphereIds = this.spheresAppService.GetSphereIds(this.ToolNumber, this.ControllerId);

            foreach (var sphereId in sphereIds)
            {
                this.AddSphereFeatureWithAdapter(sphereId);
            }
        }

        /// <summary>
        /// creates the tcp frame
        /// </summary>
        /// <param name="toolDto">tool dto</param>
        private void InitTcpFrame(ISafetyToolDtoWithValueObjects toolDto)
        {
            // The frame is created on the component and named immediately from the tool DTO.
            this.tcpFeature = this.ToolComponent.CreateTcp();
            this.UpdateTcpName(toolDto);
        }

        /// <summary>
        /// remove all event listeners
        /// </summary>
        private void RemoveListeners()
        {
            this.robotExchangeHandler.RobotExchanged -= this.RobotExchangeHandler_RobotExchanged;
            this.toolsAppService.ToolActivationChanged -= this.ToolsAppServiceToolActivationChanged;
            this.toolsAppService.ToolTcpChanged -= this.ToolsAppServiceToolTcpChanged;
            this.toolsAppService.ToolNameChanged -= this.ToolsAppServiceToolNameChanged;
            this.toolsAppService.ToolDeleted -= this.ToolsAppServiceToolDeleted;
            this.spheresAppService.SphereAdded -= this.AppService_SphereAdded;
            this.spheresAppService.SphereDeleted -= this.AppService_SphereDeleted;
            this.application.Simulation.SimulationStarted -= this.Application_SimulationStarted;
            this.application.Simulation.SimulationReset -= this.Application_SimulationReset;

            // Component events can only be unhooked while the component and its visual object
            // still exist.
            if (this.ToolComponent?.VisualObject == null)
            {
                return;
            }

            this.ToolComponent.VisualObject.TransformationChanged -= this.Component_TransformationChanged;
            this.ToolComponent.VisualObject.ObjectInvalidated -= this.Component_Deleted;
            this.ToolComponent.VisibilityChanged -= this.Component_VisibilityChanged;
        }

        private void RobotExchangeHandler_RobotExchanged(object sender, RobotExchangedEventArgs e)
        {
            // A robot exchange event can list several controllers; the tool is reattached to the
            // flange node only when its own controller is among them.
            if (!e.ControllerIds.Contains(this.ControllerId))
            {
                return;
            }

            this.ToolComponent.AttachToFlangeNode();
        }

        /// <summary>
        /// set sim component position
        /// </summary>
        /// <param name="toolDto">tool dto</param>
        private void SetPosition(ISafetyToolDtoWithValueObjects toolDto)
        {
            // The component is placed at the stored TCP coordinates, so the component position and
            // the TCP share one frame.
            this.ToolComponent.SetPosition(new Vector3(toolDto.TcpX.Value, toolDto.TcpY.Value, toolDto.TcpZ.Value));
        }

        /// <summary>
        /// register to all events
        /// </summary>
        private void SubscribeEvents()
        {
            // Each subscription here has a matching removal in RemoveListeners; adding one without
            // the other leaves handlers alive after Dispose.
            this.application.Simulation.SimulationStarted += this.Application_SimulationStarted;
            this.application.Simulation.SimulationReset += this.Application_SimulationReset;

            this.toolsAppService.ToolActivationChanged += this.ToolsAppServiceToolActivationChanged;
            this.toolsAppService.ToolTcpChanged += this.ToolsAppServiceToolTcpChanged;
            this.toolsAppService.ToolNameChanged += this.ToolsAppServiceToolNameChanged;
            this.toolsAppService.ToolDeleted += this.ToolsAppServiceToolDeleted;

            // Requires ToolComponent.VisualObject to be non-null at construction.
            this.ToolComponent.VisualObject.TransformationChanged += this.Component_TransformationChanged;
            this.ToolComponent.VisualObject.ObjectInvalidated += this.Component_Deleted;
            this.ToolComponent.VisibilityChanged += this.Component_VisibilityChanged;

            this.spheresAppService.SphereAdded += this.AppService_SphereAdded;
            this.spheresAppService.SphereDeleted += this.AppService_SphereDeleted;

            this.robotExchangeHandler.RobotExchanged += this.RobotExchangeHandler_RobotExchanged;
        }

        private void ToolsAppServiceToolActivationChanged(object sender, ToolEventArgs e)
        {
        }

        /// <summary>
        /// Deleting the tool in the service tears down this adapter, including its sim component.
        /// </summary>
        private void ToolsAppServiceToolDeleted(object sender, ToolEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId) || !e.ToolNumber.Equals(this.ToolNumber))
            {
                return;
            }

            this.Dispose();
        }

        private void ToolsAppServiceToolNameChanged(object sender, ToolEventArgs e)
        {
            // The event sender must be the changed tool DTO; the new name is read from it.
            if (!(sender is ISafetyToolDtoWithValueObjects tool) || !e.ControllerId.Equals(this.ControllerId)
                || !e.ToolNumber.Equals(this.ToolNumber))
            {
                return;
            }

            this.UpdateTcpName(tool);
        }

        private void ToolsAppServiceToolTcpChanged(object sender, ToolEventArgs e)
        {
            if (!e.ControllerId.Equals(this.ControllerId) || !e.ToolNumber.Equals(this.ToolNumber))
            {
                return;
            }

            // The new position is read from the sender DTO; a sender of another type is ignored.
            if (!(sender is ISafetyToolDtoWithValueObjects tool))
            {
                return;
            }

            this.SetPosition(tool);
        }

        /// <summary>
        /// Check if position of the component in simulation deviates from the db position.
        /// </summary>
        /// <param name="roundedX">current rounded x position</param>
        /// <param name="roundedY">current rounded y position</param>
        /// <param name="roundedZ">current rounded z position</param>
        /// <returns>true, if the position of the simulation component deviates from the db</returns>
        private bool TransformationExceedsThreshold(double roundedX, double roundedY, double roundedZ)
        {
            // Reads the stored tool each time instead of caching it, so the comparison uses the
            // service's current values; any axis differing counts as a deviation.
            var tool = this.toolsAppService.GetToolDto(this.ToolNumber, this.ControllerId);
            return !roundedX.Equals(tool.TcpX.Value) || !roundedY.Equals(tool.TcpY.Value)
                                                     || !roundedZ.Equals(tool.TcpZ.Value);
        }

        private void UpdateSphereNames()
        {
            // Each remaining sphere recomputes its own geometry name.
            foreach (var sphereGeometryAdapter in this.SphereAdapters)
            {
                sphereGeometryAdapter.UpdateSphereGeometryName();
            }
        }

        private void UpdateTcpName(ISafetyToolDtoWithValueObjects tool)
        {
            // A tool named "Gripper" gives a frame named "Gripper TCP".
            this.tcpFeature.Name = $"{tool.Name} TCP";
        }
        #endregion
        #endregion
    }
}
