/*
 * Tracks the robot network components in the world, re-raises their events, creates and places new
 * network components, and gives each robot component a network interface. Initialize resolves the
 * network component's file path once and subscribes to world additions and removals; Exit
 * unsubscribes. When a component with network behavior appears, its behavior is stored by
 * component, subscribed to and announced through RobotNetworkAdded. When such a component is being
 * removed, the reverse happens and RobotNetworkRemoved is raised. Changes inside any tracked
 * network are forwarded with the same arguments through RobotNetworkChanged.
 */
namespace LanviTix.RoboTeam
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using LanviTix.ObjectStoreMagic.Contracts;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.RoboTeam;
    using Math = System.Math;

    [Export(typeof(IPlugin))]
    [Export(typeof(IRoboTeamManager))]
    public class RoboTeamManager : IRoboTeamManager, IPlugin
    {
        private readonly IApplication application;
        private readonly Lazy<IECatHandler> ecatHandler;
        /// <summary>
        /// Keyed by the world component that carries the network behavior, so OnComponentRemoving
        /// can find the behavior to detach from the component alone.
        /// </summary>
        private readonly Dictionary<ISimComponent, IRobotNetwork> robotNetworks;

        /// <summary>
        /// Set only by Initialize; it may be null or name a missing file, which AddRobotNetwork
        /// checks before use.
        /// </summary>
        private string robotNetworkComponentFilePath;

        [ImportingConstructor]
        public RoboTeamManager(
            IApplication application,
            Lazy<IECatHandler> ecatHandler)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.ecatHandler = ecatHandler;
            this.robotNetworks = new Dictionary<ISimComponent, IRobotNetwork>();
        }

        public event EventHandler<RobotNetworkEventArgs> RobotNetworkAdded;
        public event EventHandler<RobotNetworkEventArgs> RobotNetworkRemoved;
        public event EventHandler<RobotNetworkChangedEventArgs> RobotNetworkChanged;

        public void Initialize()
        {
            this.robotNetworkComponentFilePath = this.GetRobotNetworkComponentFilePath();
            this.application.World.ComponentAdded += OnComponentAdded;
            this.application.World.ComponentRemoving += OnComponentRemoving;
        }

        public void Exit()
        {
            this.application.World.ComponentAdded -= OnComponentAdded;
            this.application.World.ComponentRemoving -= OnComponentRemoving;
        }

        /// <summary>
        /// Returns the dictionary's live value collection, so it reflects later additions and
        /// removals.
        /// </summary>
        public ICollection<IRobotNetwork> RobotNetworks => this.robotNetworks.Values;

        /// <summary>
        /// Requires Initialize to have run. Loads the network component layout into the world,
        /// places the first loaded component that carries network behavior clear of the other
        /// components, and returns that behavior. Throws when the file is missing or when no loaded
        /// component has the behavior.
        /// </summary>
        public IRobotNetwork AddRobotNetwork()
        {
            if (string.IsNullOrEmpty(this.robotNetworkComponentFilePath)
                || !File.Exists(this.robotNetworkComponentFilePath))
            {
                throw new FileNotFoundException(
                    $"Could not find robot network component \"{this.robotNetworkComponentFilePath}\".",
                    this.robotNetworkComponentFilePath);
            }

            var simComponents = this.application.LoadLayout(new Uri(this.robotNetworkComponentFilePath));
            foreach (var simComponent in simComponents)
            {
                var robotNetworkBehavior = simComponent.RootNode.GetRobotNetworkBehavior();
                if (robotNetworkBehavior != null)
                {
                    PlaceNetworkComponent(simComponent);

                    return robotNetworkBehavior;
                }
            }

            throw new InvalidOperationException("Robot network component does not contain network behavior.");
        }

        /// <summary>
        /// Tries three locations in order and returns the first hit: a fixed file under the folder
        /// from the OfflineEcatModelsFolder app setting, then the local file for a catalog id, then
        /// a lookup by name. The result of the name lookup is returned without an existence check.
        /// The lazy handler is resolved only when the first file does not exist.
        /// </summary>
        private string GetRobotNetworkComponentFilePath()
        {
            string path = Path.Combine(
                Path.Combine(PathUtility.GetAppSettingPath("OfflineEcatModelsFolder"), "LANDALIA", "Controllers"),
                "Robot Network.vcmx");
            if (File.Exists(path))
            {
                return path;
            }

            path = this.ecatHandler.Value.GetLocalVcidPath("0236c078-4949-4211-88d3-c27df9a3574c");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                return path;
            }

            path = this.ecatHandler.Value.GetLocalVcmxPath("Robot Network");

            return path;
        }

        private static void EnsureNetworkInterfaceForRobot(ISimComponent simComponent)
        {
            simComponent.RootNode.GetOrCreateNetworkSimInterface<IOneToOneInterface>(Properties.Resources.RobotNetworkInterfaceName);
        }

        private static void SetPositionInWorld(Vector3 position, IVisualObject simComponent)
        {
            var m = simComponent.TransformationInWorld;
            m.SetP(position);
            simComponent.TransformationInWorld = m;
        }

        /// <summary>
        /// Takes the maximum of each axis separately, so the result need not be any one component's
        /// position: (0, 5, 0) and (3, 1, 2) give (3, 5, 2). An empty sequence gives the origin
        /// rather than the MinValue seeds.
        /// </summary>
        private static Vector3 MaxPositionInWorld(IEnumerable<ISimComponent> components)
        {
            double x = double.MinValue, y = double.MinValue, z = double.MinValue;
            var found = false;

            foreach (var component in components)
            {
                var pos = component.TransformationInWorld.GetP();
                x = Math.Max(x, pos.X);
                y = Math.Max(y, pos.Y);
                z = Math.Max(z, pos.Z);
                found = true;
            }

            if (found)
            {
                return new Vector3(x, y, z);
            }

            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Starts 2000 units past the largest robot X and Y, at Z 0. For example, robots reaching X
        /// 1500 and Y -200 give (3500, 1800, 0). The component then shifts 100 along X until it no
        /// longer collides with any other valid component. The new component is left out of the
        /// other list so it is not tested against itself.
        /// </summary>
        private void PlaceNetworkComponent(ISimComponent simComponent)
        {
            var components = this.application.World.Components.Where(c => c.IsValid && c != simComponent).ToList();

            const double positionOffset = 2000.0;

            var currentPos = MaxPositionInWorld(components.Where(c => c.IsKssRobot()));

            var newPos = new Vector3(currentPos.X + positionOffset, currentPos.Y + positionOffset, 0);

            SetPositionInWorld(newPos, simComponent);

            using (var collisionDetector = application.CreateCollisionDetector())
            {
                collisionDetector.SetNodeListA(new[]
                {
                    new NodeListEntry(simComponent.RootNode, NodeEntryScope.OneObject, NodeEntryType.NotMonitor),
                });

                collisionDetector.SetNodeListB(components.Select(c => new NodeListEntry(c.RootNode, NodeEntryScope.OneObject, NodeEntryType.NotMonitor)));

                var collisions = collisionDetector.TestOneCollision();

                while (collisions.Count > 0)
                {
                    newPos = new Vector3(newPos.X + 100, newPos.Y, 0);
                    SetPositionInWorld(newPos, simComponent);
                    collisions = collisionDetector.TestOneCollision();
                }
            }
        }

        private void OnComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            var robotNetworkBehavior = e.Component.RootNode.GetRobotNetworkBehavior();
            if (robotNetworkBehavior != null)
            {
                robotNetworkBehavior.Changed += OnNetworkChanged;
                // Dictionary.Add throws if this component is already registered.
                this.robotNetworks.Add(e.Component, robotNetworkBehavior);

                RobotNetworkAdded?.Invoke(this, new RobotNetworkEventArgs(robotNetworkBehavior));
            }

            // Robot components get the one-to-one network interface, created only when missing.
            if (e.Component.IsKssRobot())
            {
                EnsureNetworkInterfaceForRobot(e.Component);
            }
        }

        private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            if (!this.robotNetworks.TryGetValue(e.Component, out var robotNetworkBehavior))
            {
                return;
            }

            robotNetworkBehavior.Changed -= OnNetworkChanged;
            this.robotNetworks.Remove(e.Component);

            RobotNetworkRemoved?.Invoke(this, new RobotNetworkEventArgs(robotNetworkBehavior));
        }

        private void OnNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            RobotNetworkChanged?.Invoke(this, e);
        }
    }
}
