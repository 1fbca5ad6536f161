/*
 * Builds the tree of child nodes that a cell diagram shows, and tells the diagram when that tree
 * should be rebuilt. GetChildNodes dispatches on the parent node's type: the cell's children are
 * robot networks, non-cooperating controllers and loose physical objects; robot networks hold
 * RoboTeams and member controllers; RoboTeams hold controllers; controllers hold active devices
 * and an options folder, whose children are the options. When a solution is opened, the class
 * subscribes to the cell's controller, physical-object and active-device lists; together with
 * robot network events, these schedule StructureChanged through a 500 ms DelayInvoker. The cell
 * branch of GetChildNodes reads deviceControllers and physicalObjects, which are set only once
 * that open event has been handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ProgrammingCore.RoboTeam;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Misc;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using TelveVo.Create3D;
using IApplication = TelveVo.Create3D.IApplication;
using IAtomsServices = BelneVel.AtomsServicesInterfaces.IAtomsServices;

// ReSharper disable IdentifierTypo

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    /// <summary>
    /// Exported through MEF under IStructureProvider, so the diagram receives it by contract rather
    /// than by concrete type.
    /// </summary>
    [Export(typeof(IStructureProvider))]
    public class CellStructureProvider : IStructureProvider, IDisposable
    {
        #region Static Fields

        // ReSharper disable once InconsistentNaming
        private static readonly ILogger Logger = LoggerFactory.GetLogger<CellStructureProvider>();

        #endregion

        #region Fields

        /// <summary>
        /// Holds the ActiveDevices lists of the controllers that currently have this class
        /// subscribed to ListChanged. ReactOnAddRemove rebuilds it and UnsubscribeActiveDevices
        /// empties it; 5 is only the starting capacity.
        /// </summary>
        private readonly IList<IDomainObjectList> activeDevices = new List<IDomainObjectList>(5);

        private readonly IApplication application;

        private readonly IAtomsResolver atomsResolver;

        private readonly IRoboTeamManager roboTeamManager;

        private readonly DelayInvoker structureChangedDelayInvoker;

        private IAtomsServices atomsServices;

        private ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// Null until the solution-opened handler runs and null again after unregistering; the cell
        /// branch of GetChildNodes enumerates it.
        /// </summary>
        private IDomainObjectList<IDeviceController> deviceControllers;

        private IDomainObjectList<IPhysicalObject> physicalObjects;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Hooks into solution opening and closing and into robot network events. Reading
        /// AtomsServices here resolves and caches the service through ComponentFramework.
        /// </summary>
        [ImportingConstructor]
        public CellStructureProvider(
            [Import] IAtomsResolver atomsResolver,
            [Import] IApplication application,
            [Import] IRoboTeamManager roboTeamManager,
            [Import] ISyritiaComponentFramework componentFramework)
        {
            this.atomsResolver = atomsResolver;
            this.application = application;
            this.roboTeamManager = roboTeamManager;
            this.componentFramework = componentFramework;

            // On Solution opened?
            this.AtomsServices.InitializeOpenedSolution += this.RegisterToAtomServiceEvents;

            this.RegisterRoboTeamEvents(true);

            this.AtomsServices.ObjectStore.Solution.SolutionClosed += this.OnSolutionClosed;

            // Change handlers call CallActionDelayed on this invoker instead of raising
            // StructureChanged directly, so the event is raised through FireStructureChanged after
            // a 500 ms delay.
            this.structureChangedDelayInvoker =
                new DelayInvoker(this.FireStructureChanged, TimeSpan.FromMilliseconds(500));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resolved lazily and cached. If GetService returns no IAtomsServices, the field stays
        /// null and the lookup is tried again on the next access.
        /// </summary>
        private IAtomsServices AtomsServices => this.atomsServices
                                                ?? (this.atomsServices =
                                                        this.ComponentFramework.GetService(
                                                            typeof(IAtomsServices)) as IAtomsServices);

        /// <summary>
        /// Uses the framework passed to the constructor; if that was null, it falls back to the
        /// Caliburn IoC container and caches the result.
        /// </summary>
        private ISyritiaComponentFramework ComponentFramework => this.componentFramework
                                                             ?? (this.componentFramework =
                                                                     IoC.Get<ISyritiaComponentFramework>());

        #endregion

        #region Public Events

        public event EventHandler StructureChanged;

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null parent stands for the invisible root; node types not listed here, such as
        /// ActiveDeviceNode, get no children.
        /// </summary>
        public IEnumerable<INode> GetChildNodes(INode parentNode)
        {
            if (parentNode == null)
            {
                // Root node that is invisible; just return the cell
                if (this.AtomsServices?.TheCell == null)
                {
                    return Array.Empty<INode>();
                }

                // The root's only child is the cell; an empty array is returned while no cell is
                // loaded.
                return new[] { new CellNode(this.AtomsServices?.TheCell, this.roboTeamManager) };
            }

            if (parentNode is CellNode)
            {
                var robotsNetworkNodes =
                    this.roboTeamManager.RobotNetworks.Select(robotNetwork => new RobotsNetworkNode(robotNetwork));

                // Controllers whose cooperation mode is anything other than NotCooperating are
                // left out at cell level; controllers that belong to a robot network or RoboTeam
                // are listed under those nodes instead.
                var controllerNodes = this.CreateControllerNodes(this.deviceControllers
                    //Do not show RoboTeam controllers anywhere in the tree
                    .Where(x => x.GetTeamCooperationMode() == RoboTeamCooperationMode.NotCooperating));

                var nodes = this.CreatePhysicalObjectNodes();

                // The children are ordered robot networks, then controllers, then physical
                // objects. All three sequences are lazy, so they read the lists when the caller
                // enumerates them.
                return robotsNetworkNodes.Concat(controllerNodes.Concat(nodes));
            }

            if (parentNode is RobotsNetworkNode robotsNetworkNode)
            {
                //Controllers in robot network
                var controllerNodes = this.CreateControllerNodes(
                    robotsNetworkNode.RobotNetwork.GetMembers().Select(this.GetDeviceController));

                return robotsNetworkNode.RobotNetwork.GetRoboTeams()
                    .Select(rt => new RoboTeamNode(rt))
                    .Concat(controllerNodes);
            }

            if (parentNode is RoboTeamNode roboTeamNode)
            {
                return this.CreateControllerNodes(roboTeamNode.RoboTeam.GetMembers().Select(this.GetDeviceController));
            }

            if (parentNode is ControllerNode controllerNode)
            {
                var deviceNodes = this.CreateActiveDeviceNodes(controllerNode.DeviceController);
                var optionsNode = this.CreateOptionPackagesNode(controllerNode.DeviceController);

                // Active devices come first, followed by at most one options folder node.
                return deviceNodes.Concat(optionsNode);
            }

            if (parentNode is OptionPackagesNode optionPackagesNode)
            {
                return this.CreateOptionNodes(optionPackagesNode.DeviceController);
            }

            return Array.Empty<INode>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the disposing path releases anything; with false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The pending delayed call is cancelled before the invoker is disposed.
                this.structureChangedDelayInvoker.Cancel();
                this.structureChangedDelayInvoker.Dispose();

                this.UnRegisterToAtomServiceEvents();

                this.RegisterRoboTeamEvents(false);
            }
        }

        /// <summary>
        /// Devices marked hidden in the device tree are skipped; each node is paired with the sim
        /// component that atomsResolver finds for the device.
        /// </summary>
        private IEnumerable<INode> CreateActiveDeviceNodes(IDeviceController deviceController)
        {
            foreach (var activeDevice in deviceController.ActiveDevices
                .Where(a => !a.IsHiddenInDeviceTree()))
            {
                yield return new ActiveDeviceNode(
                    activeDevice,
                    this.atomsResolver.GetSimComponent(activeDevice));
            }
        }

        private IEnumerable<INode> CreateControllerNodes(IEnumerable<IDeviceController> controllers)
        {
            foreach (var controller in controllers)
            {
                yield return new ControllerNode(controller);
            }
        }

        private IEnumerable<INode> CreateOptionNodes(IDeviceController deviceController)
        {
            foreach (var o in deviceController.Options.Where(o => !o.IsHiddenInDeviceTree()))
            {
                yield return new OptionPackageNode(deviceController, o);
            }
        }

        /// <summary>
        /// Yields the single folder node only when the controller has at least one option; the
        /// folder's second argument is null.
        /// </summary>
        private IEnumerable<INode> CreateOptionPackagesNode(IDeviceController deviceController)
        {
            if (deviceController.Options.Any())
            {
                yield return new OptionPackagesNode(deviceController, null);
            }
        }

        /// <summary>
        /// A physical object is shown at cell level only if it is not hidden, is not a robot
        /// network, does not share its component with a controller, is not an active device of any
        /// controller, and resolves to a sim component.
        /// </summary>
        private IEnumerable<INode> CreatePhysicalObjectNodes()
        {
            foreach (var physicalObject in this.physicalObjects.Where(p => !p.IsHiddenInDeviceTree()))
            {
                if (!this.IsRobotNetwork(physicalObject) && !this.IsDeviceController(physicalObject)
                    && !this.IsInDeviceControllers(physicalObject))
                {
                    var simComponent = this.atomsResolver.GetSimComponent(physicalObject);
                    if (simComponent != null)
                    {
                        yield return new PhysicalObjectNode(physicalObject, simComponent);
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions from subscribers are logged and swallowed, so they do not escape into the
        /// invoker that runs this. The event always carries TopologyChangedEventArgs with a null
        /// argument.
        /// </summary>
        private void FireStructureChanged()
        {
            try
            {
                this.StructureChanged?.Invoke(this, new TopologyChangedEventArgs(null));
            }
            catch (Exception ex)
            {
                Logger.Error("Error in StructureChanged.", ex);
            }
        }

        /// <summary>
        /// EventHandler-shaped overload that the list and network events subscribe to; it only
        /// schedules the delayed raise.
        /// </summary>
        private void FireStructureChanged(object sender, EventArgs e)
        {
            this.structureChangedDelayInvoker.CallActionDelayed();
        }

        /// <summary>
        /// Returns null for a null component, and also when no kinematic machine or controller is
        /// found for it.
        /// </summary>
        private IDeviceController GetDeviceController(ISimComponent simController)
        {
            IDeviceController controller = null;

            if (simController != null)
            {
                var km = this.atomsResolver?.GetDomainObject<IKinematicMachine>(simController);
                controller = km?.Controller;
            }


            return controller;
        }

        /// <summary>
        /// Active devices are never counted as controllers. Otherwise the object matches if its sim
        /// component, looked up by name in the application, has the same name as the component
        /// found for any controller.
        /// </summary>
        private bool IsDeviceController(INamedDomainObject physicalObject)
        {
            if (physicalObject is IActiveDevice)
            {
                return false;
            }

            foreach (var controller in this.deviceControllers)
            {
                var controllerComponent = this.application.GetSimComponent(controller.Name);
                var physicalObjectComponent = this.application.GetSimComponent(physicalObject.Name);

                if (controllerComponent != null && physicalObjectComponent != null
                                                && string.Equals(controllerComponent.Name,
                                                    physicalObjectComponent.Name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches by Name with string.Equals, which is an ordinal, case-sensitive comparison; for
        /// example "Gripper" and "gripper" do not match.
        /// </summary>
        private bool IsInDeviceControllers(IPhysicalObject physicalObject)
        {
            return
                this.deviceControllers.Any(
                    controller =>
                        controller.ActiveDevices.Any(x => x.Name.Equals(physicalObject.Name)));
        }

        /// <summary>
        /// An object counts as a robot network if its display name contains "Robot Network" or its
        /// sim component has a property named WoVNetworkSystemPath.
        /// </summary>
        private bool IsRobotNetwork(IPhysicalObject physicalObject)
        {
            if (physicalObject.DisplayName.Contains("Robot Network"))
            {
                return true;
            }

            if (physicalObject == null)
            {
                return false;
            }

            var propertyNames = physicalObject.GetSimComponent()?.PropertyNames;

            if (propertyNames?.Contains("WoVNetworkSystemPath") == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only drops the list subscriptions; the InitializeOpenedSolution handler stays attached,
        /// so opening another solution subscribes again.
        /// </summary>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            this.UnRegisterToAtomServiceEvents();
        }

        /// <summary>
        /// Unsubscribing first keeps repeated calls from attaching the handler twice to the same
        /// list. Only the ActiveDevices lists of the controllers present at this moment get
        /// subscribed.
        /// </summary>
        private void ReactOnAddRemove()
        {
            this.UnsubscribeActiveDevices();

            foreach (var controller in this.deviceControllers)
            {
                // Subscribe on active devices
                this.activeDevices.Add(controller.ActiveDevices);
            }

            // Subscribe active devices changed event
            foreach (var list in this.activeDevices)
            {
                list.ListChanged += this.FireStructureChanged;
            }
        }

        /// <summary>
        /// Adding and removing go through one method so the same three events are attached in the
        /// constructor and detached in Dispose.
        /// </summary>
        private void RegisterRoboTeamEvents(bool register)
        {
            if (register)
            {
                this.roboTeamManager.RobotNetworkAdded += this.RoboNetworkChanged;
                this.roboTeamManager.RobotNetworkRemoved += this.RoboNetworkChanged;
                this.roboTeamManager.RobotNetworkChanged += this.RoboNetworkChanged;
            }
            else
            {
                this.roboTeamManager.RobotNetworkAdded -= this.RoboNetworkChanged;
                this.roboTeamManager.RobotNetworkRemoved -= this.RoboNetworkChanged;
                this.roboTeamManager.RobotNetworkChanged -= this.RoboNetworkChanged;
            }
        }

        /// <summary>
        /// deviceControllers must be assigned before ReactOnAddRemove, because that method
        /// enumerates it to collect the active-device lists.
        /// </summary>
        private void RegisterToAtomServiceEvents(object sender, EventArgs e)
        {
            // Subscribe on device controllers
            this.deviceControllers = this.AtomsServices.TheCell.DeviceControllers;

            // subscribe and unsubscribe on active devices
            this.ReactOnAddRemove();

            // Subscribe on device controller changed event
            this.deviceControllers.ListChanged += this.FireStructureChanged;

            //Subscribe to physical objects in addtion to device controllers
            this.physicalObjects = this.AtomsServices.TheCell.PhysicalObjects;

            // Changes to physical objects schedule a refresh the same way as controller changes,
            // because loose objects appear at cell level.
            this.physicalObjects.ListChanged += this.FireStructureChanged;
        }

        /// <summary>
        /// All three robot network events lead to the same delayed StructureChanged.
        /// </summary>
        private void RoboNetworkChanged(object sender, EventArgs e)
        {
            this.FireStructureChanged(sender, e);
        }

        /// <summary>
        /// The null checks let this run again after the lists are cleared, for example when the
        /// solution closes and Dispose follows.
        /// </summary>
        private void UnRegisterToAtomServiceEvents()
        {
            this.UnsubscribeActiveDevices();

            // Unsubscribe device controllers
            if (this.deviceControllers != null)
            {
                this.deviceControllers.ListChanged -= this.FireStructureChanged;
                this.deviceControllers = null;
            }

            if (this.physicalObjects != null)
            {
                this.physicalObjects.ListChanged -= this.FireStructureChanged;
                this.physicalObjects = null;
            }
        }

        /// <summary>
        /// Clearing after detaching leaves the list empty for the next ReactOnAddRemove.
        /// </summary>
        private void UnsubscribeActiveDevices()
        {
            foreach (var list in this.activeDevices)
            {
                list.ListChanged -= this.FireStructureChanged;
            }

            this.activeDevices.Clear();
        }

        #endregion
    }
}
